/*
 * Handles Tapjoy plugin events by name and logs each message. Loaded ads are shown at once. Points
 * move in a loop: TapPointsLoaded caches the balance and spends it if positive. TapPointsSpent
 * then hands the spent amount to KWTapJoy.tapJoyDelegate and stores the new balance. A finished
 * video re-queries the balance, which starts the loop again.
 */
using UnityEngine;

public class TapjoyGameObjectReceiver : MonoBehaviour {


    public void TapjoyConnectSuccess(string message)
    {
        print(message);
    }
    
    public void TapjoyConnectFail(string message)
    {
        print(message);
    }
    
    /// <summary>
    /// With a balance of 50, this stores 50 and spends all 50. A zero or negative balance spends
    /// nothing.
    /// </summary>
    public void TapPointsLoaded(string message)
    {
        print("TapPointsLoaded: " + message);
        print("Total TapPoints: "+TapjoyPlugin.QueryTapPoints());
        KWTapJoy.tapJoyPoints=TapjoyPlugin.QueryTapPoints();
        if(KWTapJoy.tapJoyPoints>0)
        {
            KWTapJoy.SpendTapPoints();
        }
    }
    
    public void TapPointsLoadedError(string message)
    {
        print("TapPointsLoadedError: " + message);
        print("Total TapPoints: "+TapjoyPlugin.QueryTapPoints());
    }
    
    public void TapPointsSpent(string message)
    {
        print("TapPointsSpent: " + message);
        print("Total TapPoints: "+TapjoyPlugin.QueryTapPoints());
        // The delegate gets the cached amount spent, for example 50. It must run before the next
        // line overwrites tapJoyPoints with the balance left after spending.
        KWTapJoy.tapJoyDelegate(KWTapJoy.tapJoyPoints);
        KWTapJoy.tapJoyPoints=TapjoyPlugin.QueryTapPoints();
    }
    
    public void TapPointsSpendError(string message)
    {
        print("TapPointsSpendError: " + message);
        print("Total TapPoints: "+TapjoyPlugin.QueryTapPoints());
    }
    
    public void TapPointsAwarded(string message)
    {
        print("TapPointsAwarded: " + message);
        print("Total TapPoints: "+TapjoyPlugin.QueryTapPoints());
    }
    
    public void TapPointsAwardError(string message)
    {
        print("TapPointsAwardError: " + message);
        print("Total TapPoints: "+TapjoyPlugin.QueryTapPoints());
    }
    
    public void CurrencyEarned(string message)
    {
        print("CurrencyEarned: " + message);
        // Shows the plugin's built-in alert for earned currency.
        TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
    }
    public void FullScreenAdLoaded(string message)
    {
        print("FullScreenAdLoaded: " + message);
        // Each loaded ad type is shown as soon as it loads.
        TapjoyPlugin.ShowFullScreenAd();
    }
    public void FullScreenAdError(string message)
    {
        print("FullScreenAdError: " + message);
    }

    
    public void DailyRewardAdLoaded(string message)
    {
        print("DailyRewardAd: " + message);
        TapjoyPlugin.ShowDailyRewardAd();
    }
    
    public void DailyRewardAdError(string message)
    {
        print("DailyRewardAd: " + message);
    }
        
    public void DisplayAdLoaded(string message)
    {
        print("DisplayAdLoaded: " + message);
        TapjoyPlugin.ShowDisplayAd();
    }
    
    public void DisplayAdError(string message)
    {
        print("DisplayAdError: " + message);
    }
    
    public void VideoAdStart(string message)
    {
        print("VideoAdStart: " + message);
    }
    
    public void VideoAdError(string message)
    {
        print("VideoAdError: " + message);
    }
    
    public void VideoAdComplete(string message)
    {
        print("VideoAdComplete: " + message);
        // Points earned from a video go through TapPointsLoaded and are spent and reported right
        // away.
        KWTapJoy.GetTapPoints();
    }
    
}
