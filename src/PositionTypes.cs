/// <summary>
/// Eight screen anchor positions: corners and edge midpoints, with no center.
/// </summary>
public enum PositionTypes
{
	TopLeft,
	TopMiddle,
	TopRight,
	MiddleLeft,
	MiddleRight,
	BottomLeft,
	BottomMiddle,
	BottomRight,
}
