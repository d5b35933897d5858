using UnityEngine;

/// <summary>
/// A push button. It shows the pressed image while a touch that began on it is on it, and calls
/// action when that touch ends on it. Disabled, it shows the disabled image (or the normal one) and
/// takes no touch. The touch area is the rect of the first image given, or, when a touch size is
/// given, that size centred on that rect's centre (the image with a margin around it).
/// </summary>
public class KWButton : KWWidget
{
	public bool enable = true;
	
	protected Texture normalImage;
	protected Texture pressedImage;
	protected Texture disabledImage;
	protected bool pressed = false;
	private bool hasTouchSize = false;
	private Vector2 touchSize;
	
	public KWButton(Texture normal, Texture pressed, Texture disabled)
	{
		normalImage = normal;
		pressedImage = pressed;
		disabledImage = disabled;
		Texture first = normal != null ? normal : (pressed != null ? pressed : disabled);
		if(first != null)
		{
			size = new Vector2(first.width, first.height);
		}
	}
	
	public KWButton(Vector2 touchSize, Texture normal, Texture pressed, Texture disabled)
		: this(normal, pressed, disabled)
	{
		hasTouchSize = true;
		this.touchSize = touchSize;
	}
	
	protected virtual Texture CurrentImage()
	{
		if(!enable)
		{
			return disabledImage != null ? disabledImage : normalImage;
		}
		return pressed ? pressedImage : normalImage;
	}
	
	internal override void Draw()
	{
		DrawImage(CurrentImage());
	}
	
	protected bool InTouchArea(Vector2 screenPoint)
	{
		Vector2 p = ScreenToLocal(screenPoint);
		if(hasTouchSize)
		{
			Vector2 c = LocalRect().center;
			return new Rect(c.x - touchSize.x / 2, c.y - touchSize.y / 2, touchSize.x, touchSize.y).Contains(p);
		}
		return LocalRect().Contains(p);
	}
	
	internal override bool TouchBegan(KWTouch touch)
	{
		if(!enable || !InTouchArea(touch.position))
		{
			return false;
		}
		pressed = true;
		return true;
	}
	
	internal override void TouchMoved(KWTouch touch)
	{
		pressed = enable && InTouchArea(touch.position);
	}
	
	internal override void TouchEnded(KWTouch touch, bool live)
	{
		pressed = false;
		if(live && enable && InTouchArea(touch.position))
		{
			Tapped();
		}
	}
	
	protected virtual void Tapped()
	{
		if(action != null)
		{
			action(this);
		}
	}
}
