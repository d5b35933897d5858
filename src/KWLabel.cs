using UnityEngine;

/// <summary>
/// Text drawn glyph by glyph from a KWFont texture, aligned within width; lines start at the top.
/// "\n" starts a new line unless the label is single-line. Characters without a glyph (space and
/// below) only advance.
/// </summary>
public class KWLabel : KWWidget
{
	public string text = "";
	public TextAlignment alignment = TextAlignment.Left;
	
	private KWFont font;
	private bool singleLine;
	
	public KWLabel(int width, int height, KWFont font, bool singleLine)
	{
		size = new Vector2(width, height);
		this.font = font;
		this.singleLine = singleLine;
	}
	
	private float LineWidth(string line)
	{
		float w = 0;
		foreach(char c in line)
		{
			if(c < 128)
			{
				w += font.asciiMap[c].width;
			}
		}
		return w;
	}
	
	internal override void Draw()
	{
		if(font == null || font.texture == null || font.asciiMap == null || string.IsNullOrEmpty(text))
		{
			return;
		}
		
		string[] lines = singleLine ? new string[] { text.Replace("\n", "") } : text.Split('\n');
		Rect box = LocalRect();
		float texWidth = font.texture.width;
		float texHeight = font.texture.height;
		float lineHeight = font.lineHeight;
		float y = box.y;
		foreach(string line in lines)
		{
			float x = box.x;
			if(alignment == TextAlignment.Center)
			{
				x += (box.width - LineWidth(line)) / 2;
			}
			else if(alignment == TextAlignment.Right)
			{
				x += box.width - LineWidth(line);
			}
			
			foreach(char c in line)
			{
				if(c >= 128)
				{
					continue;
				}
				CharLocation loc = font.asciiMap[c];
				if(c > ' ' && c < 127)
				{
					DrawImage(font.texture, new Rect(x, y, loc.width, lineHeight),
						new Rect(loc.x / texWidth, 1 - (loc.y + lineHeight) / texHeight, loc.width / texWidth, lineHeight / texHeight));
				}
				x += loc.width;
			}
			y += lineHeight;
		}
	}
}
