/// <summary>
/// Callback contract for reporting whether sending a Tapjoy event succeeded or failed.
/// </summary>
public interface ITapjoyEvent {
	void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
	void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
}
