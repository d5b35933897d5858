using UnityEngine;

/// <summary>
/// A horizontal slider. The anchor is the bar's centre; the thumb's centre travels length units
/// along the bar, min at the left end. Dragging the thumb (its touch area is thumbSize) sets the
/// integer curValue and calls action when the value changes. Setting curValue moves the thumb.
/// </summary>
public class KWSlider : KWWidget
{
	private int minValue;
	private int maxValue;
	private int value;
	private float length;
	private Texture thumbImage;
	private Vector2 thumbSize;
	private Texture barImage;
	// Thumb centre minus finger, so the thumb does not jump to the finger when grabbed.
	private float grabOffset;
	
	public KWSlider(int min, int max, float length, Texture thumb, Vector2 thumbSize, Texture bar)
	{
		minValue = min;
		maxValue = max;
		value = min;
		this.length = length;
		thumbImage = thumb;
		this.thumbSize = thumbSize;
		barImage = bar;
		if(bar != null)
		{
			size = new Vector2(bar.width, bar.height);
		}
		MakeCenterAsAnchor();
	}
	
	public int curValue
	{
		get { return value; }
		set { this.value = Mathf.Clamp(value, minValue, maxValue); }
	}
	
	private float TrackStart()
	{
		Rect r = LocalRect();
		return r.x + r.width / 2 - length / 2;
	}
	
	private Vector2 ThumbCenter()
	{
		float t = maxValue > minValue ? (float)(value - minValue) / (maxValue - minValue) : 0;
		Rect r = LocalRect();
		return new Vector2(TrackStart() + t * length, r.y + r.height / 2);
	}
	
	internal override void Draw()
	{
		DrawImage(barImage);
		if(thumbImage != null)
		{
			Vector2 c = ThumbCenter();
			DrawImage(thumbImage, new Rect(c.x - thumbImage.width / 2.0f, c.y - thumbImage.height / 2.0f, thumbImage.width, thumbImage.height), new Rect(0, 0, 1, 1));
		}
	}
	
	internal override bool TouchBegan(KWTouch touch)
	{
		Vector2 p = ScreenToLocal(touch.position);
		Vector2 c = ThumbCenter();
		if(!new Rect(c.x - thumbSize.x / 2, c.y - thumbSize.y / 2, thumbSize.x, thumbSize.y).Contains(p))
		{
			return false;
		}
		grabOffset = c.x - p.x;
		return true;
	}
	
	internal override void TouchMoved(KWTouch touch)
	{
		Follow(touch);
	}
	
	internal override void TouchEnded(KWTouch touch, bool live)
	{
		if(live)
		{
			Follow(touch);
		}
	}
	
	private void Follow(KWTouch touch)
	{
		if(length <= 0)
		{
			return;
		}
		float t = Mathf.Clamp01((ScreenToLocal(touch.position).x + grabOffset - TrackStart()) / length);
		int newValue = minValue + Mathf.RoundToInt(t * (maxValue - minValue));
		if(newValue != value)
		{
			value = newValue;
			if(action != null)
			{
				action(this);
			}
		}
	}
}
