/*
 * Copies each Vector3 sent to UpdateUIPos, for example by iTween onupdate messages, into the
 * object's anchored position.
 */
using UnityEngine;

public class UpdatePosGUI : MonoBehaviour {
    private RectTransform m_rtObj;

	private void Awake () {
        m_rtObj = this.gameObject.GetComponent<RectTransform>();
	}

    private void UpdateUIPos(Vector3 v3Pos)
    {
        m_rtObj.anchoredPosition3D = v3Pos;
    }
}
