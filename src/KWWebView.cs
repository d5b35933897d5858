/*
 * Asks the Android activity class to open a URL, passing the screen height.
 */
using UnityEngine;

public static class KWWebView {
    public static void OpenURL(string url) {
        var jc = new AndroidJavaClass("com.brivaren.kwgameboxunity.KWGameBoxUnityActivity");
        jc.CallStatic("webViewOpenURL", url, Screen.height);
    }
}
