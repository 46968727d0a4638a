// Stand-in for the Unibill in-app purchase library (Unibiller, PurchasableItem, PurchaseEvent);
// the real library and any store are not available here. The inventory (items, prices, and how much
// virtual currency each item grants) is the TextAsset Resources/UnibillInventory (JSON). There is no
// billing service: a purchase always answers "failed, billing not available" unless a test's own call
// lets purchases through (Unibiller.TestSetPurchasesSucceed); a paid purchase credits the currencies
// the inventory maps to the item. Virtual currency balances are kept locally in PlayerPrefs, as
// Unibill does, so they survive restarts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

public enum UnibillState
{
	SUCCESS
}

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedPriceString { get; private set; }

	public PurchasableItem(string sId, string sName, string sPrice)
	{
		Id = sId;
		name = sName;
		localizedPriceString = sPrice;
	}
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }

	public PurchaseEvent(PurchasableItem oItem)
	{
		PurchasedItem = oItem;
	}
}

// onPurchaseCancelled is declared for the game's handlers only: no service here ever raises it.
#pragma warning disable CS0067
public class Unibiller
{
	private const string m_ksPrefsPrefix = "Unibill.";
	private const string m_ksInventory = "UnibillInventory";

	private static PurchasableItem[] s_aoItems;
	// Currency id -> (item id -> amount granted by one purchase).
	private static Dictionary<string, Dictionary<string, decimal>> s_dicCurrencyMappings;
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

	/// <summary>Reads the inventory once per run and reports the biller ready; later calls do nothing.</summary>
	public static void Initialise()
	{
		if (s_aoItems != null)
		{
			return;
		}
		List<PurchasableItem> aoItems = new List<PurchasableItem>();
		s_dicCurrencyMappings = new Dictionary<string, Dictionary<string, decimal>>();
		using (JsonDocument oInventory = JsonDocument.Parse(Resources.Load<TextAsset>(m_ksInventory).text))
		{
			foreach (JsonElement oItem in oInventory.RootElement.GetProperty("purchasableItems").EnumerateArray())
			{
				aoItems.Add(new PurchasableItem(oItem.GetProperty("id").GetString(), oItem.GetProperty("name").GetString(), oItem.GetProperty("price").GetString()));
			}
			foreach (JsonElement oCurrency in oInventory.RootElement.GetProperty("currencies").EnumerateArray())
			{
				Dictionary<string, decimal> dicMappings = new Dictionary<string, decimal>();
				foreach (JsonProperty oMapping in oCurrency.GetProperty("mappings").EnumerateObject())
				{
					dicMappings[oMapping.Name] = oMapping.Value.GetDecimal();
				}
				s_dicCurrencyMappings[oCurrency.GetProperty("id").GetString()] = dicMappings;
			}
		}
		s_aoItems = aoItems.ToArray();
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

	public static void initiatePurchase(string purchasableId)
	{
		PurchasableItem oItem = Array.Find(s_aoItems, i => i.Id == purchasableId);
		if (oItem == null)
		{
			Debug.LogError("Unibill: Unknown purchasable item: " + purchasableId);
			return;
		}
		// The store answers on a later frame, as a store does.
		GameObject oAnswer = new GameObject("Unibill purchase " + oItem.Id);
		UnityEngine.Object.DontDestroyOnLoad(oAnswer);
		oAnswer.AddComponent<PurchaseAnswer>().m_oItem = oItem;
	}

	private class PurchaseAnswer : MonoBehaviour
	{
		public PurchasableItem m_oItem;

		private void Update()
		{
			Answer(m_oItem);
			Destroy(gameObject);
		}
	}

	private static void Answer(PurchasableItem oItem)
	{
		if (!s_bPurchasesSucceed)
		{
			Debug.Log("Unibill - purchase of " + oItem.Id + " failed: billing not available");
			if (onPurchaseFailed != null)
			{
				onPurchaseFailed(oItem);
			}
			return;
		}
		foreach (KeyValuePair<string, Dictionary<string, decimal>> oCurrency in s_dicCurrencyMappings)
		{
			decimal dAmount;
			if (oCurrency.Value.TryGetValue(oItem.Id, out dAmount))
			{
				CreditBalance(oCurrency.Key, dAmount);
			}
		}
		Debug.Log("Unibill - purchased " + oItem.Id);
		if (onPurchaseCompleteEvent != null)
		{
			onPurchaseCompleteEvent(new PurchaseEvent(oItem));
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
		return m_ksPrefsPrefix + "Currency." + currencyIdentifier;
	}

	private static void SetBalance(string currencyIdentifier, decimal dBalance)
	{
		PlayerPrefs.SetString(CurrencyKey(currencyIdentifier), dBalance.ToString(CultureInfo.InvariantCulture));
	}
}
