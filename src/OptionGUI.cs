using UnityEngine;

/// <summary>
/// Options of the main menu: a panel opened and closed by the options button, with the sound
/// on/off button and its icon.
/// </summary>
public class OptionGUI : MonoBehaviour
{
	[SerializeField] private GameObject m_oOptionsGUI = null;
	[SerializeField] private sGUIImage m_oAudioIcon = null;
	[SerializeField] private Texture m_texAudioOn = null;
	[SerializeField] private Texture m_texAudioOff = null;

	private bool m_bShown = false;

	public void Awake()
	{
		m_oOptionsGUI.SetActive(false);
	}

	public void AudioOnOff()
	{
		// The setting is saved as OptionSoundActive and raises the music on/off events.
		SoundManager.Instance.SoundActive = !SoundManager.Instance.SoundActive;

		UpdateAudioIcon();
	}

	public bool IsShown()
	{
		return m_bShown;
	}

	public void ShowAndHide()
	{
		m_bShown = !m_bShown;

		m_oOptionsGUI.SetActive(m_bShown);

		if(m_bShown == true)
		{
			UpdateAudioIcon();
		}
	}

	private void UpdateAudioIcon()
	{
		m_oAudioIcon.BaseTexture = SoundManager.Instance.SoundActive ? m_texAudioOn : m_texAudioOff;
	}
}
