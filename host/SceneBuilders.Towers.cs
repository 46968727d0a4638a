// Host part of the scenes (not game code): the towers in "GameLevel": the three circles round the
// board's centre with their slots, the board's touches (CirclesManager), the tower pop-up on
// "SGUI_Game", TowerManager with a prefab of each tower type and the projectile prefabs (resources
// "Towers/<name>"), the money labels over killed enemies and the combo label.
using System;
using UnityEngine;

public static partial class SceneBuilders
{
	/// <summary>The circles from the centre out: the distance of their slots from the centre, how many, the angle of the first.</summary>
	private static readonly (float m_fRadius, int m_iSlots, float m_fFirstDegrees)[] m_aoCircles = { (1.1f, 4, 45f), (2.15f, 6, 0f), (3.25f, 8, 22.5f) };
	private const float m_kfCircleHalfWidth = 0.55f;

	/// <summary>The tower prefabs: the class that shoots, the projectile prefab (as Towers.xml names it) and the shot effect of the towers without projectiles.</summary>
	private static readonly (TowerXMLManager.eTowerType m_eType, Type m_tTower, string m_sProjectile, string m_sShotEffect)[] m_aoTowerPrefabs =
	{
		(TowerXMLManager.eTowerType.ZAPPER, typeof(BeamTower), "Zapper_Projectile", "Zap"),
		(TowerXMLManager.eTowerType.LASER, typeof(BeamTower), "Laser_Projectile", "Laser_Beam"),
		(TowerXMLManager.eTowerType.RADIANT, typeof(RadiantTower), "Radiant_Projectile", "Radiant_Wave"),
		(TowerXMLManager.eTowerType.STOP, typeof(BaseTower), "Stop_Projectile", null),
	};

	static void BuildTowers(ButtonHandlers oGame, InGameGUI oInGameGUI, EnemyManager oEnemies)
	{
		TowerNewSelectionGUI oSelection = oGame.GetComponent<TowerNewSelectionGUI>();
		BuildTowerSelection(oGame, oSelection, oInGameGUI.transform.Find("Ingame_GUI/Ingame_TowerSelection").gameObject);

		// The slots and the board's touches find the pop-up as the only TowerNewSelectionGUI.
		Transform oBoard = GameObject.Find("Board").transform;
		Circle[] aoCircles = new Circle[m_aoCircles.Length];
		for (int i = 0; i < aoCircles.Length; i++)
		{
			aoCircles[i] = Obj("Circle_" + i, oBoard).AddComponent<Circle>();
			aoCircles[i].m_iCircleIndex = i;
			aoCircles[i].m_fOuterRadius = m_aoCircles[i].m_fRadius + m_kfCircleHalfWidth;
			Slot[] aoSlots = new Slot[m_aoCircles[i].m_iSlots];
			for (int j = 0; j < aoSlots.Length; j++)
			{
				float fRad = (m_aoCircles[i].m_fFirstDegrees + 360f * j / aoSlots.Length) * Mathf.Deg2Rad;
				aoSlots[j] = Obj("Slot_" + i + "_" + j, aoCircles[i].transform, m_aoCircles[i].m_fRadius * Mathf.Cos(fRad), m_aoCircles[i].m_fRadius * Mathf.Sin(fRad)).AddComponent<Slot>();
				aoSlots[j].gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.2f);
				Set(aoSlots[j], "m_oSlotImage", Shape("Slot_Image", aoSlots[j].transform));
			}
			Set(aoCircles[i].gameObject.AddComponent<SlotsManager>(), "m_aoSlots", aoSlots);
		}
		Set(Obj("CirclesManager", null).AddComponent<CirclesManager>(), "m_aoCircles", aoCircles);

		// The first level's tutorial points at the first slot of circle 1.
		InGameTutorial oTutorial = GameObject.Find("InGameTutorial").GetComponent<InGameTutorial>();
		Transform oTutorialSlot = aoCircles[1].transform.Find("Slot_1_0");
		GameObject oPointer = Obj("Tutorial_Pointer", oTutorialSlot, 0f, 0.6f);
		oPointer.SetActive(false);
		Set(oTutorial, "m_oAdvice", GameObject.Find("SGUI_Common").GetComponent<AdviceManager>());
		Set(oTutorial, "m_oTutorialSlot", oTutorialSlot.GetComponent<Slot>());
		Set(oTutorial, "m_oPointer", oPointer);
		Set(oTutorial, "m_aoCircles", aoCircles);

		TowerManager oTowers = Obj("TowerManager", null).AddComponent<TowerManager>();
		Set(oTowers, "m_oAudioSource", oTowers.gameObject.AddComponent<AudioSource>());
		Set(oTowers, "m_aoTowerPrefabs", Array.ConvertAll(m_aoTowerPrefabs, TowerPrefab));
		Set(oTowers, "m_aoCrackTexturesFront", new Texture[] { new Texture2D { name = "Crack_1" }, new Texture2D { name = "Crack_2" }, new Texture2D { name = "Crack_3" }, new Texture2D { name = "Crack_4" } });
		foreach (var oTower in m_aoTowerPrefabs)
		{
			string sProjectile = oTower.m_sProjectile;
			bool bSlows = oTower.m_eType == TowerXMLManager.eTowerType.STOP;
			EngineHost.RegisterPrefab("Towers/" + sProjectile, () =>
			{
				GameObject oProjectile = new GameObject(sProjectile);
				Projectile oShot = oProjectile.AddComponent<Projectile>();
				// The ice tower's shots slow their target down to half its speed for two seconds.
				if (bSlows)
				{
					Set(oShot, "m_fSlowFactor", 0.5f);
					Set(oShot, "m_fSlowTime", 2f);
				}
				return oProjectile;
			});
		}

		// The money over a killed enemy: a uGUI label the size of the screen's canvas.
		GameObject oCanvas = Obj("EnemyMoneyLabels", null);
		oCanvas.AddComponent<RectTransform>();
		oCanvas.AddComponent<Canvas>();
		GameObject oMoney = Obj("Enemy_Money_Label", oCanvas.transform);
		oMoney.AddComponent<RectTransform>();
		oMoney.AddComponent<UnityEngine.UI.Text>();
		oMoney.AddComponent<UpdatePosGUI>();
		Set(oCanvas.AddComponent<EnemyMoneyLabelManager>(), "m_oEnemyMoneyLabel", oMoney);

		GameObject oCombo = Obj("Combo", oInGameGUI.transform.Find("Ingame_GUI/Ingame_ComboCanvas"));
		ComboGUI oComboGUI = oCombo.AddComponent<ComboGUI>();
		sGUILabel oComboLabel = Label("Combo_Label", oCombo.transform, 0.3f, 0f, "");
		oComboLabel.gameObject.AddComponent<MeshRenderer>();
		Set(oComboGUI, "m_oComboLabel", oComboLabel);
		sGUIImage oComboImage = Image("Combo_Image", oCombo.transform, -0.3f, 0f, "Combo_Skulls");
		oComboImage.gameObject.AddComponent<MeshRenderer>();
		Set(oComboGUI, "m_oComboImage", oComboImage);
		oCombo.SetActive(false);
		Set(oEnemies, "m_oComboGUI", oCombo);
	}

	/// <summary>The pop-up: a button for each tower type with its name and cost, upgrade with its cost, sell with the money back, close.</summary>
	static void BuildTowerSelection(ButtonHandlers oGame, TowerNewSelectionGUI oSelection, GameObject oGUI)
	{
		int iTypes = m_aoTowerPrefabs.Length;
		GameObject[] aoButtons = new GameObject[iTypes];
		sGUILabel[] aoNames = new sGUILabel[iTypes];
		sGUILabel[] aoCosts = new sGUILabel[iTypes];
		for (int i = 0; i < iTypes; i++)
		{
			int iType = i;
			aoButtons[i] = Button(oGame, "Btn_Tower_" + (TowerXMLManager.eTowerType)i, oGUI.transform, (i - 1.5f) * 2f, -3f, () => oSelection.BuildTower(iType));
			aoNames[i] = Label("Name", aoButtons[i].transform, 0f, 0.6f, "");
			aoCosts[i] = Label("Cost", aoButtons[i].transform, 0f, -0.6f, "");
		}
		GameObject oUpgrade = Button(oGame, "Btn_Tower_Upgrade", oGUI.transform, -1.5f, -3f, oSelection.UpgradeTower);
		GameObject oSell = Button(oGame, "Btn_Tower_Sell", oGUI.transform, 1.5f, -3f, oSelection.SellTower);
		Button(oGame, "Btn_Tower_Close", oGUI.transform, 5f, -3f, oSelection.DiscardTowerSelection);
		Set(oSelection, "m_oSelectionGUI", oGUI);
		Set(oSelection, "m_aoTowerButtons", aoButtons);
		Set(oSelection, "m_aoTowerNameLabels", aoNames);
		Set(oSelection, "m_aoTowerCostLabels", aoCosts);
		Set(oSelection, "m_oUpgradeButton", oUpgrade);
		Set(oSelection, "m_oUpgradeCostLabel", Label("Cost", oUpgrade.transform, 0f, -0.6f, ""));
		Set(oSelection, "m_oSellButton", oSell);
		Set(oSelection, "m_oRefundLabel", Label("Refund", oSell.transform, 0f, -0.6f, ""));
	}

	/// <summary>A tower prefab: its mesh with the animations of its shots at each level and its destruction, the ground cracks, the inhibition dome, its sounds.</summary>
	static BaseTower TowerPrefab((TowerXMLManager.eTowerType m_eType, Type m_tTower, string m_sProjectile, string m_sShotEffect) oInfo)
	{
		return EngineHost.CreatePrefab(() =>
		{
			GameObject oTower = new GameObject("Tower_" + oInfo.m_eType);
			BaseTower oBase = (BaseTower)oTower.AddComponent(oInfo.m_tTower);
			oBase.eTowerType = oInfo.m_eType;
			oBase.m_sProjectilePrefab = oInfo.m_sProjectile;
			oTower.AddComponent<AudioSource>();
			GameObject oMesh = Obj("Tower_Mesh", oTower.transform);
			Clips(oMesh, 1f, "Destroyed");
			GameObject oAnim = Obj("Tower_Anim", oMesh.transform);
			oAnim.AddComponent<AnimationManager>();
			Clips(oAnim, 0.2f, "Shot0", "Shot1", "Shot2", "Shot3");
			Set(oBase, "m_sShotAnimName", "Shot");
			Set(oBase, "m_oTowerMesh", oMesh);
			Set(oBase, "m_oTowerBase", Obj("Tower_Base", oTower.transform));
			Set(oBase, "m_oCrackImage", Shape("Crack", oTower.transform));
			Set(oBase, "m_oCrackImageRear", Shape("Crack_Rear", oTower.transform));
			Set(oBase, "m_oInhibitDome", Shape("Inhibit_Dome", oTower.transform));
			Set(oBase, "ma_sndTowerShot", new[] { Clip(oInfo.m_eType + "_Shot", 0.3f) });
			Set(oBase, "m_sndTowerUpgrade", Clip("Tower_Upgrade", 1f));
			Set(oBase, "m_sndTowerUpgradeSignal", Clip("Tower_Upgrade_Signal", 0.5f));
			if (oInfo.m_sShotEffect != null)
			{
				GameObject oEffect = Shape(oInfo.m_sShotEffect, oTower.transform);
				oEffect.SetActive(false);
				Set(oBase, "m_oShotEffect", oEffect);
			}
			return oTower;
		}).GetComponent<BaseTower>();
	}

	/// <summary>A blank object that is drawn (a renderer with a blank material).</summary>
	static GameObject Shape(string sName, Transform oParent)
	{
		GameObject oShape = Obj(sName, oParent);
		oShape.AddComponent<MeshRenderer>();
		return oShape;
	}
}
