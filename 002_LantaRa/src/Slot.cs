using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class Slot : MonoBehaviour
{
	public void Reset()
	{
	}

	public void Show()
	{
	}
}
