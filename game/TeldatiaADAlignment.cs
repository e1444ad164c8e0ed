/// <summary>
/// Seven screen anchor positions: the top or bottom row in three columns, or centered.
/// </summary>
public enum TeldatiaADAlignment
{
	TopLeft,
	TopCenter,
	TopRight,
	BottomLeft,
	BottomCenter,
	BottomRight,
	Centered,
}
