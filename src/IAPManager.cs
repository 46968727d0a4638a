using UnityEngine;
using LantaRa;

/// <summary>
/// The game's side of Unibill: starts the biller, hands out the store's product list and forwards
/// the answer to a purchase as its own events.
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
	public delegate void ProductListEvent(PurchasableItem[] aoItems);
	public delegate void PurchaseEventEvent(PurchaseEvent oEvent);
	public delegate void PurchasableItemEvent(PurchasableItem oItem);

	public event ProductListEvent OnProductListReceived;
	public event PurchaseEventEvent OnPurchaseSuccess;
	public event PurchasableItemEvent OnPurchaseCancel;
	public event PurchasableItemEvent OnPurchaseFailed;

	/// <summary>
	/// Skus of the fuel packs, indexed by MainStore.eFuelPack.
	/// </summary>
	private static readonly string[] m_ksFuelPackSkus = new string[]{ "fuel_pack_small", "fuel_pack_mid", "fuel_pack_big" };

	public void Init()
	{
		Unibiller.Initialise();
	}

	public void GetProductList()
	{
		if (OnProductListReceived != null)
			OnProductListReceived(Unibiller.AllPurchasableItems);
	}

	public void PurchaseProduct(string sSku)
	{
		// Unibill's answers are listened to for this purchase only.
		Unibiller.onPurchaseCompleteEvent += PurchaseSuccess;
		Unibiller.onPurchaseCancelled += PurchaseCancel;
		Unibiller.onPurchaseFailed += PurchaseFailed;
		Unibiller.initiatePurchase(sSku);
	}

	/// <summary>
	/// The fuel pack (0..2) sold under this sku, or -1.
	/// </summary>
	public int GetFuelPackTypeWithSku(string sSku)
	{
		return System.Array.IndexOf(m_ksFuelPackSkus, sSku);
	}

	private void PurchaseSuccess(PurchaseEvent oEvent)
	{
		RemoveUnibillEvents();
		if (OnPurchaseSuccess != null)
			OnPurchaseSuccess(oEvent);
	}

	private void PurchaseCancel(PurchasableItem oItem)
	{
		RemoveUnibillEvents();
		if (OnPurchaseCancel != null)
			OnPurchaseCancel(oItem);
	}

	private void PurchaseFailed(PurchasableItem oItem)
	{
		RemoveUnibillEvents();
		if (OnPurchaseFailed != null)
			OnPurchaseFailed(oItem);
	}

	private void RemoveUnibillEvents()
	{
		Unibiller.onPurchaseCompleteEvent -= PurchaseSuccess;
		Unibiller.onPurchaseCancelled -= PurchaseCancel;
		Unibiller.onPurchaseFailed -= PurchaseFailed;
	}
}
