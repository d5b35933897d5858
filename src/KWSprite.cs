using UnityEngine;

/// <summary>
/// A plain image. A null image draws nothing.
/// </summary>
public class KWSprite : KWWidget
{
	private Texture image;
	
	public KWSprite(Texture image)
	{
		SetImage(image);
	}
	
	public void SetImage(Texture image)
	{
		this.image = image;
		size = image != null ? new Vector2(image.width, image.height) : Vector2.zero;
	}
	
	internal override void Draw()
	{
		DrawImage(image);
	}
}
