/*
 * MonoBehaviour component; its public OnMouseDown_GUI method has an empty body and does nothing.
 */
using UnityEngine;

public class Wiki_PowerUp_0_ParamGUI : MonoBehaviour
{
	public void OnMouseDown_GUI () {
	}
}
