/// <summary>
/// Four hovering patterns: static, vertical, horizontal and central.
/// </summary>
public enum HoveringType
{
	Static,
	Vertical,
	Horizontal,
	Central,
}
