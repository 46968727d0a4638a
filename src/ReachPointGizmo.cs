/*
 * Draws a green 0.2-radius wire sphere at the object, even unselected.
 */
using UnityEngine;

public class ReachPointGizmo : MonoBehaviour
{
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, 0.2f);
	}
}
