using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the store/menu jobs.
public class Credits : MonoBehaviour
{
	public void Show()
	{
	}

	public void Hide()
	{
	}
}
