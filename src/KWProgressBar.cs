using UnityEngine;

/// <summary>
/// A bar over an optional background. progress (0..1) crops the bar from the side named by the
/// indent: Right keeps the left part, Left the right part, Bottom the top part, Top the bottom
/// part. The bar's top-left sits at offset from the widget's top-left.
/// </summary>
public class KWProgressBar : KWWidget
{
	public float progress = 0.0f;
	
	private Texture background;
	private Texture bar;
	private Vector2 offset;
	private ProgressBarIndent indent;
	
	public KWProgressBar(Texture background, Texture bar, Vector2 offset, ProgressBarIndent indent)
	{
		this.background = background;
		this.bar = bar;
		this.offset = offset;
		this.indent = indent;
		Texture sizeImage = background != null ? background : bar;
		if(sizeImage != null)
		{
			size = new Vector2(sizeImage.width, sizeImage.height);
		}
	}
	
	internal override void Draw()
	{
		DrawImage(background);
		if(bar == null)
		{
			return;
		}
		
		float p = Mathf.Clamp01(progress);
		Rect r = LocalRect();
		float x = r.x + offset.x;
		float y = r.y + offset.y;
		float w = bar.width;
		float h = bar.height;
		// Texture coordinates count y up from the texture's bottom.
		switch(indent)
		{
			case ProgressBarIndent.Right:
				DrawImage(bar, new Rect(x, y, w * p, h), new Rect(0, 0, p, 1));
				break;
			case ProgressBarIndent.Left:
				DrawImage(bar, new Rect(x + w * (1 - p), y, w * p, h), new Rect(1 - p, 0, p, 1));
				break;
			case ProgressBarIndent.Bottom:
				DrawImage(bar, new Rect(x, y, w, h * p), new Rect(0, 1 - p, 1, p));
				break;
			case ProgressBarIndent.Top:
				DrawImage(bar, new Rect(x, y + h * (1 - p), w, h * p), new Rect(0, 0, 1, p));
				break;
		}
	}
}
