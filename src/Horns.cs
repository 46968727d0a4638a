/*
 * Plays in, idle and out animation clips on the horns image. The horns object is switched on when
 * shown and switched off once the out clip has finished. Show and Hide do nothing when the
 * Animation or the clip they need is missing.
 */
using UnityEngine;
using System.Collections;

public class Horns : MonoBehaviour
{
	private const string	m_ksHornsIn				= "Horns_MM_In";
	private const string	m_ksHornsOut			= "Horns_MM_Out";
	private const string	m_ksHornsIdle			= "Horns_MM_Idle";

	[SerializeField] private GameObject		m_oHorns;
	[SerializeField] private GameObject		m_oHornsImage;

	private void Awake()
	{
		Deactivate();
	}

	private void StartIdle()
	{
		m_oHornsImage.animation.Play(m_ksHornsIdle);
	}

	public void Show()
	{
		if( null != m_oHornsImage.animation && null != m_oHornsImage.animation.GetClip(m_ksHornsIn) )
		{
			// Cancels a pending Wait, so an earlier Hide cannot switch the horns off after this
			// Show.
			StopAllCoroutines();

			m_oHorns.SetActive(true);

			m_oHornsImage.animation.Play(m_ksHornsIn);
			// Once the in clip's length has passed, the idle clip plays.
			StartCoroutine( Wait( m_oHornsImage.animation.GetClip(m_ksHornsIn).length, StartIdle ) );
		}
	}

	public bool IsActive()
	{
		return m_oHorns.activeInHierarchy;
	}

	public void Hide()
	{
		if( null != m_oHornsImage.animation && null != m_oHornsImage.animation.GetClip(m_ksHornsOut) )
		{
			StopAllCoroutines();

			m_oHornsImage.animation.Play(m_ksHornsOut);
			StartCoroutine( Wait( m_oHornsImage.animation.GetClip(m_ksHornsOut).length, Deactivate ) );
		}
	}

	private void Deactivate()
	{
		m_oHorns.SetActive(false);
	}

	private IEnumerator Wait( float fTime, System.Action OnAfterWait )
	{
		yield return new WaitForSeconds(fTime);
		OnAfterWait();
	}
}
