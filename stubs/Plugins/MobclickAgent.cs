// Stand-in for Umeng's analytics SDK for Unity (MobclickAgent): events are logged on the "umeng"
// channel, e.g. `onEvent("OldUser")`, `onEvent("Buy", "Gun2")`, `onEvent("Mission", {"id": "3"})`.
// The session is started (isStart true); a test may set it false.
using System.Collections.Generic;
using System.Text;
using UnityEngine.StandIn;

public static class MobclickAgent
{
	public static bool isStart = true;

	public static void onEvent(string eventId)
	{
		Runtime.Log("umeng", "onEvent(\"" + eventId + "\")");
	}

	public static void onEvent(string eventId, string label)
	{
		Runtime.Log("umeng", "onEvent(\"" + eventId + "\", \"" + label + "\")");
	}

	public static void onEvent(string eventId, Dictionary<string, string> attributes)
	{
		var sb = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in attributes) {
			sb.Append(sb.Length == 0 ? "" : ", ").Append('"').Append(pair.Key).Append("\": \"").Append(pair.Value).Append('"');
		}
		Runtime.Log("umeng", "onEvent(\"" + eventId + "\", {" + sb + "})");
	}
}
