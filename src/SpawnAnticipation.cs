/*
 * A UI spawn marker whose icon pulses in scale between 1.3 and 1.5 while its background fades in
 * step. The pulse uses iTween value tweens that chain: PulseOut's completion calls PulseIn, whose
 * completion calls PulseOut again, so the loop runs until Hide or OnDisable stops all tweens on
 * the object. SetPosition converts a world position into an anchored position on the parent
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpawnAnticipation : MonoBehaviour {

    // Inspector class members ============================================

    [SerializeField] Image m_kBkgImage;
    [SerializeField] float m_fPulseTime;

    [SerializeField] Sprite m_sprDanger;
    [SerializeField] Sprite m_sprSheep;
    [SerializeField] Sprite m_sprDangerOff;
    [SerializeField] Sprite m_sprSheepOff;

    // General class members ============================================

    Image m_kImage;

    Hashtable m_aPulseOutHash;
    Hashtable m_aPulseInHash;
    Hashtable m_aGlowInHash;
    Hashtable m_aGlowOutHash;

    private void Awake() {
        // The hashes are built once and reused, so m_fPulseTime is read only here. Only the scale
        // tweens carry completion callbacks; the glow tweens run alongside with the same duration.
        m_aPulseOutHash = iTween.Hash("from", 1.3f, "to", 1.5f, "time", m_fPulseTime, "onupdate", "PulseUpdate", "onupdatetarget", gameObject, "oncomplete", "PulseIn", "oncompletetarget", gameObject);
        m_aPulseInHash = iTween.Hash("from", 1.5f, "to", 1.3f, "time", m_fPulseTime, "onupdate", "PulseUpdate", "onupdatetarget", gameObject, "oncomplete", "PulseOut", "oncompletetarget", gameObject);
        m_aGlowOutHash = iTween.Hash("from", 1.0f, "to", 0.0f, "time", m_fPulseTime, "onupdate", "GlowUpdate", "onupdatetarget", gameObject);
        m_aGlowInHash = iTween.Hash("from", 0.0f, "to", 1.0f, "time", m_fPulseTime, "onupdate", "GlowUpdate", "onupdatetarget", gameObject);

        m_kImage = GetComponent<Image>();
    }
    
    public void SetPosition(Vector3 vPos) {
        Vector2 anchoredPos = VectorUtils.WorldToAnchoredPos(GetComponentInParent<Canvas>().GetComponent<RectTransform>(), vPos, null);
        GetComponent<RectTransform>().anchoredPosition = anchoredPos;
        // Re-centres the background on its parent's anchor.
        m_kBkgImage.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void Show(bool bSheep) {
        // m_kImage is unset before Awake has run or when the object has no Image.
        if (m_kImage == null) { return; }

        m_kBkgImage.overrideSprite = bSheep ? m_sprSheep : m_sprDanger;
        m_kImage.overrideSprite = bSheep ? m_sprSheepOff : m_sprDangerOff;

        PulseOut();

    }

    public void Hide() {

        iTween.Stop(gameObject);
    }

    private void OnDisable() {
        iTween.Stop(gameObject);
    }

    private void PulseIn() {
        iTween.ValueTo(gameObject, m_aPulseInHash);
        iTween.ValueTo(gameObject, m_aGlowInHash);
    }

    private void PulseOut() {
        iTween.ValueTo(gameObject, m_aPulseOutHash);
        iTween.ValueTo(gameObject, m_aGlowOutHash);
    }

    private void PulseUpdate(float fValue) {
        m_kImage.rectTransform.localScale = new Vector3(fValue, fValue, fValue);
    }

    private void GlowUpdate(float fValue) {
        Color kColor = m_kBkgImage.color;
        // Alpha is inverted, so the glow-out tween (1 to 0) fades the background in while the icon
        // grows; value 0.25 gives alpha 0.75.
        kColor.a = (1.0f - fValue);

        m_kBkgImage.color = kColor;
    }
}
