// Stand-in for the Tapjoy Unity plugin (TapjoyPlugin: Tapjoy's SDK for the offer wall, ads and the
// user's virtual currency). It keeps the user's point balance as the Tapjoy server would, and answers
// Get/Spend/Award through Unity messages to the callback handler object. CreditCompletedOffer (the
// host's `tapjoy-credit N`) credits points as a completed offer would. Calls are logged on the
// "tapjoy" channel, e.g. `SpendTapPoints(50) balance 0`, `ShowOffers()`.
using UnityEngine.StandIn;

public static class TapjoyPlugin
{
	static string handler;
	static bool connected;
	static int balance;

	public static void EnableLogging(bool enable)
	{
		Log("EnableLogging(" + (enable ? "true" : "false") + ")");
	}

	public static void SetCallbackHandler(string handlerName)
	{
		handler = handlerName;
		Log("SetCallbackHandler(\"" + handlerName + "\")");
	}

	public static void RequestTapjoyConnect(string appID, string secretKey)
	{
		connected = true;
		Log("RequestTapjoyConnect(\"" + appID + "\")");
		Answer("TapjoyConnectSuccess", "");
	}

	public static void GetTapPoints()
	{
		if (!connected) {
			Log("GetTapPoints() refused: not connected");
			Answer("TapPointsLoadedError", "Tapjoy not connected");
			return;
		}
		Log("GetTapPoints() balance " + balance);
		Answer("TapPointsLoaded", balance.ToString());
	}

	public static void SpendTapPoints(int points)
	{
		if (!connected || points < 0 || points > balance) {
			Log("SpendTapPoints(" + points + ") refused: balance " + balance);
			Answer("TapPointsSpendError", connected ? "Balance too low" : "Tapjoy not connected");
			return;
		}
		balance -= points;
		Log("SpendTapPoints(" + points + ") balance " + balance);
		Answer("TapPointsSpent", balance.ToString());
	}

	public static void AwardTapPoints(int points)
	{
		if (!connected || points < 0) {
			Log("AwardTapPoints(" + points + ") refused");
			Answer("TapPointsAwardError", connected ? "Invalid amount" : "Tapjoy not connected");
			return;
		}
		balance += points;
		Log("AwardTapPoints(" + points + ") balance " + balance);
		Answer("TapPointsAwarded", balance.ToString());
	}

	/// <summary>The balance as last known to the plugin.</summary>
	public static int QueryTapPoints()
	{
		return balance;
	}

	public static void ShowOffers()
	{
		Log("ShowOffers()");
	}

	public static void ShowDefaultEarnedCurrencyAlert()
	{
		Log("ShowDefaultEarnedCurrencyAlert()");
	}

	public static void ShowFullScreenAd()
	{
		Log("ShowFullScreenAd()");
	}

	public static void ShowDailyRewardAd()
	{
		Log("ShowDailyRewardAd()");
	}

	public static void ShowDisplayAd()
	{
		Log("ShowDisplayAd()");
	}

	/// <summary>
	/// The user completed an offer worth <paramref name="points"/>: the server credits them and the
	/// SDK tells the handler (CurrencyEarned) once it is running.
	/// </summary>
	public static void CreditCompletedOffer(int points)
	{
		balance += points;
		Log("CreditCompletedOffer(" + points + ") balance " + balance);
		if (connected) {
			Answer("CurrencyEarned", points.ToString());
		}
	}

	/// <summary>A new user on a new server: no handler, not connected, balance 0 (tests).</summary>
	public static void Reset()
	{
		handler = null;
		connected = false;
		balance = 0;
	}

	static void Answer(string method, string message)
	{
		if (handler != null) {
			Runtime.QueueMessage(handler, method, message);
		}
	}

	static void Log(string text)
	{
		Runtime.Log("tapjoy", text);
	}
}
