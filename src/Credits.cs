using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Credits screen: the menu state machine shows and hides it; its back button returns to the main
/// menu. The back button is ignored while an in/out animation runs.
/// </summary>
public class Credits : MonoBehaviour
{
	[SerializeField] private GameObject m_oCreditsGUI = null;

	private const string m_ksCreditsIn				= "GUI_Credits_In";
	private const string m_ksCreditsOut				= "GUI_Credits_Out";
	private const float m_kfInOutAnimLength			= 0.6f;

	private bool m_bAnimating = false;

	public void Awake()
	{
		m_oCreditsGUI.SetActive(false);
	}

	public void Show()
	{
		m_bAnimating = true;

		m_oCreditsGUI.SetActive(true);
		PlayAnim(m_ksCreditsIn);

		StartCoroutine(Wait(m_kfInOutAnimLength, Activate));
	}

	public void Hide()
	{
		m_bAnimating = true;

		PlayAnim(m_ksCreditsOut);

		StartCoroutine(Wait(m_kfInOutAnimLength, Deactivate));
	}

	public void BackButtonPressed()
	{
		if(m_bAnimating == true)
		{
			return;
		}

		// Leaving the Credits state hides this screen (MenuManager.Credits_Exit).
		MenuManager.Instance.MainMenu();
	}

	private void PlayAnim(string sAnim)
	{
		if(m_oCreditsGUI.animation != null && m_oCreditsGUI.animation.GetClip(sAnim) != null)
		{
			m_oCreditsGUI.animation.Play(sAnim);
		}
	}

	private IEnumerator Wait(float fTime, Action OnAfterWait)
	{
		yield return new WaitForSeconds(fTime);
		OnAfterWait();
	}

	private void Activate()
	{
		m_bAnimating = false;
	}

	private void Deactivate()
	{
		m_bAnimating = false;

		m_oCreditsGUI.SetActive(false);
	}
}
