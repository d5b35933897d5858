/*
 * Component whose public methods take string messages about Android billing. Each message is
 * recorded in a newest-first text log exposed through logInfo, and its outcome is pushed into
 * shared state. Billing support sets KWAppleIAP.supportGooglePlay. Request and purchase responses
 * become KWAppleIAPPaymentTransaction values passed to AndroidPurchases.Instance.UpdatePurchase.
 */
using UnityEngine;
using System;
using LitJson;



public class UnityGameObjectReceiver : MonoBehaviour {
    
	private string _log;
	
	public string logInfo{
		get{
			return _log;
		}
	}
	#region Billing
	public void OnBillingSupported(string message){
		
	    // Only the exact string true enables support; anything else, including null, disables it.
	    if (message == "true") {	
		  KWAppleIAP.supportGooglePlay = true;
	    }else {
			KWAppleIAP.supportGooglePlay = false;	
		}
		
		BillingLog("OnBillingSupported: " + message);	
	}
	
	public void OnPurchaseStateChange(string message){
		BillingLog("OnPurchaseStateChange: " + message);
	}
	
	/// <summary>
	/// Every request response, whatever its content, is reported as a Failed transaction with a
	/// null product id.
	/// </summary>
	public void OnRequestPurchaseResponse(string message){
		BillingLog("OnRequestPurchaseResponse: " + message);
		
		
		KWAppleIAPPaymentTransaction tran = new KWAppleIAPPaymentTransaction();
		tran.transactionState = KWAppleIAPPaymentTransactionState.Failed;
		AndroidPurchases.Instance.UpdatePurchase(tran);
	}
	
	public void OnRestoreTransactionsResponse(string message){
		BillingLog("OnRestoreTransactionsResponse: " + message);
	}
	
	public void OnPurchaseResponse(string message){
		BillingLog("OnPurchaseResponse: " + message);
		
		// The message is parsed as JSON into PurchaseInfo. Only productId and purchaseState are
		// used, and any state other than PURCHASED reports Failed.
		PurchaseInfo info = LitJson.JsonMapper.ToObject<PurchaseInfo>(message);
		KWAppleIAPPaymentTransaction tran = new KWAppleIAPPaymentTransaction();
		tran.productId         = info.productId;
		tran.transactionState  = tran.ConvertStateType(info.purchaseState);
		
		AndroidPurchases.Instance.UpdatePurchase(tran);
		
	}
	
	public void OnError(string message){
		 BillingLog("OnError: " + message);
	}

	
	private void BillingLog(string logInfo){
		
		// Each entry is prepended, so logInfo reads newest first. On the first call _log is null,
		// and string concatenation treats it as empty.
		_log = logInfo + Environment.NewLine + _log;
	}
	#endregion
}
