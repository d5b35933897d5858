using UnityEngine;

/// <summary>
/// Base of the KWGui2D widgets. Screen space has its origin at the top-left with y down.
/// localPosition is the anchor's place in the container; the anchor is a fraction of the widget's
/// size (top-left by default). Scale (negative mirrors) and rotation (degrees, clockwise on screen)
/// are applied about the anchor, and a container's transform, visibility and alpha apply to its
/// children.
/// </summary>
public class KWWidget
{
	public delegate void WidgetActionDelegate(KWWidget widget);
	public WidgetActionDelegate action;
	
	public Vector2 localPosition = Vector2.zero;
	public float localScaleX = 1.0f;
	public float localScaleY = 1.0f;
	public float localRotation = 0.0f;
	public bool visible = true;
	public float alpha = 1.0f;
	/// <summary>
	/// Draw order inside the container, higher on top. Equal values keep the order of adding.
	/// </summary>
	public int zOrder;
	
	protected Vector2 size = Vector2.zero;
	protected Vector2 anchorRatio = Vector2.zero;
	
	private KWPanel parent;
	internal int addSequence;
	
	public KWPanel container
	{
		get { return parent; }
	}
	
	internal void SetContainer(KWPanel panel)
	{
		parent = panel;
	}
	
	public void SetAnchorInRatio(Vector2 ratio)
	{
		anchorRatio = ratio;
	}
	
	public void MakeCenterAsAnchor()
	{
		anchorRatio = new Vector2(0.5f, 0.5f);
	}
	
	public Vector2 worldPosition
	{
		get
		{
			Vector2 pos;
			float sx, sy, rot;
			GetWorld(out pos, out sx, out sy, out rot);
			return pos;
		}
	}
	
	public float worldScaleY
	{
		get
		{
			Vector2 pos;
			float sx, sy, rot;
			GetWorld(out pos, out sx, out sy, out rot);
			return sy;
		}
	}
	
	/// <summary>
	/// True when the screen point (y down) lies on the widget's rect, scale and rotation included.
	/// </summary>
	public bool TouchPointInRect(Vector2 screenPoint)
	{
		return LocalRect().Contains(ScreenToLocal(screenPoint));
	}
	
	/// <summary>
	/// The widget's rect in its own units, measured from the anchor.
	/// </summary>
	protected Rect LocalRect()
	{
		return new Rect(-anchorRatio.x * size.x, -anchorRatio.y * size.y, size.x, size.y);
	}
	
	/// <summary>
	/// Screen place of the anchor, total scale and total rotation, through every container.
	/// </summary>
	internal void GetWorld(out Vector2 pos, out float sx, out float sy, out float rot)
	{
		if(parent == null)
		{
			pos = localPosition;
			sx = localScaleX;
			sy = localScaleY;
			rot = localRotation;
			return;
		}
		
		Vector2 ppos;
		float psx, psy, prot;
		parent.GetWorld(out ppos, out psx, out psy, out prot);
		pos = ppos + Rotate(new Vector2(localPosition.x * psx, localPosition.y * psy), prot);
		sx = psx * localScaleX;
		sy = psy * localScaleY;
		// A mirrored container turns its children the other way.
		rot = prot + (psx * psy < 0 ? -localRotation : localRotation);
	}
	
	internal float WorldAlpha()
	{
		return parent == null ? alpha : alpha * parent.WorldAlpha();
	}
	
	protected Vector2 ScreenToLocal(Vector2 screenPoint)
	{
		Vector2 pos;
		float sx, sy, rot;
		GetWorld(out pos, out sx, out sy, out rot);
		Vector2 d = Rotate(screenPoint - pos, -rot);
		if(sx == 0 || sy == 0)
		{
			return new Vector2(float.MaxValue, float.MaxValue);
		}
		return new Vector2(d.x / sx, d.y / sy);
	}
	
	static Vector2 Rotate(Vector2 v, float degrees)
	{
		if(degrees == 0)
		{
			return v;
		}
		float c = Mathf.Cos(degrees * Mathf.Deg2Rad);
		float s = Mathf.Sin(degrees * Mathf.Deg2Rad);
		return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
	}
	
	/// <summary>
	/// Draws part of a texture on a rect given in the widget's own units (from the anchor). uv is
	/// in Unity's texture coordinates (y up from the bottom).
	/// </summary>
	protected void DrawImage(Texture image, Rect rect, Rect uv)
	{
		if(image == null)
		{
			return;
		}
		
		Vector2 pos;
		float sx, sy, rot;
		GetWorld(out pos, out sx, out sy, out rot);
		
		float x = pos.x + rect.x * sx;
		float y = pos.y + rect.y * sy;
		float w = rect.width * sx;
		float h = rect.height * sy;
		// A negative scale draws the rect from its other edge with the texture coordinates flipped.
		if(w < 0)
		{
			x += w;
			w = -w;
			uv = new Rect(uv.x + uv.width, uv.y, -uv.width, uv.height);
		}
		if(h < 0)
		{
			y += h;
			h = -h;
			uv = new Rect(uv.x, uv.y + uv.height, uv.width, -uv.height);
		}
		
		GUI.color = new Color(1.0f, 1.0f, 1.0f, WorldAlpha());
		if(rot != 0)
		{
			Matrix4x4 saved = GUI.matrix;
			GUIUtility.RotateAroundPivot(rot, pos);
			GUI.DrawTextureWithTexCoords(new Rect(x, y, w, h), image, uv);
			GUI.matrix = saved;
		}
		else
		{
			GUI.DrawTextureWithTexCoords(new Rect(x, y, w, h), image, uv);
		}
	}
	
	/// <summary>
	/// Draws a whole texture at its own size about the anchor.
	/// </summary>
	protected void DrawImage(Texture image)
	{
		if(image != null)
		{
			DrawImage(image, new Rect(-anchorRatio.x * image.width, -anchorRatio.y * image.height, image.width, image.height), new Rect(0, 0, 1, 1));
		}
	}
	
	internal virtual void Draw()
	{
	}
	
	/// <summary>
	/// Offers a beginning touch; returns the widget that took it, or null.
	/// </summary>
	internal virtual KWWidget OfferTouch(KWTouch touch)
	{
		return TouchBegan(touch) ? this : null;
	}
	
	/// <summary>
	/// A touch began on this widget. Returning true makes the widget own the touch until it ends.
	/// </summary>
	internal virtual bool TouchBegan(KWTouch touch)
	{
		return false;
	}
	
	internal virtual void TouchMoved(KWTouch touch)
	{
	}
	
	/// <summary>
	/// The owned touch ended. live is false when the widget can no longer be touched (hidden,
	/// removed or under a popup), and then no action may run.
	/// </summary>
	internal virtual void TouchEnded(KWTouch touch, bool live)
	{
	}
}
