/*
 * Decodes native store replies into product and transaction structs, and puts purchasing behind a
 * static facade that picks a backend by runtime platform. On iPhone, Init creates a hidden
 * GameObject carrying a KWAppleIAPWrapper, and the iPhone calls and callbacks go through that
 * wrapper. Before Init the wrapper is null, so those calls do nothing and CanMakePurchase returns
 * false. On Android, Init(key) stores the public key, creates the receiver object and starts
 * billing through AndroidPurchases. On any platform other than iPhone, the purchase callback is
 * kept on AndroidPurchases.Instance.
 */
using UnityEngine;

public struct KWAppleIAPProductData
{
	public string productId;
	public bool valid;
	public string localizedPrice;
	public string localizedTitle;
	public string localizedDescription;
	
	public void Decode(KWNativeMessage message)
	{
		productId = message.GetElement("ProductId");
		string v = message.GetElement("Valid");
		// A missing Valid element leaves the product invalid, and only the exact string "1" counts
		// as valid.
		if (v != null) {
			this.valid = v.Equals("1");
		} else {
			this.valid = false;
		}
				
		localizedPrice = message.GetElement("LocalizedPrice");
		localizedTitle = message.GetElement("LocalizedTitle");
		localizedDescription = message.GetElement("LocalizedDescription");
	}
}

public struct KWAppleIAPPaymentTransaction
{
	public KWAppleIAPPaymentTransactionState transactionState;
	public string productId;
	public string transactionIdentifier;
	
	public void Decode(KWNativeMessage message)
	{
		string v = message.GetElement("TransactionState");
		// When TransactionState is absent the field keeps its current value, which for a new
		// struct is the enum's zero value. int.Parse throws on non-numeric text.
		if (v != null) {
			this.transactionState = (KWAppleIAPPaymentTransactionState)(int.Parse(v));
		}
		
		productId = message.GetElement("ProductId");
		transactionIdentifier = message.GetElement("TransactionId");
	}
	
	/// <summary>
	/// Only the exact text PURCHASED yields Purchased. Anything else, including null, becomes
	/// Failed.
	/// </summary>
	public KWAppleIAPPaymentTransactionState ConvertStateType(string state){
		if(state == "PURCHASED"){
			return KWAppleIAPPaymentTransactionState.Purchased;
		}
		
		return KWAppleIAPPaymentTransactionState.Failed;
		
	}
}

public static class KWAppleIAP
{
	static GameObject iapGameObject;
	static KWAppleIAPWrapper wrapper;
	
	/// <summary>
	/// UnityGameObjectReceiver.OnBillingSupported overwrites this flag, and it stays true until
	/// that handler runs.
	/// </summary>
	public static bool supportGooglePlay = true;
	
	public static ProductRequestCallback productRequestDelegate
	{
		get
		{
			if (wrapper == null) {
				return null;
			} else {
				return wrapper.productRequestDelegate;
			}
		}
		set
		{
			// A value assigned before Init is discarded, so set this delegate after Init.
			if (wrapper != null) {
				wrapper.productRequestDelegate = value;
			}
		}
	}

	public static PurchaseProductCallback purchaseProductDelegate
	{
		get
		{
			// Off iPhone the callback lives on AndroidPurchases.Instance and takes effect at once.
			// On iPhone, a value set before Init is dropped.
			if(Application.platform==RuntimePlatform.IPhonePlayer)
			{
				if (wrapper == null) {
					return null;
				} else {
					return wrapper.purchaseProductDelegate;
				}
			}
			else {
				return AndroidPurchases.Instance.productRequestDelegate;
			}
			
		}
		set
		{
			if(Application.platform==RuntimePlatform.IPhonePlayer)
			{
				if (wrapper != null) {
					wrapper.purchaseProductDelegate = value;
				}
			}
			else {
				AndroidPurchases.Instance.productRequestDelegate = value;
			}
		}
	}

	public static void Init()
	{
        // The null check turns repeated calls into no-ops. HideAndDontSave keeps the object out of
        // the hierarchy and out of saved scenes, and it is not destroyed on scene loads.
        if(Application.platform==RuntimePlatform.IPhonePlayer&&wrapper==null){
		iapGameObject = new GameObject("KWAppleIAPObject");
		iapGameObject.hideFlags = HideFlags.HideAndDontSave;
		wrapper = iapGameObject.AddComponent<KWAppleIAPWrapper>();}
	}
	
    /// <summary>
    /// The public key is set before InitInAppbilling runs, and the UnityGameObjectReceiver object
    /// carrying the billing handlers is created alongside it.
    /// </summary>
    public static void Init(string key)
	{
		if(Application.platform==RuntimePlatform.Android)
		{
			AndroidPurchases.Publickey=key;
			iapGameObject = new GameObject("UnityGameObjectReceiver");
			iapGameObject.hideFlags = HideFlags.HideAndDontSave;
			iapGameObject.AddComponent<UnityGameObjectReceiver>();
			AndroidPurchases.InitInAppbilling();
							
		}
	}
	
	public static void StopInAppBilling()
	{
		if(Application.platform==RuntimePlatform.Android)
		{
		   AndroidPurchases.StopInAppBilling();				
		}
	}
	
	/// <summary>
	/// Only the iPhone wrapper is consulted, so this returns false on Android and before Init.
	/// </summary>
	public static bool CanMakePurchase()
	{
		if (wrapper != null) {
			return wrapper.CanMakePurchase();
		} else {
			return false;
		}
	}
	
	public static void RequestProductData(string productId)
	{
		if (wrapper != null) {
			wrapper.RequestProductData(productId);
		}
	}
	
	/// <summary>
	/// On Android the quantity is not passed on; only the product id reaches PurchaseItem. On other
	/// platforms nothing happens.
	/// </summary>
	public static void PurchaseProduct(string productId, int quantity)
	{
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
			if (wrapper != null) {
				wrapper.PurchaseProduct(productId, quantity);
			}
			
		}
		else if(Application.platform==RuntimePlatform.Android)
		{
			AndroidPurchases.PurchaseItem(productId);		
		}
		
	}
}
