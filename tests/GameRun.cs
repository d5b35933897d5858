// Starts the game in this test process as the host does: a clean engine stand-in, the game's
// singletons forgotten (a new start of the app), the host's scenes, a fresh data folder.
// Config and the stand-ins hold global state, so the tests never run in parallel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun
{
	public readonly List<string> Output = new List<string>();
	public readonly string DataPath;

	public GameRun(string scene = Scenes.Loading, RuntimePlatform platform = RuntimePlatform.Android, string dataPath = null)
	{
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Runtime.Reset();
		Runtime.Output = Output.Add;
		Runtime.Platform = platform;
		Runtime.Language = SystemLanguage.English;
		Runtime.DeviceModel = "StandInPhone";
		Runtime.ScreenWidth = 960;
		Runtime.ScreenHeight = 640;
		Runtime.DataPath = DataPath;
		ForgetGameState();
		Scenes.RegisterAll();
		Runtime.LoadScene(scene);
	}

	/// <summary>What a new start of the app clears: the game's static singletons and caches.</summary>
	public static void ForgetGameState()
	{
		SetStatic(typeof(Config), "singleton", null);
		SetStatic(typeof(MySocial), "singleton", null);
		SetStatic(typeof(AndroidPurchases), "instance", null);
		SetStatic(typeof(KWFlurry), "sessionStarted", false);
		Array.Clear((Array)typeof(KWConfig).GetField("configGroupList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
		KWAppleIAP.supportGooglePlay = true;
		KWTapJoy.tapJoyPoints = 0;
		TapjoyPlugin.Reset();
		MobclickAgent.isStart = true;
	}

	public static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	/// <summary>A field of the object, declared by its class or a base class.</summary>
	public static T Get<T>(object target, string field)
	{
		for (Type t = target.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(target);
		}
	}

	public void Frames(int n) { Runtime.Frames(n); }

	/// <summary>Taps the centre of the last frame's draw of that texture.</summary>
	public void TapOn(string texture)
	{
		Rect r = Drawn(texture);
		Commands.Tap(r.center.x, r.center.y);
	}

	public Rect Drawn(string texture)
	{
		foreach (GUIRecord.Draw d in GUIRecord.Draws) if (d.texture == texture) return d.rect;
		throw new Xunit.Sdk.XunitException(texture + " was not drawn; drawn: " + string.Join(", ", DrawnTextures()));
	}

	public bool IsDrawn(string texture) { return DrawnTextures().Contains(texture); }

	public List<string> DrawnTextures()
	{
		List<string> names = new List<string>();
		foreach (GUIRecord.Draw d in GUIRecord.Draws) names.Add(d.texture);
		return names;
	}

	public bool Printed(string line) { return Output.Contains(line); }
}
