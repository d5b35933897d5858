/*
 * Unity component that forwards store requests to natively linked KWAppleIAP_ functions on iPhone.
 * It turns string messages coming back into decoded structs and hands them to the registered
 * callbacks. KWAppleIAP.Init attaches it, and Start calls the native initializer once the
 * component runs. Incoming text is parsed by KWNativeMessage and routed by messageId to the
 * product or purchase callback.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class KWAppleIAPWrapper : MonoBehaviour
{
	private ProductRequestCallback m_productRequestDelegate;
	private PurchaseProductCallback m_purchaseProductDelegate;
	
	public ProductRequestCallback productRequestDelegate
	{
		get
		{
			return m_productRequestDelegate;
		}
		set
		{
			m_productRequestDelegate = value;
		}
	}

	public PurchaseProductCallback purchaseProductDelegate
	{
		get
		{
			return m_purchaseProductDelegate;
		}
		set
		{
			m_purchaseProductDelegate = value;
		}
	}

	void Start()
	{
		// init IAP.
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
		   KWAppleIAP_Init();
		}
		
		
	}
	
	/// <summary>
	/// A message is dropped without notice if it fails to decode, has an unrecognised id, or
	/// arrives with no callback registered.
	/// </summary>
	void IAPMessageReceiver(string message)
	{
		Debug.Log("IAP message received: " + message);
		KWNativeMessage msg = new KWNativeMessage();
		if (!msg.Decode(message)) {
			return;
		}
		
		if (msg.messageId.Equals("ProductRequestResponse")) {
			if (m_productRequestDelegate != null) {
				// The struct is decoded only when a callback exists, so unhandled responses cost
				// no parsing.
				KWAppleIAPProductData data = new KWAppleIAPProductData();
				data.Decode(msg);
				m_productRequestDelegate(data);
			}
		}
		else if (msg.messageId.Equals("PurchaseProductResponse")) {
			if (m_purchaseProductDelegate != null) {
				KWAppleIAPPaymentTransaction ts = new KWAppleIAPPaymentTransaction();
				ts.Decode(msg);
				m_purchaseProductDelegate(ts);
			}
		}		
	}
	
	public bool CanMakePurchase()
	{
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
		    return KWAppleIAP_CanMakePurchase();
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// __Internal binds to functions linked into the iOS player itself. That is why each call below
	/// sits behind an iPhone platform check.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void KWAppleIAP_Init();
	[DllImport ("__Internal")]
	private static extern bool KWAppleIAP_CanMakePurchase();
	[DllImport ("__Internal")]
	private static extern void KWAppleIAP_RequestProductData(string productId);
	[DllImport ("__Internal")]
	private static extern void KWAppleIAP_PurchaseProduct(string productId, int quantity);
	
	public void RequestProductData(string productId)
	{
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
		    KWAppleIAP_RequestProductData(productId);
		}
	}
	
	public void PurchaseProduct(string productId, int quantity)
	{
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
		    KWAppleIAP_PurchaseProduct(productId, quantity);
		}
	}
	
}
