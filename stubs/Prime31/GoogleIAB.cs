// Stand-in for Prime31's Google in-app billing plug-in (not Prime31's code): no store is reached; a purchase answers a
// frame later through GoogleIABManager: always unpaid (purchaseFailedEvent).
using UnityEngine;

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		Engine.Post(() => GoogleIABManager.Raise(GoogleIABManager.billingSupportedEvent));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		Engine.Post(() => GoogleIABManager.Raise(GoogleIABManager.purchaseFailedEvent, "purchase not paid: " + sku));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = new GooglePurchase(sku, string.Empty);
		Engine.Post(() => GoogleIABManager.Raise(GoogleIABManager.consumePurchaseSucceededEvent, purchase));
	}
}
