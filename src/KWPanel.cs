using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A container of widgets. Its position, scale, rotation, visibility and alpha apply to its
/// children, which are drawn in zOrder.
/// </summary>
public class KWPanel : KWWidget
{
	internal List<KWWidget> children = new List<KWWidget>();
	private static int addCount = 0;
	
	public void AddWidget(KWWidget widget, int zOrder)
	{
		if(widget.container != null)
		{
			widget.container.RemoveWidget(widget);
		}
		widget.zOrder = zOrder;
		widget.addSequence = ++addCount;
		widget.SetContainer(this);
		children.Add(widget);
	}
	
	public void RemoveWidget(KWWidget widget)
	{
		if(widget != null && children.Remove(widget))
		{
			widget.SetContainer(null);
		}
	}
	
	/// <summary>
	/// A copy of the children in draw order, so callbacks may change the panel meanwhile.
	/// </summary>
	internal List<KWWidget> SortedChildren()
	{
		List<KWWidget> list = new List<KWWidget>(children);
		list.Sort(delegate(KWWidget a, KWWidget b)
		{
			return a.zOrder != b.zOrder ? a.zOrder.CompareTo(b.zOrder) : a.addSequence.CompareTo(b.addSequence);
		});
		return list;
	}
	
	internal override void Draw()
	{
		foreach(KWWidget widget in SortedChildren())
		{
			if(widget.visible)
			{
				widget.Draw();
			}
		}
	}
	
	internal override KWWidget OfferTouch(KWTouch touch)
	{
		// Topmost first.
		List<KWWidget> list = SortedChildren();
		for(int i = list.Count - 1; i >= 0; i--)
		{
			if(list[i].visible)
			{
				KWWidget taker = list[i].OfferTouch(touch);
				if(taker != null)
				{
					return taker;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// The last visible popup in draw order in this panel (itself included), or top if none.
	/// </summary>
	internal KWPopupPanel TopPopup(KWPopupPanel top)
	{
		if(this is KWPopupPanel)
		{
			top = (KWPopupPanel)this;
		}
		foreach(KWWidget widget in SortedChildren())
		{
			if(widget.visible && widget is KWPanel)
			{
				top = ((KWPanel)widget).TopPopup(top);
			}
		}
		return top;
	}
}
