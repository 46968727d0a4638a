/*
 * Singleton holding one SpawnAnticipation per cardinal, indexed by the enum's integer value, so
 * the inspector array order must match those values. Init hides every marker; SetPosition, Show
 * and Hide route to the matching entry and ignore NONE.
 */
using UnityEngine;

public class SpawnAnticipationManager : LantaRa.Singleton<SpawnAnticipationManager> {

    // Inspector class members ============================================

    [SerializeField] SpawnAnticipation[] m_aAnticipations;

    protected override void Init()
    {
        base.Init();

        for (int i = 0; i < m_aAnticipations.Length; ++i)
        {
            m_aAnticipations[i].gameObject.SetActive(false);
        }
    }

    public void SetPosition(SpawnAnticipationCardinal eCardinal, Vector3 vPos)
    {
        if (eCardinal == SpawnAnticipationCardinal.NONE)
            return;

        int e = (int)eCardinal;

        // Unlike Show and Hide, this does not check the array or entry for null.
        m_aAnticipations[e].SetPosition(vPos);
    }

    public void Show(SpawnAnticipationCardinal eCardinal, bool bSheep = false)
    {
        if (eCardinal == SpawnAnticipationCardinal.NONE)
            return;

        int e = (int)eCardinal;
        if (m_aAnticipations != null && m_aAnticipations[e] != null)
        {
            // Activating first lets the marker's Awake run on first activation, setting up its
            // Image and tween hashes before Show uses them.
            m_aAnticipations[e].gameObject.SetActive(true);
            m_aAnticipations[e].Show(bSheep);
        }
    }

    public void Hide(SpawnAnticipationCardinal eCardinal)
    {
        if (eCardinal == SpawnAnticipationCardinal.NONE)
            return;

        int e = (int)eCardinal;
        if (m_aAnticipations != null && m_aAnticipations[e] != null)
        {
            m_aAnticipations[e].gameObject.SetActive(false);
        }
    }
}
