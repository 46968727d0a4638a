/*
 * Two MonoBehaviour components; each public OnMouseDown_GUI method has an empty body and does
 * nothing.
 */
using UnityEngine;

public class WikiTowerButton_7_ParamGUI : MonoBehaviour
{
	public void OnMouseDown_GUI () {
	}
}

public class WikiTowerButton_8_ParamGUI : MonoBehaviour
{
	public void OnMouseDown_GUI () {
	}
}
