/// <summary>
/// Chooses the GUI toolkit: false, the game's own sGUI is the active one (Daikon Forge is not used).
/// </summary>
public static class DFSGUISettings
{
	public static bool UsingDF = false;
}
