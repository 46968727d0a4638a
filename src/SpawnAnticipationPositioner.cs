/*
 * On Awake, passes this object's world position to the manager singleton for the configured
 * cardinal, placing that marker here.
 */
using UnityEngine;

public class SpawnAnticipationPositioner : MonoBehaviour {

    // Inspector class members ============================================

    [SerializeField] SpawnAnticipationCardinal m_eCardinal;

    public SpawnAnticipationCardinal Cardinal { get { return m_eCardinal; } }

    // Use this for initialization
    void Awake () {
        SpawnAnticipationManager.Instance.SetPosition(m_eCardinal, gameObject.transform.position);
	}
}
