// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException) and
// for the Java side it reaches: the game's activity com.brivaren.kwgameboxunity.KWGameBoxUnityActivity
// (Flurry, Chartboost, web view, camera and Google Play billing) and UnityPlayer.currentActivity.
// Service calls are logged on the "android" channel as `method("text", 12)`. The camera writes a blank
// PNG and answers "KWImagePickerObject"; billing answers "UnityGameObjectReceiver" through Unity
// messages: supported at init, a purchase unpaid unless a test set AndroidBilling.PaysForTests.
// An unknown class, method or field throws AndroidJavaException, as Unity does. Off Android there is
// no Java VM: calls are logged as not called and return default values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		// A class reference (AndroidJavaClass) rather than an instance of the class.
		readonly bool isClass;
		bool disposed;

		internal AndroidJavaObject(string className, bool isClass)
		{
			if (JavaSide.Present && !JavaSide.IsKnownClass(className)) {
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
			this.className = className;
			this.isClass = isClass;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, false, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, true, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			CheckAlive();
			if (!JavaSide.Present) {
				return default(FieldType);
			}
			return (FieldType)JavaSide.GetStatic(className, fieldName, typeof(FieldType));
		}

		public void Dispose()
		{
			disposed = true;
		}

		void Invoke(string methodName, bool isStatic, object[] args)
		{
			CheckAlive();
			if (!JavaSide.Present) {
				Runtime.Log("android", "no Java VM on this platform, not called: " + JavaSide.Describe(methodName, args ?? new object[0]));
				return;
			}
			// An instance call on a class reference would reach java.lang.Class, which has none of these.
			if (isClass && !isStatic) {
				throw JavaSide.NoSuchMethod("java.lang.Class", methodName, false, args);
			}
			JavaSide.Invoke(className, methodName, isStatic, args ?? new object[] { null });
		}

		void CheckAlive()
		{
			if (disposed) {
				throw new ObjectDisposedException("AndroidJavaObject " + className);
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
		}
	}
}

namespace UnityEngine.StandIn
{
	/// <summary>How the Google Play billing stand-in answers. Runtime.Reset restores the defaults.</summary>
	public static class AndroidBilling
	{
		/// <summary>Init answers OnBillingSupported "true"; false makes it answer "false".</summary>
		public static bool BillingSupported = true;

		/// <summary>Only a test sets this: purchases then answer paid (OnPurchaseResponse, PURCHASED).</summary>
		public static bool PaysForTests;

		internal static void Reset()
		{
			BillingSupported = true;
			PaysForTests = false;
		}
	}

	/// <summary>The Java side: the game's activity and UnityPlayer.</summary>
	internal static class JavaSide
	{
		internal const string ActivityClass = "com.brivaren.kwgameboxunity.KWGameBoxUnityActivity";
		internal const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
		const string Receiver = "UnityGameObjectReceiver";

		sealed class JavaMethod
		{
			public string name;
			public bool isStatic;
			public Type[] parameters;
			public Action<object[]> body;
		}

		static readonly List<JavaMethod> activityMethods = new List<JavaMethod>();

		static JavaSide()
		{
			Type s = typeof(string);
			Static("startFlurrySession", s);
			Static("flurryLogEvent", s);
			Static("flurryLogEventWithParams", s, s);
			Static("flurryLogTimedEvent", s);
			Static("flurryLogTimedEventWithParams", s, s);
			Static("flurryEndTimedEvent", s);
			Static("flurryEndTimedEventWithParams", s, s);
			Static("chartBoostInit", s, s);
			Static("chartBooostShowInterstitial");
			Static("chartBooostShowInterstitial", s);
			Static("chartBooostCacheInterstitial");
			Static("chartBooostCacheInterstitial", s);
			Static("chartBoostShowMoreApps");
			Static("chartBoostCacheMoreApps");
			Static("webViewOpenURL", s, typeof(int));
			Add("TakePhoto", true, TakePhoto, s);
			Add("initInAppBilling", false, args => Runtime.QueueMessage(Receiver, "OnBillingSupported", AndroidBilling.BillingSupported ? "true" : "false"), s);
			Add("stopInAppBilling", false, null);
			Add("purchaseItem", false, PurchaseItem, s);
		}

		static void Static(string name, params Type[] parameters)
		{
			Add(name, true, null, parameters);
		}

		static void Add(string name, bool isStatic, Action<object[]> body, params Type[] parameters)
		{
			activityMethods.Add(new JavaMethod { name = name, isStatic = isStatic, parameters = parameters, body = body });
		}

		internal static bool Present
		{
			get { return Application.platform == RuntimePlatform.Android; }
		}

		internal static bool IsKnownClass(string className)
		{
			return className == ActivityClass || className == UnityPlayerClass;
		}

		internal static object GetStatic(string className, string fieldName, Type fieldType)
		{
			if (className == UnityPlayerClass && fieldName == "currentActivity" && fieldType == typeof(AndroidJavaObject)) {
				return new AndroidJavaObject(ActivityClass, false);
			}
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field '" + fieldName + "' of type " + fieldType.Name + " in class " + className);
		}

		internal static void Invoke(string className, string methodName, bool isStatic, object[] args)
		{
			if (className == ActivityClass) {
				foreach (JavaMethod m in activityMethods) {
					if (m.name == methodName && m.isStatic == isStatic && Matches(m.parameters, args)) {
						Runtime.Log("android", Describe(methodName, args));
						if (m.body != null) {
							m.body(args);
						}
						return;
					}
				}
			}
			throw NoSuchMethod(className, methodName, isStatic, args);
		}

		internal static AndroidJavaException NoSuchMethod(string className, string methodName, bool isStatic, object[] args)
		{
			var types = new List<string>();
			foreach (object a in args ?? new object[0]) {
				types.Add(a == null ? "null" : a.GetType().Name);
			}
			return new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method " + methodName
				+ "(" + string.Join(", ", types) + ") returning void in class " + className);
		}

		static bool Matches(Type[] parameters, object[] args)
		{
			if (parameters.Length != args.Length) {
				return false;
			}
			for (int i = 0; i < args.Length; i++) {
				bool fits = args[i] == null ? !parameters[i].IsValueType : parameters[i] == args[i].GetType();
				if (!fits) {
					return false;
				}
			}
			return true;
		}

		internal static string Describe(string methodName, object[] args)
		{
			var sb = new StringBuilder(methodName).Append('(');
			for (int i = 0; i < args.Length; i++) {
				if (i > 0) {
					sb.Append(", ");
				}
				if (args[i] is string) {
					sb.Append('"').Append((string)args[i]).Append('"');
				} else {
					sb.Append(args[i] == null ? "null" : Convert.ToString(args[i], System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return sb.Append(')').ToString();
		}

		// The camera: the photo taken is a blank 128x128 picture, saved where the game reads it.
		static void TakePhoto(object[] args)
		{
			string path = Runtime.DataPath + "/kwimagepicker.png";
			Directory.CreateDirectory(Runtime.DataPath);
			File.WriteAllBytes(path, new Texture2D(128, 128).EncodeToPNG());
			Runtime.QueueMessage("KWImagePickerObject", "ImagePickerMessageReceiverAndroid", path);
		}

		static void PurchaseItem(object[] args)
		{
			string productId = (string)args[0];
			if (AndroidBilling.PaysForTests) {
				Runtime.QueueMessage(Receiver, "OnPurchaseResponse",
					"{\"productId\": \"" + JsonEscape(productId) + "\", \"purchaseState\": \"PURCHASED\"}");
			} else {
				Runtime.QueueMessage(Receiver, "OnRequestPurchaseResponse", "RESULT_USER_CANCELED");
			}
		}

		static string JsonEscape(string s)
		{
			var sb = new StringBuilder();
			foreach (char c in s ?? "") {
				if (c == '"' || c == '\\') {
					sb.Append('\\').Append(c);
				} else if (c < ' ') {
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				} else {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
