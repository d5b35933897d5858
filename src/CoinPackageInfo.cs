/// <summary>
/// A coin package sold in the store: its name, the coins it gives, its price in US dollars and the
/// store's product id.
/// </summary>
public class CoinPackageInfo
{
	public string m_packageName;
	public int m_quantity;
	public string m_priceUSD;
	public string m_appStoreProductId;

	public CoinPackageInfo(string name, int quantity, string priceUSD, string productId)
	{
		m_packageName = name;
		m_quantity = quantity;
		m_priceUSD = priceUSD;
		m_appStoreProductId = productId;
	}
}
