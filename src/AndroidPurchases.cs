using UnityEngine;

/// <summary>
/// The game's bridge to the Google Play billing code in the Android activity. Each call goes into the
/// activity; the answers come back as Unity messages to the "UnityGameObjectReceiver" object, which
/// hands the transaction back here through UpdatePurchase.
/// </summary>
public class AndroidPurchases
{
	private static AndroidPurchases instance;

	/// <summary>The app's Google Play license key, passed to the activity by InitInAppbilling.</summary>
	public static string Publickey;

	/// <summary>Receives every purchase result (KWAppleIAP.purchaseProductDelegate on Android).</summary>
	public PurchaseProductCallback productRequestDelegate;

	public static AndroidPurchases Instance
	{
		get
		{
			if (instance == null) {
				instance = new AndroidPurchases();
			}
			return instance;
		}
	}

	public void UpdatePurchase(KWAppleIAPPaymentTransaction transaction)
	{
		if (productRequestDelegate != null) {
			productRequestDelegate(transaction);
		}
	}

	/// <summary>Binds the billing service; it answers OnBillingSupported.</summary>
	public static void InitInAppbilling()
	{
		CurrentActivity().Call("initInAppBilling", Publickey);
	}

	public static void StopInAppBilling()
	{
		CurrentActivity().Call("stopInAppBilling");
	}

	/// <summary>Starts a purchase; it answers OnPurchaseResponse or OnRequestPurchaseResponse.</summary>
	public static void PurchaseItem(string productId)
	{
		CurrentActivity().Call("purchaseItem", productId);
	}

	private static AndroidJavaObject CurrentActivity()
	{
		using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			return player.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
}
