/*
 * On start, moves the common panel under m_oNewParent and sets its ZOrder to 0, then hides the
 * loading sprite and the wiki panel.
 */
using UnityEngine;

public class MergeCommon : MonoBehaviour {

	[SerializeField] private dfPanel m_oGUICommon;
	[SerializeField] GameObject m_oNewParent;
	[SerializeField] private dfSprite m_oLoading;
    [SerializeField] private dfPanel m_oWiki;

	// Use this for initialization
	void Start () {
		m_oGUICommon.gameObject.transform.parent = m_oNewParent.gameObject.transform;
		m_oGUICommon.ZOrder = 0;
		m_oLoading.gameObject.SetActive(false);
        m_oWiki.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
