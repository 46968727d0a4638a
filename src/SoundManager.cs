/*
 * Routes sound playback through one singleton that follows an on/off setting stored in
 * PlayerPrefs. The setting is read in Start or lazily on the first playback call, whichever comes
 * first. The SoundActive setter saves the setting and raises OnMusicEnabled or OnMusicDisabled.
 * Play, pause and resume calls return silently while sound is off, but StopSound always stops the
 * source.
 */
using UnityEngine;
using LantaRa;

public class SoundManager:Singleton<SoundManager> 
{
	public delegate void SoundEvent();
	public event SoundEvent OnMusicEnabled;
	public event SoundEvent OnMusicDisabled;

	private 	const string 	m_ksSoundOption				= "OptionSoundActive";
	[SerializeField]
	private 		 AudioSource	m_sndGenericAudioPlayer		= null;

	private bool   m_bSoundsActive = true;
	
	/// <summary>
	/// Guards the one-time PlayerPrefs read shared by Start and IsAudioActive.
	/// </summary>
	private bool m_Initialized = false;
	
	void Start()
	{
		// A missing key defaults to 1, so sound starts on.
		m_bSoundsActive = PlayerPrefs.GetInt(m_ksSoundOption, 1) == 1;
		m_Initialized = true;
	}
	
	void Update () 
	{
		
	}
	
	private bool IsAudioActive()
	{
		if(m_Initialized == false)
		{
			m_bSoundsActive = PlayerPrefs.GetInt(m_ksSoundOption, 1) == 1;
			m_Initialized = true;
		
		}
		return  m_bSoundsActive;
		
	}

	/// <summary>
	/// The getter skips the lazy load, so before Start or any playback call it returns the field's
	/// initial value, true.
	/// </summary>
	public bool SoundActive
	{
		
		
		get{
			return m_bSoundsActive;}
		set {  
			m_bSoundsActive = value; 
			PlayerPrefs.SetInt(m_ksSoundOption,m_bSoundsActive? 1:0);
			PlayerPrefs.Save();
			
			
				if(m_bSoundsActive && 
			OnMusicEnabled != null)
				OnMusicEnabled.Invoke();
				else
				if(!m_bSoundsActive 
				&& OnMusicDisabled != null)
				OnMusicDisabled.Invoke();
			}
	}

	//Util function to call it without sending my current game object!
	public void StopSound(AudioSource kAudioSource)
	{
		// A source is stopped also while sound is off, so nothing keeps playing.
		kAudioSource.Stop();	
	}

	public void PlaySoundOneShot(GameObject oSource, AudioClip kClip)
	{
		if(IsAudioActive() == false)
			return;
		
		AudioSource kAudioSource = oSource.GetComponent<AudioSource>();
		// When the object has no AudioSource, this logs a warning and returns without playing.
		if(kAudioSource == null)
		{
			Debug.LogWarning("SoundManager - PlaySoundOneShot(). Can't find AudioSource in "+oSource.name+" Play on default one ");
			return;
		}
		kAudioSource.PlayOneShot(kClip);	
	}
	
	public void PlaySoundOneShot(AudioSource kAudioSource, AudioClip kClip)
	{
		if(IsAudioActive() == false)
			return;
		kAudioSource.PlayOneShot(kClip);	
	}
	
	public void PlaySoundOneShot(AudioClip kClip)
	{
		// Without a serialized generic player, this overload does nothing.
		if(m_sndGenericAudioPlayer == null)
			return;
		PlaySoundOneShot(m_sndGenericAudioPlayer, kClip);
	}
	
	public void PlaySound(AudioSource kAudioSource, AudioClip kClip)
	{
		PlaySound(kAudioSource, kClip, false);
	}
	
	public void PlaySound(AudioSource kAudioSource, AudioClip kClip, bool bForcePlay)
	{
		if(IsAudioActive() == false)
			return;
		// A source that is already playing keeps its clip unless bForcePlay is true, in which case
		// the clip is replaced and restarted.
		if(kAudioSource.isPlaying == false || bForcePlay)
		{   
			kAudioSource.clip = kClip;
			kAudioSource.Play();
		}
	}

	public void PlaySound(GameObject oSource, AudioClip kClip)
	{
		PlaySound(oSource, kClip, false);
	}
	
	public void PlaySound(GameObject oSource, AudioClip kClip, bool bForcePlay)
	{
		if(IsAudioActive() == false)
			return;
		// Unlike the one-shot GameObject overload, a missing AudioSource here logs an error rather
		// than a warning.
		AudioSource kAudioSource = oSource.GetComponent<AudioSource>();
		if(kAudioSource == null)
		{
			Debug.LogError("SoundManager - PlaySound(). Can't find AudioSource in "+oSource.name);
			return;
		}
		PlaySound(kAudioSource, kClip, bForcePlay);
	}
	
	public void PauseSound(AudioSource oSource)
	{
		if(IsAudioActive() == false)
			return;
		if(oSource == null)
		{
			Debug.Log("SoundManager - AudioSource null. Cannot pause");
			return;
		}
		oSource.Pause();
	}
	
	public void ResumeSound(AudioSource oSource)
	{
		if(IsAudioActive() == false)
			return;
		if(oSource == null)
		{
			Debug.Log("SoundManager - AudioSource null. Cannot resume");
			return;
		}
		oSource.Play();
	}
}
