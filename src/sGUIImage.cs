/// <summary>
/// sGUI element that shows BaseTexture.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class sGUIImage : sBaseComponents
{
}
