/// <summary>
/// Two ways pieces fly off: randomly or away from the center.
/// </summary>
public enum PieceFlyOffType
{
	Random,
	AwayFromCenter,
}
