using UnityEngine;

/// <summary>
/// One choice of a KWRadioButtonGroup: a tap checks it, unchecks the others of its group and then
/// calls action. Check() does the same without calling action.
/// </summary>
public class KWRadioButton : KWButton
{
	internal bool isChecked = false;
	
	public KWRadioButton(Texture off, Texture on)
		: base(off, on, null)
	{
	}
	
	public void Check()
	{
		KWRadioButtonGroup group = container as KWRadioButtonGroup;
		if(group != null)
		{
			group.CheckOnly(this);
		}
		isChecked = true;
	}
	
	protected override Texture CurrentImage()
	{
		return isChecked ? pressedImage : normalImage;
	}
	
	protected override void Tapped()
	{
		Check();
		base.Tapped();
	}
}
