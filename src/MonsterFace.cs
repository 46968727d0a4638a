using UnityEngine;
using System.Collections;

/// <summary>
/// Monster face of the main menu. Show activates the children and plays the in clip; Hide plays the
/// out clip and deactivates the children when it ends (at once without the clip).
/// </summary>
public class MonsterFace : MonoBehaviour
{
	private const string	m_ksFaceIn				= "GUI_MM_Face_In";
	private const string	m_ksFaceOut				= "GUI_MM_Face_Out";

	/// <summary>
	/// Hidden until Show is called.
	/// </summary>
	private void Awake()
	{
		Deactivate();
	}

	public void Show()
	{
		// Cancels a pending deactivate from an earlier Hide.
		StopAllCoroutines();

		SetChildrenActive(true);

		if( null != animation && null != animation.GetClip(m_ksFaceIn) )
		{
			animation.Play(m_ksFaceIn);
		}
	}

	public void Hide()
	{
		StopAllCoroutines();

		if( null != animation && null != animation.GetClip(m_ksFaceOut) )
		{
			animation.Play(m_ksFaceOut);
			StartCoroutine( Wait( animation.GetClip(m_ksFaceOut).length, Deactivate ) );
		}
		else
		{
			Deactivate();
		}
	}

	private void Deactivate()
	{
		SetChildrenActive(false);
	}

	private void SetChildrenActive(bool bActive)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(bActive);
		}
	}

	private IEnumerator Wait( float fTime, System.Action OnAfterWait )
	{
		yield return new WaitForSeconds(fTime);
		OnAfterWait();
	}
}
