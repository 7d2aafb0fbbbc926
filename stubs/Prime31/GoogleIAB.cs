// Stand-in for Prime31's Google in-app billing plug-in (not Prime31's code): no store is reached; a purchase answers a
// frame later through GoogleIABManager: unpaid (purchaseFailedEvent) unless a test called SetPaidForTest(true).
using UnityEngine;

public static class GoogleIAB
{
	static bool paidForTest;

	// Stand-in-only API: only a test may make purchases answer paid.
	public static void SetPaidForTest(bool paid)
	{
		paidForTest = paid;
	}

	public static void init(string publicKey)
	{
		Engine.Post(() => GoogleIABManager.Raise(GoogleIABManager.billingSupportedEvent));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (paidForTest)
		{
			GooglePurchase purchase = new GooglePurchase(sku, developerPayload);
			Engine.Post(() => GoogleIABManager.Raise(GoogleIABManager.purchaseSucceededEvent, purchase));
		}
		else
		{
			Engine.Post(() => GoogleIABManager.Raise(GoogleIABManager.purchaseFailedEvent, "purchase not paid: " + sku));
		}
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = new GooglePurchase(sku, string.Empty);
		Engine.Post(() => GoogleIABManager.Raise(GoogleIABManager.consumePurchaseSucceededEvent, purchase));
	}
}
