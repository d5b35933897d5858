using UnityEngine;

/// <summary>
/// A bitmap font: one texture and, per ASCII code, where its glyph lies (x, y from the texture's
/// top-left, width in pixels). Every glyph is lineHeight high. Subclasses are written by
/// CreateKWFont.
/// </summary>
public class KWFont
{
	public Texture2D texture;
	public int lineHeight;
	public CharLocation[] asciiMap;
	
	public KWFont(Texture2D texture, int lineHeight)
	{
		this.texture = texture;
		this.lineHeight = lineHeight;
	}
}
