/// <summary>
/// Place of one glyph in a KWFont texture: x, y of its top-left (y down from the top) and width.
/// </summary>
public struct CharLocation
{
	public int x;
	public int y;
	public int width;
	
	public CharLocation(int x, int y, int width)
	{
		this.x = x;
		this.y = y;
		this.width = width;
	}
}
