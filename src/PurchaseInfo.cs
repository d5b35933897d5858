/// <summary>
/// A purchase as the Android billing code reports it, read by LitJson from e.g.
/// {"productId": "kwtcd.coinpackage3", "purchaseState": "PURCHASED"}.
/// </summary>
public class PurchaseInfo
{
	public string productId;
	public string purchaseState;
}
