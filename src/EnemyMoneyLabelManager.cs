using UnityEngine;
using LantaRa;
using UnityEngine.UI;

/// <summary>
/// Pools floating "+amount" labels that rise above a world position and then hide themselves.
/// </summary>
public class EnemyMoneyLabelManager : Singleton<EnemyMoneyLabelManager>
{
    #region Variables
    [SerializeField]
    private GameObject m_oEnemyMoneyLabel;
    [SerializeField]
    private int m_iPoolCount = 50;
    [SerializeField]
    private float m_fRatioHeigthAsMoveDistance = 3;

    private const float m_kfMoneyLabelAnimTime = 0.66f;

    private Pool m_oPool;
    private RectTransform m_rtCanvas;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        // The pool is created once with a fixed count of labels.
        m_oPool = new Pool(m_oEnemyMoneyLabel, m_iPoolCount, false, true);
        m_rtCanvas = this.gameObject.GetComponent<RectTransform>();
    }
    #endregion

    #region Methods
    /// <summary>
    /// Spawn a money label in the position 
    /// </summary>
    /// <param name="v3Pos">The position in world units</param>
    /// <param name="iValue">The amount of money in the label</param>
    public GameObject SpawnMoneyLabel(Vector3 v3Pos, int iValue)
    {
        GameObject t_obj = m_oPool.GetNextElement();
        t_obj.SetActive(true);
        t_obj.transform.localScale = Vector3.one;
        // The world position is converted to the canvas's anchored space with a null camera
        // argument.
        Vector3 t_pos = VectorUtils.WorldToAnchoredPos(m_rtCanvas, v3Pos, null);
        t_obj.GetComponent<RectTransform>().anchoredPosition3D = t_pos;
        t_obj.GetComponent<Text>().text = "+" + iValue;
        Vector3 t_newPos = t_pos;
        // Rise height is the label's height times the ratio. For example, a 40-unit label with
        // ratio 3 rises 120 units over 0.66 s.
        t_newPos.y += t_obj.GetComponent<RectTransform>().rect.height * m_fRatioHeigthAsMoveDistance;
        // onupdate calls UpdateUIPos on the label itself, so the label prefab needs an
        // UpdatePosGUI. The label is passed back to HideMoneyLabel when the tween ends.
        iTween.ValueTo(t_obj, iTween.Hash("time", m_kfMoneyLabelAnimTime, "ignoretimescale", true,
                                           "easetype", "linear", "from", t_pos, "to", t_newPos,
                                           "onupdate", "UpdateUIPos", "onupdatetarget", t_obj,
                                           "oncomplete", "HideMoneyLabel", "oncompletetarget", this.gameObject,
                                           "oncompleteparams", t_obj));
        return t_obj;
    }

    /// <summary>
    /// Hide the money label
    /// </summary>
    /// <param name="obj"></param>
    public void HideMoneyLabel(GameObject obj)
    {
        if (obj == null) { return; }
        // The tween is stopped first, so hiding a label early cancels its remaining movement.
        iTween.Stop(obj);
        obj.SetActive(false);
    }

    /// <summary>
    /// Pause the animation of the money label
    /// </summary>
    public void PauseMoneyLabel(GameObject obj)
    {
        if (obj == null) { return; }
        iTween.Pause(obj);
    }

    /// <summary>
    /// Resume the animation of the money label
    /// </summary>
    public void ResumeMoneyLabel(GameObject obj)
    {
        if (obj == null) { return; }
        iTween.Resume(obj);
    }
    #endregion


    #region Getters & Setters
    /// <summary>
    /// The animation time
    /// </summary>
    public float MoneyLabelAnimTime {
        get { return m_kfMoneyLabelAnimTime; }
    }
    #endregion
}
