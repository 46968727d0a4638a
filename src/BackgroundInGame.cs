/*
 * Shows and hides the in-game background image by fading its material color between transparent
 * black and the current level's background color, read from LevelsManager. The ToBlack and
 * FromBlack variants also tween the shader's _Lerp value, 0 to 1 going to black and 1 to 0 coming
 * back. Hide deactivates the background when its fade completes.
 */
using UnityEngine;
using LantaRa;

public class BackgroundInGame : MonoBehaviour 
{
	private const string m_ksGameLevel = "GameLevel";
	private const string m_ksMenuLevel = "MenuLevel";
	private const float m_kfInOutAnimLength = 0.6f;

	private const string m_csLerpProperty = "_Lerp";

	[SerializeField]
	private GameObject m_oBackgroundInGame;

	[SerializeField]
	private GameObject m_oBackgroundInGameImage;

	/// <summary>
	/// Set by HideToBlack and cleared by ShowFromBlack; plain Show and Hide leave it unchanged.
	/// </summary>
	private bool m_bInBlack;

	private readonly Color m_cFadeColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	private Color m_cOrigColor;

	public void Show()
	{
		// Stopping tweens first keeps a running Hide from completing and deactivating the
		// background that was just shown.
		iTween.Stop(m_oBackgroundInGameImage);
		m_oBackgroundInGame.SetActive(true);
        m_cOrigColor = Singleton<LevelsManager>.Instance.GetColorBackground();
		// The image starts fully transparent, so every Show fades in from nothing to the level
		// color.
		m_oBackgroundInGameImage.renderer.material.color = m_cFadeColor;
		iTween.ColorTo(m_oBackgroundInGameImage, iTween.Hash("color", m_cOrigColor, "time", m_kfInOutAnimLength));
	}

	public void ShowFromBlack()
	{
		m_bInBlack = false;
		Show();
		iTween.ValueTo(m_oBackgroundInGameImage, iTween.Hash("from", 1.0f, "to", 0.0f, 
							"time", m_kfInOutAnimLength, "onupdate", "UpdateLerpValue", "onupdatetarget", gameObject));
	}

	public bool IsActive()
	{
		return m_oBackgroundInGame.activeInHierarchy;
	}

	public bool IsBlack()
	{
		return m_bInBlack;
	}

	public void Hide()
	{
		iTween.ColorTo(m_oBackgroundInGameImage, iTween.Hash("color", m_cFadeColor, "time", 
			m_kfInOutAnimLength, "oncomplete", "DeactivateBackground", "oncompletetarget", gameObject));
	}

	public void HideToBlack()
	{
		m_bInBlack = true;
		Hide();
		iTween.ValueTo(m_oBackgroundInGameImage, iTween.Hash("from", 0.0f, "to", 1.0f, 
							"time", m_kfInOutAnimLength, "onupdate", "UpdateLerpValue", "onupdatetarget", gameObject));
	}

	private void UpdateLerpValue(float fLerpValue)
	{
		m_oBackgroundInGameImage.renderer.material.SetFloat(m_csLerpProperty, fLerpValue);
	}

	private void DeactivateBackground()
	{
		iTween.Stop(m_oBackgroundInGameImage);
		m_oBackgroundInGame.SetActive(false);
	}
}
