/*
 * Shows a level's star rating on one of two sets of star widgets, chosen by
 * DFSGUISettings.UsingDF, and keeps the button unrotated.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    private const string m_sStarPath = "GUI/LevelMenu/";

    [SerializeField]
    private sGUIImage[] m_aoLevelStars;

    [SerializeField]
    private dfTextureSprite[] m_aoLevelStarsDF;

    [SerializeField]
    private Texture m_oStarOff;

    [SerializeField]
    private Texture m_oStarOn;

    private void Awake()
    {
        if (Application.isPlaying)
        {
            // In play mode, swaps each assigned texture for a resource with the same name plus a
            // quality suffix, so both textures must be assigned in the inspector.
            m_oStarOff = Resources.Load(m_sStarPath + m_oStarOff.name + Quality.GetQualitySuffix()) as Texture;
            m_oStarOn = Resources.Load(m_sStarPath + m_oStarOn.name + Quality.GetQualitySuffix()) as Texture;
        }
    }

    void Start()
    {
    }

    void Update()
    {
        // Reset every frame, so the button stays upright whatever its parents' rotation.
        transform.rotation = Quaternion.identity;
    }

    public void HideStars()
    {
        // Both loops use the length of m_aoLevelStars, so the DF array needs at least as many
        // entries.
        for (int i = 0; i < m_aoLevelStars.Length; ++i)
        {
            if (DFSGUISettings.UsingDF)
            {
                m_aoLevelStarsDF[i].gameObject.SetActive(false);
            }
            else
            {
                m_aoLevelStars[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetStars(int iStars)
    {
        for (int i = 0; i < m_aoLevelStars.Length; ++i)
        {
            if (DFSGUISettings.UsingDF)
            {
                m_aoLevelStarsDF[i].gameObject.SetActive(true);
                // The first iStars stars are on; e.g. 2 with three stars gives on, on, off. Any
                // value above the count lights all of them, and zero or less lights none.
                m_aoLevelStarsDF[i].Texture = i < iStars ? m_oStarOn : m_oStarOff;
            }
            else
            {
                m_aoLevelStars[i].gameObject.SetActive(true);
                m_aoLevelStars[i].BaseTexture = i < iStars ? m_oStarOn : m_oStarOff;
            }
        }
    }
}
