// The start: does Unity's part for the game's scripts. It sets the device from its options,
// loads the first scene, then runs frames and feeds input from the commands on standard input,
// one a line, printing what the game and the stand-ins do. End of input (or Application.Quit) ends it.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = Scenes.Loading;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string value = args[i + 1];
			switch (args[i])
			{
				case "--platform": Runtime.Platform = value == "ios" ? RuntimePlatform.IPhonePlayer : value == "editor" ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android; break;
				case "--data": Runtime.DataPath = Path.GetFullPath(value); Directory.CreateDirectory(Runtime.DataPath); break;
				case "--screen": string[] wh = value.Split('x'); Runtime.ScreenWidth = int.Parse(wh[0]); Runtime.ScreenHeight = int.Parse(wh[1]); break;
				case "--device": Runtime.DeviceModel = value; break;
				case "--language": Runtime.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), value, true); break;
				case "--scene": scene = value; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		Scenes.RegisterAll();
		Runtime.LoadScene(scene);
		string line;
		while (!Runtime.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Commands.Run(line)) Console.WriteLine("unknown command: " + line);
		}
		return 0;
	}
}
