/*
 * Forwards analytics events to static methods of a Java activity class via JNI. StartSession
 * creates the class handle and sets a flag that each logging method checks first. Until a session
 * exists, those methods log an error and do nothing. Repeat StartSession calls are ignored. The
 * overloads that take parameters fall back to the plain call for an empty array, and otherwise
 * send the parameters packed into one string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class KWFlurry 
{
	static AndroidJavaClass flurryAgent;
	
	/// <summary>
	/// Guards against a second session and against logging through a null class handle.
	/// </summary>
	static bool sessionStarted = false;
	
	public static void StartSession(string apiKey)
	{
		if(sessionStarted)
		{
			return;
		}
		
		flurryAgent = new AndroidJavaClass("com.brivaren.kwgameboxunity.KWGameBoxUnityActivity");	
		flurryAgent.CallStatic("startFlurrySession", apiKey);		
		
		sessionStarted= true;
		
	}
	
	public static void LogEvent(string eventName)
	{
		if(!sessionStarted)
		{
			Debug.Log("Error: Flurry session not started!");
			return;
		}
		flurryAgent.CallStatic("flurryLogEvent", eventName);		
	}
	
	public static void LogEvent(string eventName, FlurryParameter[] param)
	{
		if(!sessionStarted)
		{
			Debug.Log("Error: Flurry session not started!");
			return;
		}
		// An empty array uses the plain overload, so no bare "##" string is ever sent.
		if(param.Length==0)
		{
			LogEvent(eventName);
			return;
		}
		string packedParam = PackParams(param);
		flurryAgent.CallStatic("flurryLogEventWithParams", eventName, packedParam);		
	}
	
	public static void LogTimedEvent(string eventName)
	{
		if(!sessionStarted)
		{
			Debug.Log("Error: Flurry session not started!");
			return;
		}
		flurryAgent.CallStatic("flurryLogTimedEvent", eventName);		
	}
	
	
	public static void LogTimedEvent(string eventName, FlurryParameter[] param)
	{
		if(!sessionStarted)
		{
			Debug.Log("Error: Flurry session not started!");
			return;
		}
		if(param.Length==0)
		{
			LogTimedEvent(eventName);
			return;
		}
		string packedParam = PackParams(param);
		flurryAgent.CallStatic("flurryLogTimedEventWithParams", eventName, packedParam);		
	}
	
	public static void EndTimedEvent(string eventName)
	{
		if(!sessionStarted)
		{
			Debug.Log("Error: Flurry session not started!");
			return;
		}
		flurryAgent.CallStatic("flurryEndTimedEvent", eventName);		
	}
	
	
	public static void EndTimedEvent(string eventName, FlurryParameter[] param)
	{
		if(!sessionStarted)
		{
			Debug.Log("Error: Flurry session not started!");
			return;
		}
		if(param.Length==0)
		{
			EndTimedEvent(eventName);
			return;
		}
		string packedParam = PackParams(param);
		flurryAgent.CallStatic("flurryEndTimedEventWithParams", eventName, packedParam);		
	}
	
	/// <summary>
	/// Builds a string that opens with ## and puts ## after every field, turning each # inside a
	/// field into #_ so that no field contains ## itself. For example, the pair name a#b, value 1
	/// gives ##a#_b##1##. A null name or value throws.
	/// </summary>
	private static string PackParams(FlurryParameter[] param)
	{
		string result = "##";
		for(int i=0; i<param.Length; i++)
		{
			result += param[i].name.Replace("#","#_");
			result += "##";
			result += param[i].value.Replace("#","#_");
			result += "##";
		}
		return result;
	}
}
