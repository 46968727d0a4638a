using UnityEngine;
using System.Collections;

/// <summary>
/// The HUD's power-up launcher: its button opens the panel of the available power-ups with the
/// units owned, and tapping one launches it and closes the panel. The running power-up's time
/// stops with the match.
/// </summary>
public class PowerUpLaunchGUI : MonoBehaviour
{
	private const string m_ksPanelIn = "GUI_Button_In";
	private const string m_ksPanelOut = "GUI_Button_Out";

	[SerializeField]
	private GameObject m_oPanel;
	/// <summary>
	/// One button per power-up type, with its number label.
	/// </summary>
	[SerializeField]
	private GameObject[] m_aoPowerUpButtons;
	[SerializeField]
	private sGUILabel[] m_aoPowerUpNumberLabels;

	private void OnEnable()
	{
		GameManager.Instance.OnPause += PowerUpManager.Instance.PauseLaunch;
		GameManager.Instance.OnUnpause += PowerUpManager.Instance.UnPauseLaunch;
	}

	private void OnDisable()
	{
		if (GameManager.IsAvailable && PowerUpManager.IsAvailable)
		{
			GameManager.Instance.OnPause -= PowerUpManager.Instance.PauseLaunch;
			GameManager.Instance.OnUnpause -= PowerUpManager.Instance.UnPauseLaunch;
		}
	}

	public bool IsMoving()
	{
		// A panel hidden with the launcher does not move (its clip waits until it shows again).
		return m_oPanel.activeInHierarchy && m_oPanel.animation.isPlaying;
	}

	public void LauncherButtonPressed()
	{
		if (IsMoving())
		{
			return;
		}

		if (m_oPanel.activeSelf)
		{
			StartCoroutine(HidePanel());
		}
		else
		{
			for (int i = 0; i < m_aoPowerUpButtons.Length; ++i)
			{
				m_aoPowerUpButtons[i].SetActive(PowerUpManager.Instance.IsPowerUpAvailable(i));
				m_aoPowerUpNumberLabels[i].text = string.Empty + PowerUpManager.Instance.GetPowerUpNumber(i);
			}
			m_oPanel.SetActive(true);
			m_oPanel.animation.Play(m_ksPanelIn);
		}
	}

	public void PowerUpButtonPressed(int iType)
	{
		if (IsMoving() || !PowerUpManager.Instance.LaunchPowerUp(iType))
		{
			return;
		}

		StartCoroutine(HidePanel());
		// The launcher goes when the last unit is spent.
		GetComponent<InGameGUI>().CheckPULauncher(SpawnManager.Instance.GetLastWave());
	}

	private IEnumerator HidePanel()
	{
		m_oPanel.animation.Play(m_ksPanelOut);
		yield return new WaitForSeconds(m_oPanel.animation.GetClip(m_ksPanelOut).length);
		m_oPanel.SetActive(false);
	}
}
