/// <summary>
/// Direction of a spawn warning; each value but NONE is the index of its warning in
/// SpawnAnticipationManager.
/// </summary>
public enum SpawnAnticipationCardinal
{
	NONE = -1,
	NW,
	NNW,
	NE,
	NNE,
	SW,
	SSW,
	SE,
	SSE,
	E,
	W
}
