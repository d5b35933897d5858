// Stand-in for the Unity player loop. Not a Unity type: the host (host/) and the tests drive the
// game through it. It keeps the scene's objects, runs one frame at a time (messages, input, Start,
// FixedUpdate with rigidbodies, Update, Invoke, coroutines, LateUpdate, OnRenderImage, OnGUI,
// destroys, scene switch), loads the scenes the host registers and prints what the stand-ins do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Runtime
	{
		/// <summary>Where every log line goes; the host prints, tests may capture.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Exceptions thrown by game scripts during this run (Unity logs them and goes on).</summary>
		public static readonly List<string> Errors = new List<string>();

		// Settings the host fills in from its options.
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static SystemLanguage Language = SystemLanguage.English;
		public static string DeviceModel = "StandInPhone";
		public static int ScreenWidth = 960, ScreenHeight = 640;
		public static string DataPath = ".";

		public static string CurrentScene { get; private set; }
		internal static int FrameIndex { get; private set; }
		public static bool QuitRequested { get; private set; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<string[]> messages = new List<string[]>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int deferDepth;
		static string pendingScene;
		static AsyncOperation pendingLoad;
		static float fixedAccumulator;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due; }

		static Runtime() { NativeBridge.Init(); }

		public static void Log(string channel, string text) { Output("[" + channel + "] " + text); }

		/// <summary>A message from native or Java code, delivered at the start of the next frame.</summary>
		public static void QueueMessage(string objectName, string method, string arg) { messages.Add(new[] { objectName, method, arg }); }

		public static void RegisterScene(string name, Action build)
		{
			if (!sceneBuilders.ContainsKey(name)) sceneNames.Add(name);
			sceneBuilders[name] = build;
		}

		/// <summary>Loads a scene now, as the player does with the first scene.</summary>
		public static void LoadScene(string name) { SwitchScene(name); }

		/// <summary>Builds objects the way a scene file does: Awake runs once all are made and their
		/// fields are set.</summary>
		public static void Build(Action build)
		{
			BeginDeferAwake();
			try { build(); }
			finally { EndDeferAwake(); }
		}

		/// <summary>Starts a clean world: no objects, time zero, no input, no queued messages.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); messages.Clear(); destroys.Clear(); pendingAwake.Clear(); invokes.Clear(); Errors.Clear();
			deferDepth = 0; pendingScene = null; pendingLoad = null; fixedAccumulator = 0; CurrentScene = null; QuitRequested = false;
			Time.Reset(); Input.Reset(); GUI.Reset(); Resources.Reset(); Random.Reset();
			AndroidBilling.Reset(); Social.Reset(); NativeBridge.Reset(); GraphicsLog.Reset();
		}

		public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }

		public static void Frame()
		{
			List<string[]> batch = new List<string[]>(messages);
			messages.Clear();
			foreach (string[] m in batch) Deliver(m[0], m[1], m[2]);

			Input.BeginFrame();
			// Each frame is given a fixed 1/30 s here, whereas Unity's deltaTime follows the real
			// length of each frame.
			Time.Advance(1.0f / 30.0f);
			FrameIndex++;

			foreach (MonoBehaviour b in Behaviours())
			{
				if (Live(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}

			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "FixedUpdate", null);
				foreach (GameObject go in Objects())
				{
					Rigidbody body = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
					if (body != null) body.StepPhysics(Time.fixedDeltaTime);
				}
				Time.inFixedStep = false;
				StepCoroutines(true, false);
			}

			foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "Update", null);
			RunInvokes();
			StepCoroutines(false, false);
			foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "LateUpdate", null);

			foreach (GameObject go in Objects())
			{
				Camera cam = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
				if (cam == null || !cam.enabled) continue;
				RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
				source.name = "CameraTarget";
				foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
					if (Live(b)) Call(b, "OnRenderImage", new object[] { source, null });
			}

			GUI.BeginFrame();
			// OnGUI runs once per started behaviour per frame here. Unity calls it at least twice
			// a frame, for layout and repaint, and again for each input event.
			foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) { GUI.BeginCall(); Call(b, "OnGUI", null); }
			StepCoroutines(false, true);

			for (int i = 0; i < destroys.Count; i++)
			{
				if (destroys[i].Value > Time.time) continue;
				Object o = destroys[i].Key;
				destroys.RemoveAt(i--);
				if (o) DestroyNow(o);
			}
			if (pendingScene != null) SwitchScene(pendingScene);
		}

		// ---- objects and lifecycle (used by Core.cs) ----

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> Objects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in objects) if (!go.destroyed) live.Add(go);
			return live;
		}
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
				foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}
		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

		internal static void BeginDeferAwake() { deferDepth++; }
		internal static void EndDeferAwake()
		{
			if (--deferDepth > 0) return;
			List<Behaviour> batch = new List<Behaviour>(pendingAwake);
			pendingAwake.Clear();
			foreach (Behaviour b in batch) Sync(b);
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is Behaviour)) return;
			if (deferDepth > 0) pendingAwake.Add((Behaviour)c);
			else Sync((Behaviour)c);
		}

		/// <summary>Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's
		/// activity and its enabled flag.</summary>
		internal static void Sync(Behaviour b)
		{
			if (b.destroyed || pendingAwake.Contains(b)) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour) Call((MonoBehaviour)b, "Awake", null);
			}
			bool live = active && b.enabled && b.awoken && !b.destroyed;
			if (live && !b.onEnableCalled)
			{
				b.onEnableCalled = true;
				if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnEnable", null);
			}
			else if (!live && b.onEnableCalled)
			{
				b.onEnableCalled = false;
				if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable", null);
			}
			if (!active && b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
		}

		internal static void ActivationChanged(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is Behaviour) Sync((Behaviour)c);
			foreach (Transform child in go.transform) ActivationChanged(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.destroyed = true;
				go.transform.destroyed = true;
				go.transform.SetParentLocal(null);
				objects.Remove(go);
				return;
			}
			Behaviour b = obj as Behaviour;
			if (b != null && !b.destroyed)
			{
				if (b.onEnableCalled) { b.onEnableCalled = false; if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable", null); }
				if (b.awoken && b is MonoBehaviour) Call((MonoBehaviour)b, "OnDestroy", null);
				if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
			}
			Component comp = obj as Component;
			if (comp != null && !(comp is Transform)) comp.gameObject.components.Remove(comp);
			obj.destroyed = true;
		}

		// ---- messages ----

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 2) { m = mi; break; }
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message method by name, as Unity does: private or public, with the
		/// argument when it takes one. An IEnumerator result starts a coroutine.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			int n = m.GetParameters().Length;
			object[] args = arg is object[] && n == 2 ? (object[])arg : n == 1 ? new[] { arg } : null;
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { ReportException(e.InnerException); }
			catch (Exception e) { ReportException(e); }
			return true;
		}

		internal static void ReportException(Exception e)
		{
			string first = e.GetType().Name + ": " + e.Message;
			Errors.Add(first + "\n" + e.StackTrace);
			Log("error", first);
		}

		static void Deliver(string objectName, string method, string arg)
		{
			foreach (GameObject go in Objects())
			{
				if (go.name == objectName)
				{
					go.SendMessage(method, arg);
					return;
				}
			}
			Log("log", "message " + method + " for missing object " + objectName + " dropped");
		}

		// ---- Invoke and coroutines ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				if (Time.time < e.due) continue;
				invokes.Remove(e);
				Call(e.owner, e.method, null);
			}
		}

		static void StepCoroutines(bool fixedStep, bool endOfFrame)
		{
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine co in b.coroutines.ToArray())
					if (!co.done && co.Ready(fixedStep, endOfFrame)) co.Step();
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(string name)
		{
			pendingScene = name;
			pendingLoad = new AsyncOperation();
			return pendingLoad;
		}
		internal static string SceneName(int index) { return index >= 0 && index < sceneNames.Count ? sceneNames[index] : "#" + index; }

		static void SwitchScene(string name)
		{
			AsyncOperation load = pendingLoad;
			pendingScene = null;
			pendingLoad = null;
			foreach (GameObject go in Objects())
				if (go.transform.parent == null && (go.hideFlags & HideFlags.DontSave) == 0) DestroyNow(go);
			CurrentScene = name;
			Action build;
			if (sceneBuilders.TryGetValue(name, out build))
			{
				Log("scene", name);
				Build(build);
			}
			else Log("scene", name + " (not built by the host: empty)");
			if (load != null) load.isDone = true;
		}

		internal static void Quit()
		{
			Log("quit", "Application.Quit");
			QuitRequested = true;
		}
	}
}
