using UnityEngine;

/// <summary>
/// Level-select wheel that reads its start angle from PlayerPrefs and can jump straight to a newly
/// unlocked world or to the last played level button.
/// </summary>
public class LevelMenuSliceManager : MenuSliceManager
{
    private const string m_ksNewWorldToFocusOn = "NewWorldToFocusOn";
    public static string s_ksLevelButtonToFocusOn = "LevelButtonToFocusOn";

    /// <summary>
    /// Per-button wheel angles, ordered from first to last; the first and last entries become the
    /// min and max wheel angles.
    /// </summary>
    [SerializeField]
    private float[] m_afButtonFocusDegrees;
    [SerializeField]
    private bool m_bUseStoredDegree = true;
    private bool m_bReachTargetAngle;

    private const float m_kfReachTargetSpeed = 45f;

    /// <summary>
    /// While m_bReachTargetAngle is set, the base update is skipped so the wheel does not move.
    /// </summary>
    public override void Update()
    {
        if (!m_bReachTargetAngle)
        {
            base.Update();
        }
    }

    public override void Activate(bool bResetStartingAngle)
    {
        // Reset flag
        m_bReachTargetAngle = false;

        // Set the appropriate angles
        if (m_afButtonFocusDegrees.Length > 0)
        {
            // Only done when the array is non-empty; otherwise the base class keeps its own
            // limits.
            m_fMinAngle = m_afButtonFocusDegrees[0];
            m_fMaXAngle = m_afButtonFocusDegrees[m_afButtonFocusDegrees.Length - 1];
        }

        // Check if ResetStartingAngle is true
        if (bResetStartingAngle)
        {
            // Get the stored degree and assign it as the starting angle if available
            m_fStartingAngle = m_bUseStoredDegree ? PlayerPrefs.GetFloat(MenuSliceManager.m_ksWheelDegrees, m_fMinAngle) : m_fMinAngle;
            // Assign current angle
            m_fCurrentAngle = m_fStartingAngle;
            // Check if the active menu is the level menu
            if (m_bUseStoredDegree)
            {
                // Check if a new world has been unlocked
                int iNewWorldToFocus = PlayerPrefs.GetInt(m_ksNewWorldToFocusOn, 0);
                // A value of 0 means no newly unlocked world is waiting to be shown.
                if (iNewWorldToFocus != 0)
                {
                    // Reset the flag
                    PlayerPrefs.SetInt(m_ksNewWorldToFocusOn, 0);
                    // The flag is cleared before focusing, so the jump to a new world happens only
                    // once.
                    PlayerPrefs.Save();

                    // Calculate the angle offset
                    float fTargetAngle;
                    if (iNewWorldToFocus == 1)
                    {
                        // The wheel centres between two adjacent buttons, for example angles 100
                        // and 120 give 110; the array needs at least 19 entries to reach world 4.
                        fTargetAngle = (m_afButtonFocusDegrees[5] + m_afButtonFocusDegrees[6]) / 2f;
                    }
                    else if (iNewWorldToFocus == 2)
                    {
                        fTargetAngle = (m_afButtonFocusDegrees[9] + m_afButtonFocusDegrees[10]) / 2f;
                    }
                    else if (iNewWorldToFocus == 3)
                    {
                        fTargetAngle = (m_afButtonFocusDegrees[13] + m_afButtonFocusDegrees[14]) / 2f;
                    }
                    else if (iNewWorldToFocus == 4)
                    {
                        fTargetAngle = (m_afButtonFocusDegrees[17] + m_afButtonFocusDegrees[18]) / 2f;
                    }
                    else
                    {
                        // If the World 5 has been unlocked we will display World 1
                        fTargetAngle = 275f;
                    }

                    // Assign the new wheel angles
                    if (m_fCurrentAngle != fTargetAngle)
                    {
                        // Both values are set, so the base Activate starts from the new world
                        // instead of the stored angle.
                        m_fCurrentAngle = m_fStartingAngle = fTargetAngle;
                    }
                }
                else
                {
                    // Check if we are coming back from a level and want to focus on a specific button
                    int iLevelButtonToFocus = PlayerPrefs.GetInt(s_ksLevelButtonToFocusOn, -1);
                    // -1 means no button was requested; an index past the array end is ignored and
                    // the key is left as it is.
                    if (iLevelButtonToFocus != -1 && iLevelButtonToFocus < m_afButtonFocusDegrees.Length)
                    {
                        if (m_fCurrentAngle != m_afButtonFocusDegrees[iLevelButtonToFocus])
                        {
                            m_fCurrentAngle = m_fStartingAngle = m_afButtonFocusDegrees[iLevelButtonToFocus];
                        }
                        // The key is cleared once it has been used, also when the wheel was there already.
                        PlayerPrefs.SetInt(s_ksLevelButtonToFocusOn, -1);
                        PlayerPrefs.Save();
                    }
                }
            }
        }

        // Called last so the base class sees the angles chosen above.
        base.Activate(bResetStartingAngle);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        
        // Saved on every exit so the next Activate with a stored degree can resume from this
        // angle.
        StoreCurrentAngle();
    }
    public void StoreCurrentAngle()
    {
        // An angle of 0 is never stored, so it cannot replace a saved value.
        if (m_fCurrentAngle != 0 && m_bUseStoredDegree)
        {
            PlayerPrefs.SetFloat(MenuSliceManager.m_ksWheelDegrees, m_fCurrentAngle);
            PlayerPrefs.Save();
        }
    }
}
