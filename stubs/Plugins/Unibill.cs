// Stand-in for the Unibill in-app purchase library (Unibiller, PurchasableItem, PurchaseEvent);
// the real library and any store are not available here. There is no billing service: a purchase
// always answers "failed, billing not available" unless a test's own call lets purchases through
// (Unibiller.TestSetPurchasesSucceed). Virtual currency balances are kept locally in PlayerPrefs,
// as Unibill does, so they survive restarts.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string description { get; private set; }
	public string localizedPriceString { get; private set; }
	public string localizedTitle { get; private set; }
	public string localizedDescription { get; private set; }

	public PurchasableItem(string sId, string sName, string sDescription, string sPrice)
	{
		Id = sId;
		name = sName;
		description = sDescription;
		localizedPriceString = sPrice;
		localizedTitle = sName;
		localizedDescription = sDescription;
	}
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }

	public PurchaseEvent(PurchasableItem oItem, string sReceipt)
	{
		PurchasedItem = oItem;
		Receipt = sReceipt;
	}
}

// Some events are declared for the game's handlers only: no service here ever raises them.
#pragma warning disable CS0067
public class Unibiller
{
	private const string k_sPrefsPrefix = "Unibill.";

	// The game's inventory: the three fuel packs of MainStore.eFuelPack, named with the localisation
	// keys the game shows for them and priced as MainStore reports them (US cents 299/799/1499).
	private static readonly PurchasableItem[] s_aoItems = new PurchasableItem[]
	{
		new PurchasableItem("fuel_pack_small", "COIN_PACK_NAME_0", "Small fuel pack", "$2.99"),
		new PurchasableItem("fuel_pack_mid", "COIN_PACK_NAME_1", "Medium fuel pack", "$7.99"),
		new PurchasableItem("fuel_pack_big", "COIN_PACK_NAME_2", "Big fuel pack", "$14.99"),
	};

	private static bool s_bInitialised;
	private static bool s_bPurchasesSucceed;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;

	/// <summary>Test hook: true lets purchases complete (paid); false (the default) makes them fail.</summary>
	public static void TestSetPurchasesSucceed(bool bSucceed)
	{
		s_bPurchasesSucceed = bSucceed;
	}

	/// <summary>Loads the inventory once per run and reports the biller ready; later calls do nothing.</summary>
	public static void Initialise()
	{
		if (s_bInitialised)
		{
			return;
		}
		s_bInitialised = true;
		Debug.Log("Unibill - initialised with " + s_aoItems.Length + " items; billing is not available here");
		if (onBillerReady != null)
		{
			onBillerReady(UnibillState.SUCCESS);
		}
	}

	public static PurchasableItem[] AllPurchasableItems
	{
		get { return (PurchasableItem[])s_aoItems.Clone(); }
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return Array.Find(s_aoItems, i => i.Id == id);
	}

	public static void initiatePurchase(string purchasableId, string developerPayload = "")
	{
		PurchasableItem oItem = GetPurchasableItemById(purchasableId);
		if (oItem == null)
		{
			Debug.LogError("Unibill: Unknown purchasable item: " + purchasableId);
			return;
		}
		initiatePurchase(oItem, developerPayload);
	}

	public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "")
	{
		if (!s_bInitialised || !s_bPurchasesSucceed)
		{
			Debug.Log("Unibill - purchase of " + purchasable.Id + " failed: billing not available");
			if (onPurchaseFailed != null)
			{
				onPurchaseFailed(purchasable);
			}
			return;
		}
		string sCountKey = k_sPrefsPrefix + "PurchaseCount." + purchasable.Id;
		int iCount = PlayerPrefs.GetInt(sCountKey, 0) + 1;
		PlayerPrefs.SetInt(sCountKey, iCount);
		Debug.Log("Unibill - purchased " + purchasable.Id);
		if (onPurchaseCompleteEvent != null)
		{
			onPurchaseCompleteEvent(new PurchaseEvent(purchasable, "{\"productId\":\"" + purchasable.Id + "\",\"purchase\":" + iCount + "}"));
		}
	}

	public static decimal GetCurrencyBalance(string currencyIdentifier)
	{
		string sValue = PlayerPrefs.GetString(CurrencyKey(currencyIdentifier), "0");
		decimal dBalance;
		return decimal.TryParse(sValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dBalance) ? dBalance : 0m;
	}

	public static void CreditBalance(string currencyIdentifier, decimal amount)
	{
		SetBalance(currencyIdentifier, GetCurrencyBalance(currencyIdentifier) + amount);
	}

	/// <summary>False, and nothing taken, when the balance is smaller than the amount.</summary>
	public static bool DebitBalance(string currencyIdentifier, decimal amount)
	{
		decimal dBalance = GetCurrencyBalance(currencyIdentifier);
		if (dBalance - amount < 0)
		{
			return false;
		}
		SetBalance(currencyIdentifier, dBalance - amount);
		return true;
	}

	private static string CurrencyKey(string currencyIdentifier)
	{
		return k_sPrefsPrefix + "Currency." + currencyIdentifier;
	}

	private static void SetBalance(string currencyIdentifier, decimal dBalance)
	{
		PlayerPrefs.SetString(CurrencyKey(currencyIdentifier), dBalance.ToString(CultureInfo.InvariantCulture));
	}
}
