// Stand-in for Prime31's GooglePurchase and GoogleSkuInfo (not Prime31's code): what a purchase names.
public class GooglePurchase
{
	public string productId;
	public string developerPayload;

	public GooglePurchase(string productId, string developerPayload)
	{
		this.productId = productId;
		this.developerPayload = developerPayload;
	}

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", developerPayload: " + developerPayload;
	}
}

public class GoogleSkuInfo
{
}
