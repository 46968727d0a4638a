using UnityEngine;

/// <summary>
/// Font of sGUI labels, kept on a GameObject (see LocalizationFonts).
/// </summary>
public class sGUIFont : MonoBehaviour
{
}
