/*
 * Reads the levels from the Levels XML in Resources, keeps the chosen level's index and plays the
 * level music. Start reads the saved index and, one frame later, tells GameManager a level was
 * selected and raises OnLevelSelected. RestartLevel and GoToNextLevel repeat that after clearing
 * waves, enemies and towers. The getters read the current level's data, parsing the XML on first
 * use. Music runs on an intro source and a loop source, with m_oCurrentMusic marking which one the
 * sound option resumes and Update driving a volume fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LantaRa;

/// <summary>
/// Loads the selected level's data (Resources "Levels"), starts the match's FSM for it and answers
/// its getters; plays the level music.
/// </summary>
public class LevelsManager : Singleton<LevelsManager>
{
	public delegate void LevelEvent();
	public event LevelEvent OnLevelSelected;

	#region Level data
	public class GroupInfo
	{
		public EnemyManager.eEnemyType m_eEnemyType;
		public int m_iCount;
		public int m_iSpawnPoint;
		public float m_fInterval;
		public float m_fWarningTime;
		public bool m_bLeader;
		public bool m_bMissStep;
	}

	public class LevelInfo
	{
		public int m_iLives;
		public int m_iInitialMoney;
		public Color m_oBackgroundColor;
		public List<GroupInfo[]> m_aoWaves = new List<GroupInfo[]>();
		public int[] m_aiNextTowers;
		public int[] m_aiNextPowerUps;
	}
	#endregion

	private const string m_ksSelectedLevel = "SelectedLevel";
	private const string m_ksLevelsData = "Levels";
	private const string m_ksMenuLevel = "MenuLevel";
	private const float m_kfDumpedVolume = 0.3f;

	[SerializeField] private AudioSource m_oIntroMusic = null;
	[SerializeField] private AudioSource m_oLevelMusic = null;
	[SerializeField] private GameObject m_oLoadingGUI = null;
	[SerializeField] private LevelLoader m_oLevelLoader = null;

	private LevelInfo[] m_aoLevels;
	/// <summary>
	/// The source ResumeMusic plays when sound comes back on. It is null after StopLevelMusic, so
	/// turning sound on after a stop plays nothing.
	/// </summary>
	private AudioSource m_oCurrentMusic;
	private int m_iCurrentLevel;
	/// <summary>
	/// The fade runs in Update only while m_fFadeLeft is above 0.
	/// </summary>
	private float m_fFadeTime;
	private float m_fFadeLeft;

	private void OnEnable()
	{
		Singleton<SoundManager>.Instance.OnMusicEnabled += ResumeMusic;
		Singleton<SoundManager>.Instance.OnMusicDisabled += PauseMusic;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (Singleton<SoundManager>.IsAvailable)
		{
			Singleton<SoundManager>.Instance.OnMusicEnabled -= ResumeMusic;
			Singleton<SoundManager>.Instance.OnMusicDisabled -= PauseMusic;
		}
	}

	private void Start()
	{
		// 0 when nothing is saved under this key.
		m_iCurrentLevel = PlayerPrefs.GetInt(m_ksSelectedLevel, 0);
		// The match's FSMs are made in their own Start; the level is selected one frame later.
		StartCoroutine(SelectLevelNextFrame());
	}

	private IEnumerator SelectLevelNextFrame()
	{
		yield return null;
		GameManager.Instance.LevelSelected();
		SelectLevel();
	}

	private void Update()
	{
		if (m_fFadeLeft > 0.0f)
		{
			m_fFadeLeft -= Time.deltaTime;
			// Volume falls linearly from 1 to 0: in a 2 s fade, 0.5 s left gives 0.25. Max keeps
			// the last frame from going below 0.
			float fVolume = Mathf.Max(0.0f, m_fFadeLeft / m_fFadeTime);
			m_oIntroMusic.volume = fVolume;
			m_oLevelMusic.volume = fVolume;
			// StopLevelMusic stops both sources, puts their volumes back to 1 and zeroes
			// m_fFadeLeft.
			if (m_fFadeLeft <= 0.0f)
			{
				StopLevelMusic();
			}
		}
	}

	/// <summary>
	/// The match of the current level starts over from the start menu.
	/// </summary>
	private void SelectLevel()
	{
		Debug.Log("LevelsManager - Level " + m_iCurrentLevel + " selected");
		if (OnLevelSelected != null)
		{
			OnLevelSelected();
		}
	}

	private LevelInfo CurrentLevel
	{
		get
		{
			if (m_aoLevels == null)
			{
				// The XML is parsed on the first getter call and kept, so later level changes only
				// move m_iCurrentLevel.
				m_aoLevels = LoadLevels();
			}
			return m_aoLevels[m_iCurrentLevel];
		}
	}

	private static LevelInfo[] LoadLevels()
	{
		XmlDocument oXml = new XmlDocument();
		// The Levels asset must exist as text. Every level needs lives, money and background
		// attributes, because GetAttribute gives an empty string for a missing one and int.Parse
		// throws on it.
		oXml.LoadXml(((TextAsset)Resources.Load(m_ksLevelsData)).text);
		List<LevelInfo> aoLevels = new List<LevelInfo>();
		foreach (XmlElement oLevelNode in oXml.DocumentElement.GetElementsByTagName("Level"))
		{
			LevelInfo oLevel = new LevelInfo();
			oLevel.m_iLives = int.Parse(oLevelNode.GetAttribute("lives"));
			oLevel.m_iInitialMoney = int.Parse(oLevelNode.GetAttribute("money"));
			// background is hex RRGGBB: "FF8000" gives red 255/255 = 1, green 128/255 ≈ 0.5 and
			// blue 0, and alpha defaults to 1.
			int iColor = int.Parse(oLevelNode.GetAttribute("background"), NumberStyles.HexNumber);
			oLevel.m_oBackgroundColor = new Color(((iColor >> 16) & 0xFF) / 255f, ((iColor >> 8) & 0xFF) / 255f, (iColor & 0xFF) / 255f);
			oLevel.m_aiNextTowers = ParseList(oLevelNode.GetAttribute("towers"));
			oLevel.m_aiNextPowerUps = ParseList(oLevelNode.GetAttribute("powerups"));
			// GetElementsByTagName searches all descendants, so Wave and Group elements are taken
			// in document order at any depth.
			foreach (XmlElement oWaveNode in oLevelNode.GetElementsByTagName("Wave"))
			{
				List<GroupInfo> aoGroups = new List<GroupInfo>();
				foreach (XmlElement oGroupNode in oWaveNode.GetElementsByTagName("Group"))
				{
					GroupInfo oGroup = new GroupInfo();
					// Enum.Parse is case-sensitive and throws when the name is not an eEnemyType
					// member.
					oGroup.m_eEnemyType = (EnemyManager.eEnemyType)System.Enum.Parse(typeof(EnemyManager.eEnemyType), oGroupNode.GetAttribute("enemy"));
					oGroup.m_iCount = int.Parse(oGroupNode.GetAttribute("count"));
					oGroup.m_iSpawnPoint = int.Parse(oGroupNode.GetAttribute("spawn"));
					oGroup.m_fInterval = float.Parse(oGroupNode.GetAttribute("interval"), CultureInfo.InvariantCulture);
					oGroup.m_fWarningTime = float.Parse(oGroupNode.GetAttribute("warning"), CultureInfo.InvariantCulture);
					// Only the exact value "1" sets these flags; a missing attribute or "true"
					// leaves them false.
					oGroup.m_bLeader = oGroupNode.GetAttribute("leader") == "1";
					oGroup.m_bMissStep = oGroupNode.GetAttribute("missstep") == "1";
					aoGroups.Add(oGroup);
				}
				oLevel.m_aoWaves.Add(aoGroups.ToArray());
			}
			aoLevels.Add(oLevel);
		}
		return aoLevels.ToArray();
	}

	/// <summary>
	/// Comma-separated integers: "3, 5,,7" gives [3, 5, 7], and an empty attribute gives an empty
	/// array. int.Parse accepts the spaces around each item.
	/// </summary>
	private static int[] ParseList(string sList)
	{
		List<int> aiList = new List<int>();
		foreach (string sItem in sList.Split(','))
		{
			if (sItem.Trim().Length > 0)
			{
				aiList.Add(int.Parse(sItem));
			}
		}
		return aiList.ToArray();
	}

	#region Getters
	public int GetCurrentLevel()
	{
		return m_iCurrentLevel;
	}

	public int GetLevelLives()
	{
		return CurrentLevel.m_iLives;
	}

	public int GetLevelInitialMoney()
	{
		return CurrentLevel.m_iInitialMoney;
	}

	public int GetNumOfWavesInLevel()
	{
		return CurrentLevel.m_aoWaves.Count;
	}

	/// <summary>
	/// The enemy groups of a wave of the current level.
	/// </summary>
	public GroupInfo[] GetWave(int iWave)
	{
		return CurrentLevel.m_aoWaves[iWave];
	}

	public int[] GetNextLevelAvailableTowers()
	{
		return CurrentLevel.m_aiNextTowers;
	}

	public int[] GetNextPUAvailable()
	{
		return CurrentLevel.m_aiNextPowerUps;
	}

	public Color GetColorBackground()
	{
		return CurrentLevel.m_oBackgroundColor;
	}
	#endregion

	public void ShowLoadingGUI(bool bShow)
	{
		m_oLoadingGUI.SetActive(bShow);
	}

	#region Music
	public void PlayIntroMusic()
	{
		StopLevelMusic();
		m_oCurrentMusic = m_oIntroMusic;
		// With sound off nothing plays, but m_oCurrentMusic is still set, so ResumeMusic can start
		// it later.
		if (Singleton<SoundManager>.Instance.SoundActive)
		{
			m_oIntroMusic.Play();
		}
	}

	/// <summary>
	/// The loop follows the intro when the intro is still playing.
	/// </summary>
	public void PlayLevelMusic()
	{
		m_fFadeLeft = 0.0f;
		m_oLevelMusic.volume = 1.0f;
		m_oCurrentMusic = m_oLevelMusic;
		if (!Singleton<SoundManager>.Instance.SoundActive)
		{
			return;
		}
		if (m_oIntroMusic.isPlaying)
		{
			// The loop is scheduled for the end of the intro: a 30 s intro at 12 s starts the loop
			// 18 s later.
			m_oLevelMusic.PlayDelayed(m_oIntroMusic.clip.length - m_oIntroMusic.time);
		}
		else
		{
			m_oLevelMusic.Play();
		}
	}

	public void StopLevelMusic()
	{
		m_fFadeLeft = 0.0f;
		m_oCurrentMusic = null;
		m_oIntroMusic.Stop();
		m_oLevelMusic.Stop();
		m_oIntroMusic.volume = 1.0f;
		m_oLevelMusic.volume = 1.0f;
	}

	/// <summary>
	/// The sound option: the music stops, and goes on where it was.
	/// </summary>
	private void PauseMusic()
	{
		m_oIntroMusic.Pause();
		m_oLevelMusic.Pause();
	}

	private void ResumeMusic()
	{
		if (m_oCurrentMusic != null)
		{
			m_oCurrentMusic.Play();
		}
	}

	public void FadeOutLevelMusic(float fTime)
	{
		m_fFadeTime = fTime;
		m_fFadeLeft = fTime;
	}

	public void DumpMusicForTacticalPause()
	{
		// A fade running in Update overwrites this volume on its next frame.
		m_oIntroMusic.volume = m_kfDumpedVolume;
		m_oLevelMusic.volume = m_kfDumpedVolume;
	}

	public void ResumeMusicForTacticalUnPause()
	{
		m_oIntroMusic.volume = 1.0f;
		m_oLevelMusic.volume = 1.0f;
	}
	#endregion

	/// <summary>
	/// GameManager has already left the match (WaitingLevelStart); the board is cleared and the
	/// start menu shows the same level again.
	/// </summary>
	public void RestartLevel()
	{
		// Music stops and the board is cleared before OnLevelSelected, so listeners set up the new
		// match on an empty board.
		StopLevelMusic();
		SpawnManager.Instance.ResetWaves();
		EnemyManager.Instance.RemoveAllEnemies();
		TowerManager.Instance.ResetTowers();
		SelectLevel();
	}

	public void GoToNextLevel()
	{
		// The new index is saved at once, so the next Start opens this level. GameManager is told
		// before RestartLevel raises OnLevelSelected, the same order as in SelectLevelNextFrame.
		m_iCurrentLevel++;
		PlayerPrefs.SetInt(m_ksSelectedLevel, m_iCurrentLevel);
		PlayerPrefs.Save();
		GameManager.Instance.LevelSelected();
		RestartLevel();
	}

	public void BackToMenu()
	{
		StopLevelMusic();
		m_oLevelLoader.LoadLevel(m_ksMenuLevel);
	}
}
