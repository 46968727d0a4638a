/// <summary>
/// What happened in one wave of the current match attempt.
/// </summary>
public class PlayWaveStatistics
{
	public int m_iWave;

	public PlayWaveStatistics(int iWave)
	{
		m_iWave = iWave;
	}
}
