using UnityEngine;

/// <summary>
/// An on/off switch: a tap flips isChecked and calls action. The touch area is the given size
/// centred on the image (drawn or not).
/// </summary>
public class KWCheckbox : KWButton
{
	public bool isChecked = false;
	
	// The on image is kept as the button's pressed image.
	public KWCheckbox(Vector2 touchSize, Texture off, Texture on, Texture disabled)
		: base(touchSize, off, on, disabled)
	{
	}
	
	protected override Texture CurrentImage()
	{
		if(!enable && disabledImage != null)
		{
			return disabledImage;
		}
		return isChecked ? pressedImage : normalImage;
	}
	
	protected override void Tapped()
	{
		isChecked = !isChecked;
		base.Tapped();
	}
}
