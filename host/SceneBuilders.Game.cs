// Host part of the scenes (not game code): the "GameLevel" scene, the match. One scene serves the
// 24 levels (LevelsManager loads the selected level's data into it): the cameras, the HUD and the
// start menu on "SGUI_Game", the managers, and the board far from the GUI (x = 100): the centre
// with its character, six spawn points with their paths, the enemy and effect prefabs.
using System.Linq;
using UnityEngine;
using LantaRa;

public static partial class SceneBuilders
{
	/// <summary>
	/// Every board position is offset from this one vector: the main camera at (100, -0.5, -10),
	/// BoardView at (100, 0, -10) and the Board object at (100, 0). Changing it moves all of them
	/// together.
	/// </summary>
	private static readonly Vector3 m_v3Board = new Vector3(100f, 0f, 0f);
	/// <summary>
	/// Distance of each spawn path's first point from the board's centre. The path then steps in
	/// through radii 3.2, 1.8 and 0.5, so enemies start beyond the outer edge of the third circle
	/// (3.25 + 0.55 = 3.8).
	/// </summary>
	private const float m_kfSpawnRadius = 4.5f;

	/// <summary>The spawn points: id = index, their warning effect (its direction) and angle on the board.</summary>
	private static readonly (SFXEnum m_eSFX, float m_fDegrees)[] m_aoSpawnPoints =
	{
		(SFXEnum.ENEMIES_ANTICIPATION_E, 0f),
		(SFXEnum.ENEMIES_ANTICIPATION_W, 180f),
		(SFXEnum.ENEMIES_ANTICIPATION_NNE, 68f),
		(SFXEnum.ENEMIES_ANTICIPATION_SSW, 248f),
		(SFXEnum.ENEMIES_ANTICIPATION_NW, 135f),
		(SFXEnum.ENEMIES_ANTICIPATION_SE, 315f),
	};

	/// <summary>
	/// The order of the steps matters. Components that a later step fetches by GetComponent, or
	/// objects found by name or path, are created first: PowerUpLaunchGUI before
	/// BuildPowerUpLauncher, TowerNewSelectionGUI and the Board before BuildTowers, and
	/// InGameTutorial before BuildTowers finds it by name.
	/// </summary>
	static void BuildGameLevel()
	{
		GameObject oGUICamera = GUICamera();
		GameObject oMainCamera = Obj("Main Camera", null);
		oMainCamera.transform.position = m_v3Board + new Vector3(0f, -0.5f, -10f);
		// The "MainCamera" tag is what makes this camera Camera.main. Program.Tap relies on it to
		// turn a world collider's position into a screen point.
		oMainCamera.tag = "MainCamera";
		oMainCamera.AddComponent<Camera>().orthographic = true;

		// Two separate handler tables. A button registered with oGame answers only messages
		// reaching SGUI_Game, and one registered with oCommon answers only those reaching
		// SGUI_Common.
		ButtonHandlers oGame = GUIRoot("SGUI_Game", oGUICamera);
		ButtonHandlers oCommon = GUIRoot("SGUI_Common", oGUICamera);
		GameObject oSGUIGame = oGame.gameObject;

		GameManager oManager = Obj("GameManager", null).AddComponent<GameManager>();
		EndLevelReward oReward = oManager.gameObject.AddComponent<EndLevelReward>();
		MenuManager oMenu = Obj("MenuManager", null).AddComponent<MenuManager>();
		LevelLoader oLevelLoader = Obj("LevelLoader", null).AddComponent<LevelLoader>();
		SoundManager oSound = Obj("SoundManager", null).AddComponent<SoundManager>();
		Set(oSound, "m_sndGenericAudioPlayer", oSound.gameObject.AddComponent<AudioSource>());

		MainStore oStore = BuildStore(oCommon, oSGUIGame);
		BuildWiki(oCommon);
		BuildAdvice(oCommon, oStore);
		// Both are read from SGUI_Common's object after BuildWiki and BuildAdvice have run. If
		// either component is absent, GetComponent yields null, and that null is what gets wired
		// into the managers and InGameGUI below.
		AdviceManager oAdvice = oCommon.GetComponent<AdviceManager>();
		Wiki oWiki = oCommon.GetComponent<Wiki>();
		InGameTutorial oTutorial = Obj("InGameTutorial", null).AddComponent<InGameTutorial>();

		Zoom oZoom = oMainCamera.AddComponent<Zoom>();
		// StartView takes the camera's starting place, 0.5 below the board's centre. BoardView
		// sits level with the centre, and Zoom is given both.
		GameObject oStartView = Obj("StartView", null);
		oStartView.transform.position = oMainCamera.transform.position;
		GameObject oBoardView = Obj("BoardView", null);
		oBoardView.transform.position = m_v3Board + new Vector3(0f, 0f, -10f);
		Set(oZoom, "m_oStartView", oStartView.transform);
		Set(oZoom, "m_oBoardView", oBoardView.transform);
		// The match begins close on the centre; the zoom moves out to the whole board.
		oZoom.GetComponent<Camera>().orthographicSize = 2f;

		// A single loading object sits under SGUI_Common. MenuManager and LevelsManager are both
		// given this same object.
		GameObject oLoading = Obj("LoadingGUI", oCommon.transform);
		Label("Loading_Label", oLoading.transform, 0f, 0f, "Loading");

		InGameGUI oInGameGUI = BuildInGameGUI(oGame, oManager, oTutorial, oAdvice);
		// Set here rather than inside BuildInGameGUI, which is not passed the wiki.
		Set(oInGameGUI, "m_oWiki", oWiki);
		// The match recording follows the match's events.
		Obj("Everyplay", null).AddComponent<EveryPlayManager>();
		StartMenu oStartMenu = BuildStartMenu(oGame);
		FinalMenu oFinalMenu = BuildFinalMenu(oGame);
		oSGUIGame.AddComponent<PowerUpLaunchGUI>();
		BuildPowerUpLauncher(oGame);
		oSGUIGame.AddComponent<TowerNewSelectionGUI>();
		StartTowerMenu oStartTowerMenu = oStartMenu.gameObject.AddComponent<StartTowerMenu>();
		// One texture per eTowerType value, in Enum.GetValues order and named
		// "Tower_<type>_Available"; ZAPPER, for example, gives "Tower_ZAPPER_Available".
		Set(oStartTowerMenu, "m_atexTowerAvailable", System.Array.ConvertAll((TowerXMLManager.eTowerType[])System.Enum.GetValues(typeof(TowerXMLManager.eTowerType)), t => (Texture)new Texture2D { name = "Tower_" + t + "_Available" }));

		Set(oManager, "m_oLevelLoader", oLevelLoader);
		Set(oManager, "m_oInGameTutorial", oTutorial);
		Set(oManager, "m_oAdvice", oAdvice);
		Set(oManager, "m_oStartTowerMenu", oStartTowerMenu);
		Set(oManager, "m_oFinalMenu", oFinalMenu);
		Set(oFinalMenu, "m_oInGameGUI", oInGameGUI);
		Set(oManager, "m_oZoom", oZoom);
		// The three common hits are 0.5 s clips and the next two 0.8 s clips. The last hit is
		// passed only as a resource path string, not as a clip.
		Set(oManager, "m_asndPlayerCommonHit", new[] { Clip("Player_Hit_1", 0.5f), Clip("Player_Hit_2", 0.5f), Clip("Player_Hit_3", 0.5f) });
		Set(oManager, "m_sndPlayerThirdLastHit", Clip("Player_ThirdLastHit", 0.8f));
		Set(oManager, "m_sndPlayerSecondLastHit", Clip("Player_SecondLastHit", 0.8f));
		Set(oManager, "m_sPlayerLastHit", "Sounds/Player_LastHit");

		Set(oMenu, "m_oStartMenu", oStartMenu);
		Set(oMenu, "m_oInGameGUI", oInGameGUI);
		Set(oMenu, "m_oFinalMenu", oFinalMenu);
		Set(oMenu, "m_oZoom", oZoom);
		// GameObject.Find sees only active objects by this name. If none exists by now,
		// GetComponent is called on null and the build throws.
		Set(oMenu, "m_oStore", GameObject.Find("StoreManager").GetComponent<StoreManager>());
		Set(oMenu, "m_oLoadingGUI", oLoading);
		Set(oMenu, "m_oLevelLoader", oLevelLoader);
		Set(oMenu, "m_oWikiMenu", oWiki);

		LevelsManager oLevels = Obj("LevelsManager", null).AddComponent<LevelsManager>();
		// The intro (8 s) plays once and the level theme (60 s) loops. Music turns off
		// playOnAwake, so neither starts until something plays it.
		Set(oLevels, "m_oIntroMusic", Music(oLevels.transform, "Music_Intro", "Level_Intro", 8f, false));
		Set(oLevels, "m_oLevelMusic", Music(oLevels.transform, "Music_Loop", "Level_Theme", 60f, true));
		Set(oLevels, "m_oLoadingGUI", oLoading);
		Set(oLevels, "m_oLevelLoader", oLevelLoader);

		SpawnManager oSpawns = Obj("SpawnManager", null).AddComponent<SpawnManager>();
		oSpawns.fTimeWarningAnimation = 3f;
		Set(oSpawns, "m_oInGameGUI", oInGameGUI);
		// Transform.Find also reaches inactive children, so this finds the final-wave canvas even
		// though BuildInGameGUI has already switched it off. It is the same object InGameGUI holds
		// as m_oFinalWave.
		Set(oSpawns, "m_oFinalWaveFX", oInGameGUI.transform.Find("Ingame_GUI/Ingame_FinalWaveCanvas").gameObject);
		Set(oSpawns, "m_oWaveAudioSource", oSpawns.gameObject.AddComponent<AudioSource>());
		Set(oSpawns, "m_sndWave", Clip("Wave_Horn", 1f));
		Set(oSpawns, "m_sndWaveWithLeader", Clip("Wave_Horn_Leader", 1.5f));

		EnemyManager oEnemies = Obj("EnemyManager", null).AddComponent<EnemyManager>();
		Set(oEnemies, "m_oInGameGUI", oInGameGUI);
		// One enemy prefab per m_aoEnemyStats entry, in the table's order.
		Set(oEnemies, "m_aoEnemyPrefabs", System.Array.ConvertAll(m_aoEnemyStats, EnemyPrefab));

		SFXManager oSFX = Obj("SFXManager", null).AddComponent<SFXManager>();
		// The six spawn warnings come in m_aoSpawnPoints order, followed by BLOOD, COMBO_SKULLS
		// and DESTROYERBOSS_TOWERDESTROYED. That gives nine effects, each pooled four times.
		SFXEnum[] aeSFX = System.Array.ConvertAll(m_aoSpawnPoints, p => p.m_eSFX).Concat(new[] { SFXEnum.BLOOD, SFXEnum.COMBO_SKULLS, SFXEnum.DESTROYERBOSS_TOWERDESTROYED }).ToArray();
		Set(oSFX, "m_aoSFX", System.Array.ConvertAll(aeSFX, e => new SFXManager.SFXInfo { m_eSFX = e, m_oPrefab = SFXPrefab(e), m_iPoolSize = 4 }));

		// The pause background and the tactical-pause effect.
		GameObject oBackground = Obj("Background", null);
		// Added before BuildTacticalPauseEffect, which fetches this component with GetComponent to
		// wire it.
		oBackground.AddComponent<TacticalPauseEffect>();
		BuildTacticalPauseEffect(oBackground);

		BuildBoard();
		// Runs after BuildBoard, because BuildTowers finds "Board" by name.
		BuildTowers(oGame, oInGameGUI, oEnemies);
	}

	static InGameGUI BuildInGameGUI(ButtonHandlers oGame, GameManager oManager, InGameTutorial oTutorial, AdviceManager oAdvice)
	{
		InGameGUI oInGameGUI = oGame.gameObject.AddComponent<InGameGUI>();
		GameObject oHUD = Obj("Ingame_GUI", oGame.transform);
		Set(oInGameGUI, "m_oInGameGUI", oHUD);
		Set(oInGameGUI, "m_oWaveLabel", Label("Wave_Label", oHUD.transform, -7f, 4.3f, ""));
		sGUIImage oHeart = Image("Lives_Heart", oHUD.transform, -5f, 4.3f, "Heart");
		Set(oInGameGUI, "m_oLivesHeartImage", oHeart);
		Set(oInGameGUI, "m_oPlayerLifeLabel", Label("Lives_Label", oHeart.transform, 0.6f, 0f, ""));
		// Fetched from SGUI_Game's object rather than created here; only its money label and
		// bounce numbers are set.
		InMatchStore oInMatchStore = oGame.GetComponent<InMatchStore>();
		Set(oInMatchStore, "m_oTotalMoneyLabel", Label("Money_Label", oHUD.transform, 2.5f, 4.3f, ""));
		Set(oInMatchStore, "m_fBounceScale", 1.2f);
		Set(oInMatchStore, "m_fBounceTime", 0.1f);

		GameObject oTactical = Button(oGame, "Btn_TacticalPause", oHUD.transform, 7.5f, -4f, oInGameGUI.GoToTacticalPause);
		GameObject oPause = Button(oGame, "Btn_Pause", oHUD.transform, 7.5f, 4.2f, oManager.Pause);
		// The handler reads SpawnManager.Instance when the button is pressed. At build time the
		// SpawnManager does not exist yet, because BuildGameLevel creates it after this method
		// returns.
		GameObject oSkip = Button(oGame, "Btn_Skip", oHUD.transform, -7.5f, -4f, () => SpawnManager.Instance.SkipToNextWave());
		GameObject oNewEnemy = Button(oGame, "Btn_NewEnemy", oHUD.transform, -7.5f, 0f, oInGameGUI.ShowNewEnemyAdvice);
		Clips(oNewEnemy, m_kfButtonClip, "GUI_IG_NewEnemies_In", "GUI_IG_NewEnemies_Out", "GUI_IG_NewEnemies_Idle");
		// An empty anchor at the bottom centre; BuildPowerUpLauncher later fills it with the
		// launcher button and panel.
		GameObject oLauncher = Obj("Btn_PowerUp_Launcher", oHUD.transform, 0f, -4.2f);
		// The labels come in with the buttons too: after a restart from the pause menu (which turned them off) only Show brings them back.
		Set(oInGameGUI, "m_aoInGameButtons", new[] { oTactical, oPause, oHeart.gameObject, oHUD.transform.Find("Wave_Label").gameObject, oHUD.transform.Find("Money_Label").gameObject });
		// The tactical pause button is stored as m_oPauseButton and the ordinary pause button as
		// m_oRealPauseButton.
		Set(oInGameGUI, "m_oPauseButton", oTactical);
		Set(oInGameGUI, "m_oRealPauseButton", oPause);
		Set(oInGameGUI, "m_oRealPauseButtonImage", Image("Pause_Image", oPause.transform, 0f, 0f, "Pause"));
		// Two textures, "Pause_Tactical" then "Pause", for the tactical pause button's image.
		Set(oInGameGUI, "m_atexTacticalPauseButtonImage", new Texture[] { new Texture2D { name = "Pause_Tactical" }, new Texture2D { name = "Pause" } });
		Set(oInGameGUI, "m_oSkipNextWave", oSkip);
		Set(oInGameGUI, "m_oNewEnemyButton", oNewEnemy);
		Set(oInGameGUI, "m_oNewEnemyButtonImage", oNewEnemy.AddComponent<TPSprite>());
		Set(oInGameGUI, "m_fNewEnemyButtonTime", 5f);
		Set(oInGameGUI, "m_oPowerUpLauncherButton", oLauncher);
		Set(oInGameGUI, "m_oComboCanvas", Obj("Ingame_ComboCanvas", oHUD.transform));
		GameObject oFinalWave = Obj("Ingame_FinalWaveCanvas", oHUD.transform);
		Label("Final_Wave_Label", oFinalWave.transform, 0f, 3.5f, "Final wave");
		oFinalWave.SetActive(false);
		Set(oInGameGUI, "m_oFinalWave", oFinalWave);
		// An inactive, empty placeholder; BuildTowers finds it by path and fills it with the tower
		// pop-up.
		Obj("Ingame_TowerSelection", oHUD.transform).SetActive(false);
		Set(oInGameGUI, "m_oTutorial", oTutorial);
		Set(oInGameGUI, "m_oAdviceManager", oAdvice);
		Set(oInGameGUI, "m_fDangerBouncingHeartScale", 1.2f);
		Set(oInGameGUI, "m_fDangerBouncingHeartTime", 0.3f);

		// The pause menu, over its background.
		GameObject oPauseMenu = Obj("Ingame_Pause", oGame.transform);
		Set(oInGameGUI, "m_oPauseInterface", oPauseMenu);
		BackgroundInGame oBackground = Obj("BackgroundInGame", oPauseMenu.transform).AddComponent<BackgroundInGame>();
		GameObject oBackgroundImage = Obj("BackgroundInGame_Image", oBackground.transform);
		oBackgroundImage.AddComponent<MeshRenderer>();
		Set(oBackground, "m_oBackgroundInGame", oBackground.gameObject);
		Set(oBackground, "m_oBackgroundInGameImage", oBackgroundImage);
		Set(oInGameGUI, "m_oBackgroundInGame", oBackground);
		// The audio button is made ahead of the array so it can also get its Audio_Image child; it
		// then goes last in m_aoPauseButtons.
		GameObject oAudio = Button(oGame, "Btn_Pause_Audio", oPauseMenu.transform, -7.5f, 2.5f, oInGameGUI.AudioOnOff);
		Set(oInGameGUI, "m_oAudioImage", Image("Audio_Image", oAudio.transform, 0f, 0f, "Audio_On"));
		Set(oInGameGUI, "m_texAudioOn", new Texture2D { name = "Audio_On" });
		Set(oInGameGUI, "m_texAudioOff", new Texture2D { name = "Audio_Off" });
		Set(oInGameGUI, "m_aoPauseButtons", new[]
		{
			Button(oGame, "Btn_Continue", oPauseMenu.transform, 0f, 1.5f, oInGameGUI.Continue),
			Button(oGame, "Btn_Restart", oPauseMenu.transform, 0f, 0f, oInGameGUI.Restart),
			Button(oGame, "Btn_Pause_Wiki", oPauseMenu.transform, 0f, -1.5f, oInGameGUI.GoToWiki),
			Button(oGame, "Btn_Pause_Menu", oPauseMenu.transform, 0f, -3f, () => MenuManager.Instance.BackToLevelMenuFromGameLevel()),
			oAudio,
		});
		// The pause menu's buttons and background come in when the match pauses.
		foreach (Transform oChild in oPauseMenu.transform)
			oChild.gameObject.SetActive(false);
		// The pause menu object itself stays active; only its children were switched off.
		return oInGameGUI;
	}

	static StartMenu BuildStartMenu(ButtonHandlers oGame)
	{
		StartMenu oStartMenu = Obj("StartMenu", oGame.transform).AddComponent<StartMenu>();
		GameObject oGUI = Obj("StartMenu_GUI", oStartMenu.transform);
		Set(oStartMenu, "m_oStartMenuGUI", oGUI);
		Set(oStartMenu, "m_oLevelLabel", Label("Level_Label", oGUI.transform, 0f, 3f, ""));
		Set(oStartMenu, "m_aoButtons", new[]
		{
			Button(oGame, "Btn_Start_Play", oGUI.transform, 0f, -1f, oStartMenu.PlayButtonPressed),
			Button(oGame, "Btn_Start_Wiki", oGUI.transform, 7f, -4f, oStartMenu.WikiButtonPressed),
		});
		// An empty object at (-7, -4) handed to StartMenu as m_oJump.
		Set(oStartMenu, "m_oJump", Obj("Jump", oGUI.transform, -7f, -4f));
		// The start menu's GUI starts hidden, so its buttons cannot be tapped until something
		// activates it.
		oGUI.SetActive(false);
		return oStartMenu;
	}

	static FinalMenu BuildFinalMenu(ButtonHandlers oGame)
	{
		// FinalMenu lives on SGUI_Game's own object, while its GUI is a hidden child.
		FinalMenu oFinalMenu = oGame.gameObject.AddComponent<FinalMenu>();
		GameObject oGUI = Obj("FinalMenu_GUI", oGame.transform);
		Set(oFinalMenu, "m_oFinalMenuGUI", oGUI);
		Set(oFinalMenu, "m_oResultLabel", Label("Result_Label", oGUI.transform, 0f, 3f, ""));
		Transform oWin = Obj("Win_Results", oGUI.transform).transform;
		Set(oFinalMenu, "m_oWinResults", oWin.gameObject);
		// The three stars sit at x -1, 0 and 1, with the middle one raised to 2, all starting with
		// the "Star_Off" texture.
		Set(oFinalMenu, "m_aoStars", new[] { Image("Star_0", oWin, -1f, 1.8f, "Star_Off"), Image("Star_1", oWin, 0f, 2f, "Star_Off"), Image("Star_2", oWin, 1f, 1.8f, "Star_Off") });
		Set(oFinalMenu, "m_oStarOn", new Texture2D { name = "Star_On" });
		Set(oFinalMenu, "m_oStarOff", new Texture2D { name = "Star_Off" });
		Set(oFinalMenu, "m_oScoreLabel", Label("Score_Label", oWin, 0f, 0.8f, ""));
		Set(oFinalMenu, "m_oFuelRewardLabel", Label("Fuel_Reward_Label", oWin, 0f, 0f, ""));
		// The restart and menu buttons are kept in no field. They are reached only through the
		// handler table, by name.
		Button(oGame, "Btn_Final_Restart", oGUI.transform, -3f, -2.5f, oFinalMenu.RestartButtonPressed);
		Set(oFinalMenu, "m_oNextLevelButton", Button(oGame, "Btn_Final_Next", oGUI.transform, 3f, -2.5f, oFinalMenu.NextLevelButtonPressed));
		Button(oGame, "Btn_Final_Menu", oGUI.transform, 0f, -2.5f, oFinalMenu.MenuButtonPressed);
		oGUI.SetActive(false);
		return oFinalMenu;
	}

	/// <summary>The centre with its character and the spawn points with their paths, which bend on their way in.</summary>
	static void BuildBoard()
	{
		// The Board object sits at the board's centre; the centre character and the spawn points
		// hang under it.
		GameObject oBoard = Obj("Board", null, m_v3Board.x, m_v3Board.y);
		PlayerBase oPlayer = Obj("PlayerBase", oBoard.transform).AddComponent<PlayerBase>();
		Clips(oPlayer.gameObject, 1f, "Disgusted_0", "Disgusted_1", "Disgusted_2");
		Set(oPlayer, "m_oUbaldoAudioSource", oPlayer.gameObject.AddComponent<AudioSource>());

		for (int iSpawn = 0; iSpawn < m_aoSpawnPoints.Length; iSpawn++)
		{
			float fDegrees = m_aoSpawnPoints[iSpawn].m_fDegrees;
			SpawnPoint oSpawn = Obj("SpawnPoint_" + iSpawn, oBoard.transform).AddComponent<SpawnPoint>();
			// The array needs one slot per entry of afRadius. Adding a radius without enlarging it
			// throws IndexOutOfRangeException in the loop below.
			oSpawn.m_aoPath = new GameObject[4];
			float[] afRadius = { m_kfSpawnRadius, 3.2f, 1.8f, 0.5f };
			// Each point is turned off the spawn point's angle by this many degrees, so the path
			// zigzags before reaching the centre.
			float[] afBend = { 0f, 20f, -20f, 0f };
			for (int i = 0; i < afRadius.Length; i++)
			{
				float fRad = (fDegrees + afBend[i]) * Mathf.Deg2Rad;
				// Example for spawn 0 at 0°: the points are (4.5, 0), (3.01, 1.09) at 20°, (1.69,
				// -0.62) at -20° and (0.5, 0), all relative to the spawn point object.
				oSpawn.m_aoPath[i] = Obj("Point_" + i, oSpawn.transform, afRadius[i] * Mathf.Cos(fRad), afRadius[i] * Mathf.Sin(fRad));
			}
			// The id is simply the index into m_aoSpawnPoints, which is also the order of the
			// warning effects in the SFX list.
			Set(oSpawn, "m_iID", iSpawn);
			Set(oSpawn, "m_eSFX", m_aoSpawnPoints[iSpawn].m_eSFX);
			// The warning arrow hangs on the outermost path point and starts inactive.
			GameObject oArrow = Obj("FX_Enemies_Anticipation_Arrow", oSpawn.m_aoPath[0].transform);
			oArrow.AddComponent<MeshRenderer>();
			Set(oArrow.AddComponent<AnticipationArrowPulse>(), "m_fPulseTime", 0.3f);
			oArrow.SetActive(false);
			Set(oSpawn, "m_oAnticipationArrow", oArrow);
		}
	}

	/// <summary>An enemy prefab with its inspector numbers; the heavy walker is the heavy boss.</summary>
	static BaseEnemy EnemyPrefab(EnemyStats oStats)
	{
		return EngineHost.CreatePrefab(() =>
		{
			GameObject oEnemy = new GameObject("Enemy_" + oStats.m_eType);
			// Only HEAVYWALKER gets HeavyFootBoss; it is also the table's only entry whose lives
			// damage is -1.
			BaseEnemy oBaseEnemy = oStats.m_eType == EnemyManager.eEnemyType.HEAVYWALKER ? oEnemy.AddComponent<HeavyFootBoss>() : oEnemy.AddComponent<BaseEnemy>();
			oBaseEnemy.m_eEnemyType = oStats.m_eType;
			Set(oBaseEnemy, "m_iEnergy", oStats.m_iEnergy);
			Set(oBaseEnemy, "m_iLivesDamage", oStats.m_iDamage);
			Set(oBaseEnemy, "m_iMoney", oStats.m_iMoney);
			// Speed goes on EnemyMovement, not on BaseEnemy.
			Set(oEnemy.AddComponent<EnemyMovement>(), "m_fSpeed", oStats.m_fSpeed);
			Animation oAnimation = Clips(oEnemy, 1f, "Walk");
			// The walk repeats for as long as the enemy lives.
			oAnimation["Walk"].wrapMode = WrapMode.Loop;
			AnimationClip oWalk = oAnimation.GetClip("Walk");
			// The heavy boss's feet land twice a walk cycle; its Step shakes the phone.
			if (oBaseEnemy is HeavyFootBoss)
			{
				// On the 1-second Walk clip, 0.25 and 0.75 fall a half cycle apart.
				oWalk.AddEvent(new AnimationEvent { time = 0.25f, functionName = "Step" });
				oWalk.AddEvent(new AnimationEvent { time = 0.75f, functionName = "Step" });
			}
			return oEnemy;
		}).GetComponent<BaseEnemy>();
	}

	/// <summary>An effect: a clip and a sound of its name; a spawn warning has its three clips of that direction and the arrow particles the warning recolours.</summary>
	static GameObject SFXPrefab(SFXEnum eSFX)
	{
		return EngineHost.CreatePrefab(() =>
		{
			GameObject oSFX = new GameObject("SFX_" + eSFX);
			// Only spawn warnings change here. ENEMIES_ANTICIPATION_NNE becomes "NNE", with clips
			// EnemiesSFXAnim_NNE_1 to _3 and sound SFX_NNE, while BLOOD stays "BLOOD" and gets a
			// single clip of that name and sound SFX_BLOOD.
			string sName = eSFX.ToString().Replace("ENEMIES_ANTICIPATION_", "");
			string[] asClips = sName == eSFX.ToString() ? new[] { sName } : new[] { "EnemiesSFXAnim_" + sName + "_1", "EnemiesSFXAnim_" + sName + "_2", "EnemiesSFXAnim_" + sName + "_3" };
			Animation oAnimation = Clips(oSFX, 0.5f, asClips);
			// The first listed clip becomes the default clip.
			oAnimation.clip = oAnimation.GetClip(asClips[0]);
			oSFX.AddComponent<AudioSource>().clip = Clip("SFX_" + sName, 0.5f);
			// The false argument keeps the particle object's local transform, placing it at the
			// effect's own origin.
			new GameObject("FX_Enemies_Anticipation_Arrow").AddComponent<ParticleSystem>().transform.SetParent(oSFX.transform, false);
			return oSFX;
		});
	}

	static AudioSource Music(Transform oParent, string sName, string sClip, float fLength, bool bLoop)
	{
		AudioSource oSource = Obj(sName, oParent).AddComponent<AudioSource>();
		oSource.clip = Clip(sClip, fLength);
		oSource.loop = bLoop;
		oSource.playOnAwake = false;
		return oSource;
	}

	/// <summary>
	/// Only a name and a length are given; the callers pick the lengths, such as 0.5 s per player
	/// hit and 60 s for the level theme.
	/// </summary>
	static AudioClip Clip(string sName, float fLength) => new AudioClip { name = sName, length = fLength };
}
