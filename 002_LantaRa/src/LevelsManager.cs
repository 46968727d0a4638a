using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class LevelsManager : Singleton<LevelsManager>
{
	public delegate void LevelEvent();
	public event LevelEvent OnLevelSelected;

	public int GetCurrentLevel()
	{
		return 0;
	}

	public int GetLevelLives()
	{
		return 0;
	}

	public int GetLevelInitialMoney()
	{
		return 0;
	}

	public int GetNumOfWavesInLevel()
	{
		return 0;
	}

	public int[] GetNextLevelAvailableTowers()
	{
		return new int[0];
	}

	public int[] GetNextPUAvailable()
	{
		return new int[0];
	}

	public Color GetColorBackground()
	{
		return Color.black;
	}

	public void ShowLoadingGUI(bool bShow)
	{
	}

	public void PlayIntroMusic()
	{
	}

	public void PlayLevelMusic()
	{
	}

	public void StopLevelMusic()
	{
	}

	public void FadeOutLevelMusic(float fTime)
	{
	}

	public void DumpMusicForTacticalPause()
	{
	}

	public void ResumeMusicForTacticalUnPause()
	{
	}

	public void RestartLevel()
	{
	}

	public void GoToNextLevel()
	{
	}

	public void BackToMenu()
	{
	}
}
