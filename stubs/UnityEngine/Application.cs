// Stand-in for Unity's Application, SystemInfo, Screen, Time and Debug. Values the device would
// give come from UnityEngine.StandIn.Runtime, which the host sets from its options.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Runtime.Platform; } }
		public static SystemLanguage systemLanguage { get { return Runtime.Language; } }
		public static string persistentDataPath { get { return Runtime.DataPath; } }
		/// <summary>
		/// Unity gives a separate cache folder here. This stub returns the same path as
		/// persistentDataPath, so cached files and saved files share one folder.
		/// </summary>
		public static string temporaryCachePath { get { return Runtime.DataPath; } }
		public static int targetFrameRate { get; set; }

		/// <summary>The scene switches at the end of the frame.</summary>
		public static void LoadLevel(string name) { Runtime.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Runtime.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Runtime.RequestLoad(Runtime.SceneName(index)); }

		/// <summary>
		/// Unity opens the URL in the system browser. This stub only logs it under "url".
		/// </summary>
		public static void OpenURL(string url) { Runtime.Log("url", url); }
		public static void Quit() { Runtime.Quit(); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Runtime.DeviceModel; } }
		public static string deviceUniqueIdentifier { get { return "standin-" + Runtime.DeviceModel; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}

	public static class Screen
	{
		public static int width { get { return Runtime.ScreenWidth; } }
		public static int height { get { return Runtime.ScreenHeight; } }
		/// <summary>0: the stand-in device does not report its density.</summary>
		public static float dpi { get { return 0.0f; } }
	}

	public static class Time
	{
		static float m_deltaTime;
		public static float time { get; private set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : m_deltaTime; } }
		public static float timeScale { get; set; } = 1.0f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static bool inFixedStep;

		internal static void Advance(float frame)
		{
			m_deltaTime = frame * timeScale;
			time += m_deltaTime;
		}
		internal static void Reset()
		{
			time = 0; m_deltaTime = 0; timeScale = 1.0f; fixedDeltaTime = 0.02f; inFixedStep = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Runtime.Log("log", message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Runtime.Log("error", message == null ? "Null" : message.ToString()); }
	}
}
