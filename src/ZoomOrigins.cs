/// <summary>
/// Where a zoom started; GameManager chooses the state after the zoom from it.
/// </summary>
public enum ZoomOrigins
{
	NO_ORIGIN,
	FROM_MATCH,
	FROM_PAUSE,
	FROM_START_MENU
}
