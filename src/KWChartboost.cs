/*
 * Drives interstitial and more-apps ads by calling static methods on a Java activity class through
 * JNI. Init must run first because it creates the AndroidJavaClass that every other method uses;
 * any earlier call hits the null field and throws. When no location is given, the parameterless
 * Java method is called instead.
 */
using UnityEngine;


public static class KWChartBoost
{
	static AndroidJavaClass chartBoostAgent;
	
	public static void Init(string appId, string appSignature)
	{
		chartBoostAgent = new AndroidJavaClass("com.brivaren.kwgameboxunity.KWGameBoxUnityActivity");	
		chartBoostAgent.CallStatic("chartBoostInit", appId, appSignature);
	}
	
	public static void ShowInterstitial(string location=null)
	{
		if (location==null) {
			chartBoostAgent.CallStatic("chartBooostShowInterstitial");
		} else {
			chartBoostAgent.CallStatic("chartBooostShowInterstitial", location);	
		}
	}
	
	public static void CacheInterstitial(string location=null)
	{
		if (location == null) {
			chartBoostAgent.CallStatic("chartBooostCacheInterstitial");
		} else {
			chartBoostAgent.CallStatic("chartBooostCacheInterstitial", location);	
		}
	}
	
	
	public static void ShowMoreApps()
	{
		chartBoostAgent.CallStatic("chartBoostShowMoreApps");
	}
	
	public static void CacheMoreApps()
	{
		chartBoostAgent.CallStatic("chartBoostCacheMoreApps");
	}
	
}
