// Host part of the scenes (not game code): in the "GameLevel" scene, the HUD's power-up launcher
// and the tactical pause's effect on the board's background.
using UnityEngine;

public static partial class SceneBuilders
{
	/// <summary>The launcher the HUD shows from wave 0: its button and the panel with a button and a number per power-up type.</summary>
	static void BuildPowerUpLauncher(ButtonHandlers oGame)
	{
		PowerUpLaunchGUI oLaunchGUI = oGame.GetComponent<PowerUpLaunchGUI>();
		Transform oLauncher = oGame.transform.Find("Ingame_GUI/Btn_PowerUp_Launcher");
		Button(oGame, "Btn_PowerUps", oLauncher, 0f, 0f, oLaunchGUI.LauncherButtonPressed);
		GameObject oPanel = Obj("PowerUps_Panel", oLauncher, 0f, 1.5f);
		Clips(oPanel, m_kfButtonClip, "GUI_Button_In", "GUI_Button_Out");
		string[] asTypes = System.Enum.GetNames(typeof(PowerUpXMLManager.ePowerUpType));
		GameObject[] aoButtons = new GameObject[asTypes.Length];
		sGUILabel[] aoNumbers = new sGUILabel[asTypes.Length];
		for (int i = 0; i < asTypes.Length; i++)
		{
			int iType = i;
			aoButtons[i] = Button(oGame, "Btn_PowerUp_" + asTypes[i], oPanel.transform, (i - 2.5f) * 1.5f, 0f, () => oLaunchGUI.PowerUpButtonPressed(iType));
			aoNumbers[i] = Label("Number", aoButtons[i].transform, 0.5f, -0.5f, "");
		}
		oPanel.SetActive(false);
		Set(oLaunchGUI, "m_oPanel", oPanel);
		Set(oLaunchGUI, "m_aoPowerUpButtons", aoButtons);
		Set(oLaunchGUI, "m_aoPowerUpNumberLabels", aoNumbers);
	}

	/// <summary>The effect over the background, off until a tactical pause, and its fade time.</summary>
	static void BuildTacticalPauseEffect(GameObject oBackground)
	{
		GameObject oEffect = Obj("TacticalPause_Effect", oBackground.transform);
		oEffect.AddComponent<MeshRenderer>();
		oEffect.SetActive(false);
		TacticalPauseEffect oTacticalPause = oBackground.GetComponent<TacticalPauseEffect>();
		Set(oTacticalPause, "m_oEffect", oEffect);
		Set(oTacticalPause, "m_fEffectTime", 0.5f);
	}
}
