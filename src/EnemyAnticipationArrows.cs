/*
 * Two looping effects for anticipation arrows, each driven by chained iTween value tweens whose
 * oncomplete starts the opposite tween. AnticipationArrowGlow fades its material alpha from 1 to 0
 * and back for as long as it is enabled. AnticipationArrowPulse scales itself between 0.4 and 0.6,
 * with alpha rising as it grows and falling as it shrinks. It can also swap in normal or misstep
 * textures for itself and its first child. Both stop their tweens when disabled.
 */
using UnityEngine;
using System.Collections;

public class AnticipationArrowGlow : MonoBehaviour
{
    [SerializeField]
    private float m_fGlowTime;

    private Hashtable m_aGlowOutHash;
    private Hashtable m_aGlowInHash;

    void Awake()
    {
        // The hashes are built once, so m_fGlowTime is read only in Awake. Each hash names the
        // other's start method in oncomplete, which forms an endless loop.
        m_aGlowOutHash = iTween.Hash("from", 1.0f, "to", 0.0f, "time", m_fGlowTime, "onupdate", "GlowUpdate", "onupdatetarget", gameObject, "oncomplete", "GlowIn", "oncompletetarget", gameObject);
        m_aGlowInHash = iTween.Hash("from", 0.0f, "to", 1.0f, "time", m_fGlowTime, "onupdate", "GlowUpdate", "onupdatetarget", gameObject, "oncomplete", "GlowOut", "oncompletetarget", gameObject);
    }

    void OnEnable ()
    {
        // Every enabling restarts the loop from full alpha.
        GlowOut();    
    }

    void OnDisable()
    {
        iTween.Stop(gameObject);
    }

    private void GlowIn()
    {
        iTween.ValueTo(gameObject, m_aGlowInHash);
    }

    private void GlowOut()
    {
        iTween.ValueTo(gameObject, m_aGlowOutHash);
    }

    private void GlowUpdate(float fValue)
    {
        Color color = renderer.material.color;
        color.a = fValue;
        renderer.material.color = color;
    }
}

public class AnticipationArrowPulse : MonoBehaviour
{
	[SerializeField]
	private float m_fPulseTime;

	[SerializeField]
	private string m_sNormalEnemyTexture;

	[SerializeField]
	private string m_sMisstepEnemyTexture;

	[SerializeField]
	private string m_sNormalEnemyTextureOff;

	[SerializeField]
	private string m_sMisstepEnemyTextureOff;

	private Texture m_oNormalEnemy;
	private Texture m_oMisstepEnemy;
	private Texture m_oNormalEnemyOff;
	private Texture m_oMisstepEnemyOff;

	private Hashtable m_aPulseOutHash;
    private Hashtable m_aPulseInHash;
    private Hashtable m_aGlowInHash;
    private Hashtable m_aGlowOutHash;

    void Awake()
    {
        // Only the pulse tweens chain. The glow tweens have no oncomplete and are restarted
        // alongside each pulse step, so both use m_fPulseTime.
        m_aPulseOutHash = iTween.Hash("from", 0.4f, "to", 0.6f, "time", m_fPulseTime, "onupdate", "PulseUpdate", "onupdatetarget", gameObject, "oncomplete", "PulseIn", "oncompletetarget", gameObject);
        m_aPulseInHash = iTween.Hash("from", 0.6f, "to", 0.4f, "time", m_fPulseTime, "onupdate", "PulseUpdate", "onupdatetarget", gameObject, "oncomplete", "PulseOut", "oncompletetarget", gameObject);
        m_aGlowOutHash = iTween.Hash("from", 1.0f, "to", 0.0f, "time", m_fPulseTime, "onupdate", "GlowUpdate", "onupdatetarget", gameObject);
        m_aGlowInHash = iTween.Hash("from", 0.0f, "to", 1.0f, "time", m_fPulseTime, "onupdate", "GlowUpdate", "onupdatetarget", gameObject);

		// Textures load in pairs, only when both names in the pair are non-empty. A name that
		// fails to load leaves its field null.
		if (m_sNormalEnemyTexture != string.Empty && m_sMisstepEnemyTexture != string.Empty)
		{
			Texture oTmp = Resources.Load(m_sNormalEnemyTexture) as Texture;
			if (oTmp != null)
				m_oNormalEnemy = oTmp;

			oTmp = Resources.Load(m_sMisstepEnemyTexture) as Texture;
			if (oTmp != null)
				m_oMisstepEnemy = oTmp;
		}
		if (m_sNormalEnemyTextureOff != string.Empty && m_sMisstepEnemyTextureOff != string.Empty)
		{
			Texture oTmp = Resources.Load(m_sNormalEnemyTextureOff) as Texture;
			if (oTmp != null)
				m_oNormalEnemyOff = oTmp;
			
			oTmp = Resources.Load(m_sMisstepEnemyTextureOff) as Texture;
			if (oTmp != null)
				m_oMisstepEnemyOff = oTmp;
		}
	}

	public void Show(bool bMisstepEnemy)
	{
		// Sets the main texture for this object and the off texture for its first child, if there
		// is one, then starts the pulse. Show() without an argument keeps the current textures.
		renderer.material.mainTexture = bMisstepEnemy ? m_oMisstepEnemy : m_oNormalEnemy;
		if (transform.childCount > 0)
			transform.GetChild(0).renderer.material.mainTexture = bMisstepEnemy ? m_oMisstepEnemyOff : m_oNormalEnemyOff;
		PulseOut ();
	}

	public void Show()
	{
		PulseOut();
	}

	public void Hide()
	{
		// Stops the loop where it is; scale and alpha keep their last values.
		iTween.Stop(gameObject);
	}

	void OnDisable()
	{
		iTween.Stop(gameObject);
	}

	private void PulseIn()
	{
		iTween.ValueTo(gameObject, m_aPulseInHash);
		iTween.ValueTo(gameObject, m_aGlowInHash);	
	}

	private void PulseOut()
	{
		iTween.ValueTo(gameObject, m_aPulseOutHash);
		iTween.ValueTo(gameObject, m_aGlowOutHash);
	}

	private void PulseUpdate(float fValue)
	{
		transform.localScale = new Vector3(fValue, fValue, fValue);
	}

    private void GlowUpdate(float fValue)
    {
        Color color = transform.renderer.material.color;
        // Alpha is the inverse of the glow value, so growing from 0.4 to 0.6 fades the arrow from
        // 0 to full alpha.
        color.a = 1.0f - fValue;
        transform.renderer.material.color = color;
    }
}
