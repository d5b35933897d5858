// Stand-in for Unity's immediate-mode GUI. Nothing is rasterised: each draw call of a frame's
// OnGUI is recorded (texture name, screen rect after GUI.matrix, alpha of GUI.color, texture
// coordinates, label text) in UnityEngine.StandIn.GUIRecord.Draws for the host's dump and the tests.
// GUIStyle.CalcSize measures text as a fixed-width font.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawTexture(Rect position, Texture image) { Record(position, image, new Rect(0, 0, 1, 1), null); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Record(position, image, texCoords, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record(position, null, new Rect(0, 0, 1, 1), text); }

		static void Record(Rect position, Texture image, Rect texCoords, string text)
		{
			if (image == null && text == null) return;
			// The rect records the screen area the transformed corners span.
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			foreach (Vector3 corner in new[] { new Vector3(position.xMin, position.yMin, 0), new Vector3(position.xMax, position.yMin, 0), new Vector3(position.xMin, position.yMax, 0), new Vector3(position.xMax, position.yMax, 0) })
			{
				Vector3 p = matrix.MultiplyPoint3x4(corner);
				xMin = Mathf.Min(xMin, p.x); yMin = Mathf.Min(yMin, p.y); xMax = Mathf.Max(xMax, p.x); yMax = Mathf.Max(yMax, p.y);
			}
			GUIRecord.Draw d = new GUIRecord.Draw();
			d.texture = image == null ? null : image.name;
			d.rect = Rect.MinMaxRect(xMin, yMin, xMax, yMax);
			d.alpha = color.a;
			d.texCoords = texCoords;
			d.text = text;
			d.rotation = Mathf.Atan2(matrix.m10, matrix.m00) * Mathf.Rad2Deg;
			GUIRecord.Draws.Add(d);
		}

		internal static void BeginFrame() { GUIRecord.Draws.Clear(); }
		internal static void BeginCall() { color = Color.white; matrix = Matrix4x4.identity; }
		internal static void Reset() { BeginFrame(); BeginCall(); }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		/// <summary>The stand-in's fixed-width font: every character is this wide and a line this high.</summary>
		public const int CharWidth = 10, LineHeight = 20;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public bool wordWrap;

		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest * CharWidth, lines.Length * LineHeight);
		}
	}
}

namespace UnityEngine.StandIn
{
	public static class GUIRecord
	{
		public struct Draw
		{
			public string texture;
			public Rect rect;
			public float alpha;
			public Rect texCoords;
			public string text;
			public float rotation;
		}
		/// <summary>The draw calls of the last frame's OnGUI, in order.</summary>
		public static readonly List<Draw> Draws = new List<Draw>();
	}
}
