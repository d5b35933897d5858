using UnityEngine;

public class MYTapjoy : MonoBehaviour {
	
	public WarRoom warRoom;
	int myTapPoints;
	Config config;
	
	void Start () {
		if(Application.platform==RuntimePlatform.Android){
			AndroidJNI.AttachCurrentThread();
		}
		
		if(Application.platform == RuntimePlatform.Android) {
			TapjoyPlugin.RequestTapjoyConnect("YOUR_ANDROID_TAPJOY_APP_ID", "YOUR_ANDROID_TAPJOY_SECRET_KEY");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			System.Collections.Generic.Dictionary<string,string> connectFlags = new System.Collections.Generic.Dictionary<string, string>();
			connectFlags.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
			TapjoyPlugin.RequestTapjoyConnect("YOUR_IOS_TAPJOY_APP_ID", "YOUR_IOS_TAPJOY_SECRET_KEY", connectFlags);
		} 
		
		GetTapPoints();
	}
	
	/// <summary>
	/// On Samsung builds the object is destroyed, but the three handlers below are still attached
	/// in this same call; OnDisable removes them again when the object goes away.
	/// </summary>
	void Awake(){
		config=Config.GetInstance ();
		if (config.isSamsung){
			Destroy(gameObject);
		}
		TapjoyPlugin.getTapPointsSucceeded    += HandleGetTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsSucceeded  += HandleSpendTapPointsSucceeded;
		TapjoyPlugin.viewClosed               += ViewClosed;
	}
	
	void OnDisable() {
		TapjoyPlugin.getTapPointsSucceeded    -= HandleGetTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsSucceeded  -= HandleSpendTapPointsSucceeded;
		TapjoyPlugin.viewClosed               -= ViewClosed;
	}
	
	/// <summary>
	/// Closing the offer wall triggers one immediate points check and stops the 20-second polling
	/// that ShowOffers started.
	/// </summary>
	void ViewClosed(TapjoyViewType viewType) {
		if (viewType == TapjoyViewType.OFFERWALL) {
			// Checking Tap Points after an offerwall is closed
			GetTapPoints();
			CancelInvoke("GetTapPoints");
		}
	}
	
	public void ShowOffers() {
		TapjoyPlugin.ShowOffers();
		// Polls every 20 seconds after a 20-second delay, so points earned while the wall is open
		// are picked up without waiting for it to close.
		InvokeRepeating("GetTapPoints", 20, 20);
	}
	
	public void GetTapPoints() {
		TapjoyPlugin.GetTapPoints();
	}
	
	/// <summary>
	/// The points argument is not used; the balance is read again and, if positive, all of it is
	/// spent so it can be turned into coins.
	/// </summary>
	void HandleGetTapPointsSucceeded(int points) {
		myTapPoints=TapjoyPlugin.QueryTapPoints();
		if (myTapPoints>0) {
			TapjoyPlugin.SpendTapPoints(myTapPoints);
		}
	}
	
	/// <summary>
	/// Coins are credited from myTapPoints as stored before the spend, so 150 points become 150
	/// coins; the value is only read again afterwards.
	/// </summary>
	public void HandleSpendTapPointsSucceeded(int points) {
		MyUmeng.LogEvent ("GetTapjoyCoins", "Coins", myTapPoints.ToString ()); 
		config.m_coins += myTapPoints;
		warRoom.RefreshTotalCoins ();
		// Reads the balance after spending, normally 0, so a later success callback does not
		// credit the same points twice.
		myTapPoints=TapjoyPlugin.QueryTapPoints();
		CancelInvoke("GetTapPoints");
	}
}
// This enum is used in the view state callbacks, which inform developers what type of
// view is being opened or closing.  The type could be an earned content video, daily
// reward ad, or offer wall.  It is up to the developer to keep track of what type of view
// was opened so the proper action can be taken, if desired, once the view is closed.
public enum TapjoyViewType {
	OFFERWALL, FULL_SCREEN_AD, DAILY_REWARD_AD, VIDEO_AD
}
