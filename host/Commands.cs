// The host's commands: frames, taps, drags, keys, messages from native code, Tapjoy credits and
// the dump of what was drawn. Tests drive the game through the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.StandIn;

public static class Commands
{
	public static bool Run(string line)
	{
		string[] w = line.Split(' ');
		switch (w[0])
		{
			case "frames": Runtime.Frames(int.Parse(w[1])); return true;
			case "tap": Tap(F(w[1]), F(w[2])); return true;
			case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), w.Length > 5 ? int.Parse(w[5]) : 10); return true;
			case "key":
				if (w[1] != "escape") return false;
				Device.PressKey(KeyCode.Escape);
				Runtime.Frame();
				return true;
			case "send":
				string[] parts = line.Split(new[] { ' ' }, 4);
				if (parts[1] == "UnityGameObjectReceiver" || parts[1] == "KWAppleIAPObject")
				{
					Console.WriteLine("refused: billing answers come only from the billing stand-ins");
					return true;
				}
				Runtime.QueueMessage(parts[1], parts[2], parts.Length > 3 ? parts[3] : "");
				Runtime.Frame();
				return true;
			case "tapjoy-credit": TapjoyPlugin.CreditCompletedOffer(int.Parse(w[1])); Runtime.Frame(); return true;
			case "dump": Dump(); return true;
		}
		return false;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>A finger down on one frame and up on the next, at a GUI point (y down).</summary>
	public static void Tap(float x, float y)
	{
		Device.SetTouches(Device.TouchAt(0, TouchPhase.Began, x, y));
		Runtime.Frame();
		Device.SetTouches(Device.TouchAt(0, TouchPhase.Ended, x, y));
		Runtime.Frame();
	}

	/// <summary>Down at the first point, moved in even steps over the given frames, up at the last.
	/// On the editor the mouse moves along.</summary>
	public static void Drag(float x1, float y1, float x2, float y2, int steps)
	{
		Device.SetTouches(Device.TouchAt(0, TouchPhase.Began, x1, y1));
		Runtime.Frame();
		float dx = (x2 - x1) / steps, dy = (y2 - y1) / steps;
		for (int i = 1; i <= steps; i++)
		{
			Device.SetTouches(Device.TouchAt(0, TouchPhase.Moved, x1 + dx * i, y1 + dy * i, dx, dy));
			Device.MoveMouse(dx, -dy);
			Runtime.Frame();
		}
		Device.SetTouches(Device.TouchAt(0, TouchPhase.Ended, x2, y2));
		Runtime.Frame();
	}

	/// <summary>Prints the last frame's draws; the glyphs of a label are read back through the
	/// font's table and printed as one text line.</summary>
	public static void Dump()
	{
		foreach (Drawn d in Drawing())
		{
			string what = d.text != null ? "text \"" + d.text.Replace("\n", "\\n") + "\"" : string.IsNullOrEmpty(d.texture) ? "(unnamed texture)" : d.texture;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} at {1:0.#},{2:0.#} size {3:0.#}x{4:0.#}{5}{6}",
				what, d.rect.x, d.rect.y, d.rect.width, d.rect.height,
				d.alpha < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", d.alpha) : "",
				Math.Abs(d.rotation) > 0.01f ? string.Format(CultureInfo.InvariantCulture, " rotated {0:0.#}", d.rotation) : ""));
		}
	}

	public class Drawn
	{
		public string texture, text;
		public Rect rect;
		public float alpha, rotation;
	}

	/// <summary>The last frame's draws, with each run of glyphs from one font joined into a text.</summary>
	public static List<Drawn> Drawing()
	{
		List<Drawn> list = new List<Drawn>();
		Drawn last = null;
		Rect glyph = new Rect();
		foreach (GUIRecord.Draw d in GUIRecord.Draws)
		{
			KWFont font;
			char c = d.texture != null && Scenes.Fonts.TryGetValue(d.texture, out font) ? Glyph(font, d.texCoords) : '\0';
			// A glyph continues the text when it follows on the same line (a gap under a line's
			// height is a space) or starts the next line further left; anything else is a new label.
			bool sameLine = Mathf.Abs(d.rect.y - glyph.y) < 1 && d.rect.x > glyph.xMax - 1 && d.rect.x - glyph.xMax < glyph.height;
			bool nextLine = Mathf.Abs(d.rect.y - glyph.yMax) < 1 && d.rect.x < glyph.x;
			if (c != '\0' && last != null && last.texture == d.texture && last.text != null && (sameLine || nextLine))
			{
				last.text += nextLine ? "\n" : d.rect.x > glyph.xMax + 1 ? " " : "";
				last.text += c;
				glyph = d.rect;
				last.rect = Rect.MinMaxRect(Mathf.Min(last.rect.xMin, d.rect.xMin), Mathf.Min(last.rect.yMin, d.rect.yMin), Mathf.Max(last.rect.xMax, d.rect.xMax), Mathf.Max(last.rect.yMax, d.rect.yMax));
				continue;
			}
			last = new Drawn { texture = d.texture, text = c != '\0' ? c.ToString() : d.text, rect = d.rect, alpha = d.alpha, rotation = d.rotation };
			glyph = d.rect;
			list.Add(last);
		}
		return list;
	}

	static char Glyph(KWFont font, Rect tc)
	{
		int x = Mathf.RoundToInt(tc.x * font.texture.width);
		int y = Mathf.RoundToInt((1 - tc.y) * font.texture.height) - font.lineHeight;
		int w = Mathf.RoundToInt(tc.width * font.texture.width);
		for (int c = 33; c < 127; c++)
			if (font.asciiMap[c].x == x && font.asciiMap[c].y == y && font.asciiMap[c].width == w) return (char)c;
		return '?';
	}
}
