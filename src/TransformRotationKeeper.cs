using UnityEngine;

public class TransformRotationKeeper : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		// Resets the world rotation every frame so the object stays upright whatever its parent
		// does.
		transform.rotation = Quaternion.identity;
	}
}
