/*
 * MonoBehaviour component whose OnMouseDown_GUI and OnMouseUp_GUI methods have empty bodies.
 */
using UnityEngine;

public class Wiki_BacKButton_ParamGUI : MonoBehaviour
{
	public void OnMouseDown_GUI () {
	}
	
	public void OnMouseUp_GUI () {
	}
}
