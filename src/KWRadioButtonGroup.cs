/// <summary>
/// A panel whose KWRadioButton children are checked one at a time.
/// </summary>
public class KWRadioButtonGroup : KWPanel
{
	internal void CheckOnly(KWRadioButton button)
	{
		foreach(KWWidget widget in children)
		{
			KWRadioButton radio = widget as KWRadioButton;
			if(radio != null)
			{
				radio.isChecked = (radio == button);
			}
		}
	}
}
