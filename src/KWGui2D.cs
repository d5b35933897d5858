using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of a screen's 2D GUI. Draw() is called from OnGUI and Update() from a MonoBehaviour's
/// Update. Update stores this frame's touches in touchCount/touches (screen space, origin top-left,
/// y down) and then drives the widgets: a touch that begins is offered to the widgets topmost
/// first, and the one that takes it gets its moves and its end. While a popup is visible only the
/// topmost visible popup's widgets are offered touches.
/// </summary>
public class KWGui2D
{
	public static int touchCount = 0;
	public static KWTouch[] touches = new KWTouch[0];
	
	private KWPanel root = new KWPanel();
	// The widget that took each finger's touch.
	private Dictionary<int, KWWidget> owners = new Dictionary<int, KWWidget>();
	
	public void AddWidget(KWWidget widget, int zOrder)
	{
		root.AddWidget(widget, zOrder);
	}
	
	public void RemoveWidget(KWWidget widget)
	{
		root.RemoveWidget(widget);
	}
	
	public void Draw()
	{
		Color savedColor = GUI.color;
		Matrix4x4 savedMatrix = GUI.matrix;
		root.Draw();
		GUI.color = savedColor;
		GUI.matrix = savedMatrix;
	}
	
	public void Update()
	{
		Touch[] input = Input.touches;
		KWTouch[] frameTouches = new KWTouch[input.Length];
		for(int i = 0; i < input.Length; i++)
		{
			// Unity's screen space has y up from the bottom.
			frameTouches[i].fingerId = input[i].fingerId;
			frameTouches[i].phase = input[i].phase;
			frameTouches[i].position = new Vector2(input[i].position.x, Screen.height - input[i].position.y);
			frameTouches[i].deltaPosition = new Vector2(input[i].deltaPosition.x, -input[i].deltaPosition.y);
			frameTouches[i].deltaTime = input[i].deltaTime;
		}
		touches = frameTouches;
		touchCount = frameTouches.Length;
		
		foreach(KWTouch touch in frameTouches)
		{
			DriveTouch(touch);
		}
	}
	
	private void DriveTouch(KWTouch touch)
	{
		KWWidget owner;
		owners.TryGetValue(touch.fingerId, out owner);
		
		if(touch.phase == TouchPhase.Began)
		{
			// A finger that begins again has lost its old touch.
			if(owner != null)
			{
				owners.Remove(touch.fingerId);
				owner.TouchEnded(touch, false);
			}
			KWWidget taker = ActivePanel().OfferTouch(touch);
			if(taker != null)
			{
				owners[touch.fingerId] = taker;
			}
		}
		else if(owner != null)
		{
			if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				owner.TouchMoved(touch);
			}
			else
			{
				owners.Remove(touch.fingerId);
				owner.TouchEnded(touch, touch.phase == TouchPhase.Ended && IsLive(owner));
			}
		}
	}
	
	/// <summary>
	/// The topmost visible popup, or the root when none is visible.
	/// </summary>
	private KWPanel ActivePanel()
	{
		KWPopupPanel popup = root.TopPopup(null);
		return popup != null ? (KWPanel)popup : root;
	}
	
	/// <summary>
	/// True when the widget is still in this GUI, visible all the way up, and inside the active
	/// panel.
	/// </summary>
	private bool IsLive(KWWidget widget)
	{
		KWPanel active = ActivePanel();
		bool inActive = false;
		KWWidget w = widget;
		while(true)
		{
			if(!w.visible)
			{
				return false;
			}
			if(w == active)
			{
				inActive = true;
			}
			if(w.container == null)
			{
				return w == root && inActive;
			}
			w = w.container;
		}
	}
}
