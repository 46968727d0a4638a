/// <summary>
/// The menu the wiki was opened from, so its back button returns there.
/// </summary>
public enum WikiOrigins
{
	FROM_LEVEL_MENU,
	FROM_PAUSE,
	FROM_START_MENU,
	NO_ORIGIN
}
