/*
 * Shows a pooled combo counter label "xN" over an enemy. Setup places the label in front of the
 * GUI camera where the enemy appears on screen, plays blood and skull sounds, and tweens the label
 * 0.2 units upward over one second while it grows. Near the top, MoveAndScaleComboLabel starts a
 * short fade, and the fade's completion calls HideMe, which deactivates the object and restores
 * its scale and alpha for reuse. PauseMatch and UnpauseMatch hold both the tweens and the two
 * sounds, using the IDs kept from Setup.
 */
using UnityEngine;
using LantaRa;

public class ComboGUI : MonoBehaviour 
{
	private const float m_kfTimeLabel = 2.0f;
	private const float m_kfYOffset = 0.1f;
	private const float m_kfScaleExp = 0.008f;

	[SerializeField]
	private sGUILabel m_oComboLabel;

	[SerializeField]
	private sGUIImage m_oComboImage;

	/// <summary>
	/// Depth limit for placement: Setup pulls the label toward the GUI camera until its z is no
	/// longer above this value.
	/// </summary>
	private float m_fOriginalZPos;

	/// <summary>
	/// Target y of the rise; set to 9999 once the fade has begun.
	/// </summary>
	private float m_fFinalYPos;

	private int m_iBloodSFXID;
	private int m_iSkullSFXID;

	/// <summary>
	/// Found by name on first use and then cached.
	/// </summary>
	private GameObject m_oGUICamera;
	private GameObject oGUICamera
	{
	    get
	    {
	        if (m_oGUICamera == null)
	        {
	            m_oGUICamera = GameObject.Find("Pfb_GUICamera");
	        }
	        return m_oGUICamera;
	    }
	}

	// Awake runs before the first Setup moves the label, so the origin is the label's own z, not a
	// placed one.
	void Awake()
	{
		m_fOriginalZPos = transform.position.z;
		m_oComboImage.renderer.enabled = false;
	}

	public void PauseMatch()
	{
		iTween.Pause(gameObject);
		// Only sounds that are still playing get paused, while UnpauseMatch unpauses both IDs
		// either way.
		if (Singleton<SFXManager>.Instance.IsPlaying(SFXEnum.BLOOD, m_iBloodSFXID))
			Singleton<SFXManager>.Instance.Pause(SFXEnum.BLOOD, m_iBloodSFXID);
		if (Singleton<SFXManager>.Instance.IsPlaying(SFXEnum.COMBO_SKULLS, m_iSkullSFXID))
			Singleton<SFXManager>.Instance.Pause(SFXEnum.COMBO_SKULLS, m_iSkullSFXID);
	}

	public void UnpauseMatch()
	{
		iTween.Resume(gameObject);
		Singleton<SFXManager>.Instance.Unpause(SFXEnum.BLOOD, m_iBloodSFXID);
		Singleton<SFXManager>.Instance.Unpause(SFXEnum.COMBO_SKULLS, m_iSkullSFXID);
	}

	public void ExternalHide()
	{
		HideMe();
	}

	public void SetZOrig(float fZOrig)
	{
		m_fOriginalZPos = fZOrig;
	}

	private void FadeMe()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "onupdate", "Fade", "onupdatetarget", 
			gameObject, "oncomplete", "HideMe", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear, "time", 0.166f));
	}

	private void Fade(float fAlpha)
	{
		// The label's color is reset to white with the given alpha, while the image keeps its own
		// rgb and only its alpha changes.
		Color color = Color.white;
		color.a = fAlpha;
		m_oComboLabel.renderer.material.color = color;

		color = m_oComboImage.renderer.material.color;
		color.a = fAlpha;
		m_oComboImage.renderer.material.color = color;
	}

	private void HideMe()
	{
		iTween.Stop(gameObject);
		gameObject.SetActive(false);
		// Scale and alpha are restored so the next Setup starts from the same look.
		gameObject.transform.localScale = Vector3.one;
		Fade(1.0f);
	}

	public void Setup(GameObject oEnemy, int iComboCounter)
	{
		m_oComboLabel.text = "x" + iComboCounter;

		// The enemy's screen point from the main camera becomes a world point for the GUI camera,
		// and the screen z carries over as depth from the GUI camera.
		Vector3 v3NewPos = Camera.main.WorldToScreenPoint(oEnemy.transform.position);
		v3NewPos = oGUICamera.camera.ScreenToWorldPoint(v3NewPos);
		Vector3 v3Direction = v3NewPos - oGUICamera.transform.position;
		v3Direction.Normalize();

		Vector3 v3DistMax = v3NewPos;
		float fDistMax = Vector3.Distance(v3NewPos, oGUICamera.transform.position);
		// Fractions are tried from 0.5 upward in steps of 0.01, each pulling the point that
		// fraction of the way back toward the GUI camera, until z is no longer above
		// m_fOriginalZPos. If v3NewPos already meets that, it is used unchanged; if no fraction
		// does, the last one tried, close to 1, remains.
		for (float i = 0.5f; i < 1.0f && v3DistMax.z > m_fOriginalZPos; i += 0.01f)
			v3DistMax = v3NewPos - ((v3Direction*i)*fDistMax);

		v3DistMax.y += m_kfYOffset;
		gameObject.transform.position = v3DistMax;
		
		m_iBloodSFXID = Singleton<SFXManager>.Instance.Play(SFXEnum.BLOOD, oEnemy.transform.position, false);
		m_iSkullSFXID = Singleton<SFXManager>.Instance.Play(SFXEnum.COMBO_SKULLS, oEnemy.transform.position, false);

		m_fFinalYPos = v3DistMax.y + 0.2f;
		// The label rises linearly from its current y to y+0.2 over half of m_kfTimeLabel, which
		// is 1 second.
		iTween.ValueTo(gameObject, iTween.Hash("from", gameObject.transform.position.y, "to", gameObject.transform.position.y + 0.2f, "time", m_kfTimeLabel/2.0f, 
			"easetype", iTween.EaseType.linear, "onupdate", "MoveAndScaleComboLabel", "onupdatetarget", gameObject));
	}

	private void MoveAndScaleComboLabel(float fYValue)
	{
		// Within about 0.033 of the top the fade starts. Moving m_fFinalYPos to 9999 makes later
		// updates fail this test, so FadeMe starts only once.
		if (m_fFinalYPos - fYValue < 0.033333f)
		{
			FadeMe();
			m_fFinalYPos = 9999f;
		}
			
		Vector3 v3NewPos = gameObject.transform.position;
		v3NewPos.y = fYValue;
		gameObject.transform.position = v3NewPos;

		Vector3 v3NewScale = gameObject.transform.localScale;
		// Scale grows by m_kfScaleExp on every update call, so the total growth depends on how
		// many updates the rise gets.
		v3NewScale.x += m_kfScaleExp;
		v3NewScale.y += m_kfScaleExp;
		gameObject.transform.localScale = v3NewScale;
	}
}
