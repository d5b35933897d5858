// Stand-in for Unity's Input: touches, keys and mouse axes of the current frame. The host feeds
// them through UnityEngine.StandIn.Device before each frame; a frame without input has none.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27, Space = 32, Menu = 319 }

	public struct Touch
	{
		public int fingerId { get; set; }
		/// <summary>Screen point in Unity's screen space: origin bottom-left, y up.</summary>
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Vector2 mouseDelta;
		internal static Touch[] pendingTouches;
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static Vector2 pendingMouseDelta;

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>"Mouse X"/"Mouse Y": the mouse movement of this frame, 0.1 per pixel as Unity's
		/// default axis sensitivity.</summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X") return mouseDelta.x * 0.1f;
			if (axisName == "Mouse Y") return mouseDelta.y * 0.1f;
			return 0.0f;
		}

		internal static void BeginFrame()
		{
			current = pendingTouches ?? new Touch[0];
			pendingTouches = null;
			keysDown.Clear();
			keysDown.UnionWith(pendingKeys);
			pendingKeys.Clear();
			mouseDelta = pendingMouseDelta;
			pendingMouseDelta = Vector2.zero;
		}
		internal static void Reset()
		{
			current = new Touch[0];
			pendingTouches = null;
			keysDown.Clear();
			pendingKeys.Clear();
			mouseDelta = pendingMouseDelta = Vector2.zero;
		}
	}
}

namespace UnityEngine.StandIn
{
	/// <summary>The device's input for the next frame, fed by the host or a test.</summary>
	public static class Device
	{
		/// <summary>A touch in GUI screen space (origin top-left, y down), as the host's commands
		/// and the GUI dump give it; stored in Unity's y-up screen space.</summary>
		public static Touch TouchAt(int fingerId, TouchPhase phase, float x, float yDown, float dx = 0, float dy = 0)
		{
			Touch t = new Touch();
			t.fingerId = fingerId;
			t.phase = phase;
			t.position = new Vector2(x, Screen.height - yDown);
			t.deltaPosition = new Vector2(dx, -dy);
			t.deltaTime = 1.0f / 30.0f;
			return t;
		}
		public static void SetTouches(params Touch[] touches) { Input.pendingTouches = touches; }
		public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }
		public static void MoveMouse(float dx, float dy) { Input.pendingMouseDelta = new Vector2(dx, dy); }
	}
}
