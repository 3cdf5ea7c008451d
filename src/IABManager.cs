using System;

/// <summary>
/// In-app purchases of the shop's cash products. The goods are granted only when the billing
/// plug-in answers paid: the server is then asked to apply the shop item.
/// </summary>
public static class IABManager
{
	/// <summary>
	/// onResult (may be null) gets true once the goods are granted, false when unpaid or refused.
	/// </summary>
	public static void PurchaseProduct(string productID, Action<bool> onResult)
	{
		GameInfo.ShopInfo info = Array.Find(GameInfo.m_ShopInfoTable, (GameInfo.ShopInfo s) => s.productID == productID);
		Billing.Purchase(productID, (bool paid) =>
		{
			if (!paid || info == null)
			{
				if (onResult != null) onResult(false);
				return;
			}
			PlayerInfo.Instance.BuyShopItem(info.itemID, (HttpNetwork.Packet p, bool success) =>
			{
				if (onResult != null) onResult(success);
			});
		});
	}
}
