using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the store/menu jobs.
public class IAPManager : Singleton<IAPManager>
{
	public delegate void ProductListEvent(PurchasableItem[] aoItems);
	public delegate void PurchaseEventEvent(PurchaseEvent oEvent);
	public delegate void PurchasableItemEvent(PurchasableItem oItem);

	public event ProductListEvent OnProductListReceived;
	public event PurchaseEventEvent OnPurchaseSuccess;
	public event PurchasableItemEvent OnPurchaseCancel;
	public event PurchasableItemEvent OnPurchaseFailed;

	public void Init()
	{
	}

	public void GetProductList()
	{
	}

	public void PurchaseProduct(string sSku)
	{
	}

	/// <summary>
	/// The fuel pack (0..2) sold under this sku, or -1.
	/// </summary>
	public int GetFuelPackTypeWithSku(string sSku)
	{
		return -1;
	}
}
