/// <summary>
/// What happened in one wave of the current match attempt.
/// </summary>
public class PlayWaveStatistics
{
	public int m_iWave;
	/// <summary>
	/// The player called the next wave before this one's time was out (the skip button).
	/// </summary>
	public bool m_bCalledEarly;

	public PlayWaveStatistics(int iWave)
	{
		m_iWave = iWave;
	}
}
