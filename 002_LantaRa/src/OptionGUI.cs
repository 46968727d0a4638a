using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the store/menu jobs.
public class OptionGUI : MonoBehaviour
{
	public void AudioOnOff()
	{
	}

	public bool IsShown()
	{
		return false;
	}

	public void ShowAndHide()
	{
	}
}
