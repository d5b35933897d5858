/*
 * Wraps the Tapjoy plugin for Android only, and calls on other platforms do nothing. Init creates
 * the receiver object, connects, then asks for the point balance. The receiver caches that balance
 * in tapJoyPoints and spends all of it, then reports the spent amount through tapJoyDelegate.
 */
using UnityEngine;

public static class KWTapJoy {
    private static GameObject tapJoyGameObject;
    public static KWTapJoyCallback tapJoyDelegate;
    public static int tapJoyPoints;

    public static void Init(string appID, string secretKey) {
        if (Application.platform == RuntimePlatform.Android) {
            tapJoyGameObject = new GameObject("TapjoyGameObjectReceiver");
            tapJoyGameObject.hideFlags = HideFlags.HideAndDontSave;
            tapJoyGameObject.AddComponent<TapjoyGameObjectReceiver>();

            TapjoyPlugin.EnableLogging(true);
            // Passes the same name as the GameObject created above, so the plugin's event messages
            // reach TapjoyGameObjectReceiver.
            TapjoyPlugin.SetCallbackHandler("TapjoyGameObjectReceiver");
            TapjoyPlugin.RequestTapjoyConnect(appID, secretKey);
            // The balance arrives later, in TapPointsLoaded.
            GetTapPoints();
        }
    }
    public static void ShowOffers() {
        if (Application.platform == RuntimePlatform.Android) {
            TapjoyPlugin.ShowOffers();
        }
    }

    public static void GetTapPoints() {
        if (Application.platform == RuntimePlatform.Android) {
            TapjoyPlugin.GetTapPoints();
        }
    }
    /// <summary>
    /// Spends the whole cached balance, not a chosen amount.
    /// </summary>
    public static void SpendTapPoints() {
        if (Application.platform == RuntimePlatform.Android) {
            TapjoyPlugin.SpendTapPoints(tapJoyPoints);
        }

    }
    public static void AwardTapPoints(int points) {
        if (Application.platform == RuntimePlatform.Android) {
            TapjoyPlugin.AwardTapPoints(points);
        }
    }
}
