/*
 * Holds an inspector-set element ID and two texture frame IDs, read-only. Wiki uses them to match
 * buttons to entries and to pick available or locked frames.
 */
using UnityEngine;

public class WikiData : MonoBehaviour 
{
    [SerializeField]
    private int m_iElemendID;
    [SerializeField]
    private int m_iAvailableTextureID;
    [SerializeField]
    private int m_iLockedTextureID;


    public int ID
    {
        get {

            return m_iElemendID;
        }
    }

    public int AvailableTexture
    {
        get {

            return m_iAvailableTextureID;
        }
    }

    public int LockedTexture
    {
        get {

            return m_iLockedTextureID;
        }
    }
}
