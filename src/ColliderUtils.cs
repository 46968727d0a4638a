using UnityEngine;

/// <summary>
/// Turns the colliders of a GUI object (and optionally of its whole hierarchy) on or off.
/// </summary>
public static class ColliderUtils
{
	/// <param name="bRecursive">True: also every collider under the object, inactive children included.</param>
	public static void SetCollider(GameObject oObject, bool bEnable, bool bRecursive)
	{
		if (bRecursive)
		{
			Collider[] aoColliders = oObject.GetComponentsInChildren<Collider>(true);
			for (int i = 0; i < aoColliders.Length; ++i)
			{
				aoColliders[i].enabled = bEnable;
			}
		}
		else
		{
			Collider oCollider = oObject.GetComponent<Collider>();
			if (oCollider != null)
			{
				oCollider.enabled = bEnable;
			}
		}
	}
}
