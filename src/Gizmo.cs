/*
 * Draws a colored 0.2-radius wire sphere at the object when selected.
 */
using UnityEngine;

public class Gizmo : MonoBehaviour 
{
	public Color m_cGizmoColor = Color.red;
		
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = m_cGizmoColor;
		Gizmos.DrawWireSphere(transform.position, 0.2f);
	}	
}
