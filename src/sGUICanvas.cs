using UnityEngine;

/// <summary>
/// Container of sGUI elements: shown and hidden as a whole through its GameObject.
/// </summary>
public class sGUICanvas : MonoBehaviour
{
}
