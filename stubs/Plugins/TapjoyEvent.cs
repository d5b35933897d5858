// Stand-in for the Tapjoy Unity plugin's TapjoyEvent (an event sent to Tapjoy, named in the
// ITapjoyEvent callbacks). This version sends no events, so it has no members.
public class TapjoyEvent
{
}
