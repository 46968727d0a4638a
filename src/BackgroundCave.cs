/*
 * Fades a set of cave background images between their own colors and black, and switches the
 * background on or off. Start records each child's color, blacks the children out and deactivates
 * the background. In MenuLevel the background is shown at once, and Show and Hide then do nothing.
 * Hide fades to black over 0.6 seconds and only deactivates the background afterwards, through the
 * Wait coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackgroundCave : MonoBehaviour 
{
	private const string m_ksGameLevel = "GameLevel";
	private const string m_ksMenuLevel = "MenuLevel";
	private const float m_kfInOutAnimLength = 0.6f;

	private readonly Color m_cBlackColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

	[SerializeField]
	private GameObject m_oBackgroundCave;

	/// <summary>
	/// Set true only in MenuLevel; in any other level it stays false.
	/// </summary>
	private bool m_bAlwaysActive;

	/// <summary>
	/// Maps each child of m_oBackgroundCave to its color as first read; Show fades back to these
	/// colors.
	/// </summary>
	private Dictionary<GameObject, Color> m_dicCaves = new Dictionary<GameObject, Color>();

	void Start()
	{
		Initialize();
		foreach (GameObject bg in m_dicCaves.Keys)
			bg.renderer.material.color = m_cBlackColor;
		DeactivateBackground();

		if (Application.loadedLevelName.Equals(m_ksMenuLevel))
		{
			// Show runs before the flag is set. In the other order it would return at once and
			// leave the menu background hidden.
			Show();
			m_bAlwaysActive = true;
		}
		else if (Application.loadedLevelName.Equals(m_ksGameLevel))
		{
			m_bAlwaysActive = false;
		}
	}

	public void Show()
	{
		if (!m_bAlwaysActive)
		{
			// A Hide still waiting to deactivate the background is called off.
			StopAllCoroutines();
			m_oBackgroundCave.SetActive(true);
			foreach (GameObject bg in m_dicCaves.Keys)
			{
				iTween.ColorTo(bg, iTween.Hash("color", m_dicCaves[bg], "time", m_kfInOutAnimLength));
			}
		}
	}

	public bool IsActive()
	{
		return m_oBackgroundCave.activeInHierarchy;
	}

	public void Hide()
	{
		if (!m_bAlwaysActive)
		{
			foreach (GameObject bg in m_dicCaves.Keys)
				iTween.ColorTo(bg, iTween.Hash("color", m_cBlackColor, "time", m_kfInOutAnimLength));
			StartCoroutine(Wait(m_kfInOutAnimLength, DeactivateBackground));
		}
	}

	/// <summary>
	/// Color tweens are stopped first so that no fade keeps running on the hidden images.
	/// </summary>
	private void DeactivateBackground()
	{
		foreach (GameObject bg in m_dicCaves.Keys)
			iTween.Stop(bg);
		m_oBackgroundCave.SetActive(false);
	}

	private void Initialize()
	{
		for (int i = 0; i < m_oBackgroundCave.transform.childCount; ++i)
		{
			GameObject oCave = m_oBackgroundCave.transform.GetChild(i).gameObject;
			m_dicCaves.Add(oCave, oCave.renderer.material.color);
		}
	}

	private IEnumerator Wait(float fTime, System.Action OnAfterWait)
	{
		yield return new WaitForSeconds(fTime);
		OnAfterWait();
	}
}
