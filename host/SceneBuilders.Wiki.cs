// Host part of the scenes (not game code): the wiki's entries on its wheel and the wiki cards of the
// advice pop-up, as the scene's inspector held them. The entries are the game's towers, enemies
// (SceneBuilders.Enemies.cs) and power-ups; the towers' numbers come from TowerXMLManager.
using System;
using UnityEngine;

public static partial class SceneBuilders
{
	private const float m_kfWikiDegreesPerEntry = 10f;
	/// <summary>The fuel each power-up costs in the store, as the wiki card shows it.</summary>
	private static readonly int[] m_aiPowerUpFuelCost = { 5, 5, 8, 8, 12, 10 };
	/// <summary>The fuel each tower costs in the tower store (one per eTowerType; only LASER and STOP are sold).</summary>
	private static readonly int[] m_aiTowerFuelPrice = { 0, 60, 0, 40 };

	/// <summary>One entry every 10 degrees of the wheel: towers, enemies, then power-ups.</summary>
	static void BuildWikiEntries(ButtonHandlers oButtons, Wiki oWiki, WikiMenuSliceManager oSlices)
	{
		int iEntry = 0;
		TowerXMLManager.eTowerType[] aeTowers = (TowerXMLManager.eTowerType[])Enum.GetValues(typeof(TowerXMLManager.eTowerType));
		Wiki.TowerWiki[] aoTowers = new Wiki.TowerWiki[aeTowers.Length];
		foreach (TowerXMLManager.eTowerType eTower in aeTowers)
		{
			int i = (int)eTower;
			// Tower frames: the entry, its locked frame, then the three upgrades (AdviceManager.SetTowerInfo).
			WikiData oData = WikiEntry(oButtons, "Wiki_Tower_" + eTower, oSlices, iEntry++, oWiki.SelectedTower, i, i * 5);
			aoTowers[i] = new Wiki.TowerWiki { m_eTowerType = eTower, m_sTowerName = "TOW_NAME_" + eTower, m_sTowerDescription = "TOW_DESC_" + eTower, m_iObloTexture = i,
				m_oButtonSprite = oData.GetComponent<TPSprite>(), m_oButtonWikiData = oData, m_afUpgradeImageScale = new[] { 1f, 1f, 1f, 1f } };
		}

		Wiki.EnemyWiki[] aoEnemies = new Wiki.EnemyWiki[m_aoEnemyStats.Length];
		for (int i = 0; i < aoEnemies.Length; i++)
		{
			EnemyStats oStats = m_aoEnemyStats[i];
			int iID = (int)oStats.m_eType;
			WikiData oData = WikiEntry(oButtons, "Wiki_Enemy_" + oStats.m_eType, oSlices, iEntry++, oWiki.SelectedEnemy, iID, iID * 2);
			// Suggested towers, as tower frames: the long-range ones against flyers, the others on the ground.
			int[] aiSuggested = oStats.m_bFlying ? new[] { (int)TowerXMLManager.eTowerType.ZAPPER, (int)TowerXMLManager.eTowerType.LASER }
				: new[] { (int)TowerXMLManager.eTowerType.RADIANT, (int)TowerXMLManager.eTowerType.STOP };
			aoEnemies[i] = new Wiki.EnemyWiki { m_iEnemyID = iID, m_sEnemyName = "ENE_NAME_" + oStats.m_eType, m_sEnemyDescription = "ENE_DESC_" + oStats.m_eType,
				m_sEnemyType = oStats.m_bFlying ? "ENE_TYPE_AIR" : "ENE_TYPE_GROUND", m_iEnemyEnergy = oStats.m_iEnergy, m_iEnemyDamage = oStats.m_iDamage,
				m_fEnemyBarrier = oStats.m_fBarrier, m_fEnemySpeed = oStats.m_fSpeed, m_iEnemyImage = iID, m_oButtonSprite = oData.GetComponent<TPSprite>(),
				m_oButtonWikiData = oData, m_aiSuggestedTowersImageID = aiSuggested };
		}

		Wiki.PowerUpWiki[] aoPowerUps = new Wiki.PowerUpWiki[m_aiPowerUpFuelCost.Length];
		for (int i = 0; i < aoPowerUps.Length; i++)
		{
			PowerUpManager.ePowerUpType eType = (PowerUpManager.ePowerUpType)i;
			WikiData oData = WikiEntry(oButtons, "Wiki_PowerUp_" + eType, oSlices, iEntry++, oWiki.SelectedPowerUp, i, i * 2);
			aoPowerUps[i] = new Wiki.PowerUpWiki { m_sPowerUpName = "PU_NAME_" + eType, m_sPowerUpDescription = "PU_DESC_" + eType, m_iPowerUpTexture = i,
				m_iPowerUpFuelCost = m_aiPowerUpFuelCost[i], m_ePUType = eType, m_oButtonSprite = oData.GetComponent<TPSprite>(), m_oButtonWikiData = oData };
		}

		Set(oWiki, "m_aoTowersWiki", aoTowers);
		Set(oWiki, "m_aoEnemiesWiki", aoEnemies);
		Set(oWiki, "m_aoPowerUpWiki", aoPowerUps);
		Set(oSlices, "m_fMaXAngle", (iEntry - 1) * m_kfWikiDegreesPerEntry);
	}

	/// <summary>An entry button on the wheel, on top at angle 10 * iEntry. It selects on the press; the card opens on the release (Wiki.Update).</summary>
	static WikiData WikiEntry(ButtonHandlers oButtons, string sName, WikiMenuSliceManager oSlices, int iEntry, Action<int> fnSelected, int iID, int iAvailableFrame)
	{
		float fRad = (90f - iEntry * m_kfWikiDegreesPerEntry) * Mathf.Deg2Rad;
		GameObject oEntry = Button(oButtons, sName, oSlices.transform, 7f * Mathf.Cos(fRad), 7f * Mathf.Sin(fRad), null);
		sGUIButton oButton = oEntry.GetComponent<sGUIButton>();
		oButton.m_bOnMouseUp = false;
		oButton.m_bOnMouseDown = true;
		oButtons.Add(sName + "_OnMouseDown", () => fnSelected(iID));
		oEntry.AddComponent<TPSprite>();
		WikiData oData = oEntry.AddComponent<WikiData>();
		Set(oData, "m_iElemendID", iID);
		Set(oData, "m_iAvailableTextureID", iAvailableFrame);
		Set(oData, "m_iLockedTextureID", iAvailableFrame + 1);
		return oData;
	}

	/// <summary>The enemy, tower and power-up cards: their labels and gauges beside the shared title, message and image.</summary>
	static AdviceManager.AdviceInfo[] BuildWikiCards(ButtonHandlers oButtons, AdviceManager oAdvice, Transform oBase, sGUILabel oTitle, sGUILabel oMessage)
	{
		sGUIImage oImage = Image("Advice_Wiki_Image", oBase, -5f, 2f, "Wiki_Images");
		oImage.gameObject.AddComponent<TPSprite>();

		Transform oEnemy = Obj("Advice_Enemy_Card", oBase).transform;
		CardLabels(oAdvice, oEnemy, 2.5f, "m_oTypeTitleLabel", "m_oEnergyTitleLabel", "m_oDamageTitleLabel", "m_oBarrierTitleLabel", "m_oSpeedTitleLabel", "m_oSuggestedTowersLabel");
		CardLabels(oAdvice, oEnemy, 5f, "m_oTypeLabel", "m_oEnergyLabel", "m_oDamageLabel");
		Set(oAdvice, "m_oInfiniteDamage", Image("InfiniteDamage", oEnemy, 5f, 0.2f, "Infinite_Damage"));
		Set(oAdvice, "m_oBarrier", Obj("Barrier", oEnemy, 5f, -0.4f));
		Set(oAdvice, "m_oSpeed", Obj("Speed", oEnemy, 5f, -1f));
		TPSprite[] aoSuggested = new TPSprite[3];
		for (int i = 0; i < aoSuggested.Length; i++)
			aoSuggested[i] = Obj("Suggested_Tower_" + i, oEnemy, 5f + 0.7f * i, -1.6f).AddComponent<TPSprite>();
		Set(oAdvice, "m_aoEnemySuggestTowers", aoSuggested);

		Transform oTower = Obj("Advice_Tower_Card", oBase).transform;
		CardLabels(oAdvice, oTower, 2.5f, "m_oTowerPriceTitleLabel", "m_oTowerFrequencyTitleLabel", "m_oTowerRangeTitleLabel", "m_oTowerDamageTitleLabel");
		Set(oAdvice, "m_oTowerPriceLabel", Label("TowerPriceLabel", oTower, 5f, 1.4f, ""));
		Set(oAdvice, "m_oTowerFrequency", Obj("TowerFrequency", oTower, 5f, 0.8f));
		Set(oAdvice, "m_oTowerRadius", Obj("TowerRadius", oTower, 5f, 0.2f));
		Set(oAdvice, "m_oTowerDamage", Label("TowerDamage", oTower, 5f, -0.4f, ""));
		// The base tower and its three upgrades; each button's parent plays the Tow_* clips.
		TPSprite[] aoUpgrades = new TPSprite[4];
		for (int i = 0; i < aoUpgrades.Length; i++)
		{
			int iUpgrade = i;
			GameObject oParent = Obj("Tower_Upgrade_" + i, oTower, 2.5f + 1.2f * i, -1.1f);
			Clips(oParent, m_kfButtonClip, "Tow_Down", "Tow_Up", "Tow_idle");
			aoUpgrades[i] = Button(oButtons, "Btn_Tower_Upgrade_" + i, oParent.transform, 0f, 0f, () => oAdvice.UpdateTowerInfo(iUpgrade)).AddComponent<TPSprite>();
		}
		Set(oAdvice, "m_oTowerUpgradeButtons", aoUpgrades);
		Set(oAdvice, "m_oSelectionSign", Obj("SelectionSign", oTower, 2.5f, -0.4f));

		Transform oPowerUp = Obj("Advice_PowerUp_Card", oBase).transform;
		CardLabels(oAdvice, oPowerUp, 2.5f, "m_oPUCostTitleLabel", "m_oPUNumLabel");
		sGUILabel oCost = Label("PUCostLabel", oPowerUp, 5f, 1.4f, "");
		// The card's buy button opens the power-up store's quantity picker.
		Button(oButtons, "Btn_PowerUp_Buy", oPowerUp, 5f, -1f, () => StoreManager.Instance.m_oPowerUpStore.PowerUpButtonPressed());

		return new[]
		{
			new AdviceManager.AdviceInfo { m_eAdviceType = AdviceManager.AdviceType.ENEMY_WIKI, m_aoAdviceObjects = new[] { oTitle.gameObject, oMessage.gameObject, oImage.gameObject, oEnemy.gameObject },
				m_oTitleLabel = oTitle, m_oSubTitleLabel = oTitle, m_oMessageLabel = oMessage, m_oCustomImage = oImage },
			new AdviceManager.AdviceInfo { m_eAdviceType = AdviceManager.AdviceType.TOWER_WIKI, m_aoAdviceObjects = new[] { oTitle.gameObject, oMessage.gameObject, oImage.gameObject, oTower.gameObject },
				m_oTitleLabel = oTitle, m_oSubTitleLabel = oTitle, m_oMessageLabel = oMessage, m_oCustomImage = oImage },
			new AdviceManager.AdviceInfo { m_eAdviceType = AdviceManager.AdviceType.POWERUP, m_aoAdviceObjects = new[] { oTitle.gameObject, oMessage.gameObject, oImage.gameObject, oPowerUp.gameObject },
				m_oTitleLabel = oTitle, m_oSubTitleLabel = oCost, m_oMessageLabel = oMessage, m_oCustomImage = oImage },
		};
	}

	/// <summary>The card's labels of these AdviceManager fields, one a row, each named after its field.</summary>
	static void CardLabels(AdviceManager oAdvice, Transform oCard, float fX, params string[] asFields)
	{
		for (int i = 0; i < asFields.Length; i++)
			Set(oAdvice, asFields[i], Label(asFields[i].Substring(3), oCard, fX, 1.4f - 0.6f * i, ""));
	}
}
