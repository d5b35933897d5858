// The scenes of the game as the scripts expect them, built the way Unity loads a scene file:
// objects made and their public fields set, then Awake. The art is missing: textures are blank
// placeholders and sounds are silent AudioSources.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	public const string Loading = "Loading";

	/// <summary>Registers every scene in build order: Loading is scene 0.</summary>
	public static void RegisterAll()
	{
		Runtime.RegisterScene(Loading, BuildLoading);
		Runtime.RegisterScene("Start", BuildStart);
		Runtime.RegisterScene("WarRoom", BuildWarRoom);
		Runtime.RegisterScene("Play", BuildPlay);
		Runtime.RegisterScene("FontTool", BuildFontTool);
	}

	static void BuildLoading()
	{
		new GameObject("GuiLoadingMain").AddComponent<GuiLoadingMain>();
	}

	static void BuildStart()
	{
		GameObject menu = new GameObject("GuiMainMenu");
		GuiMainMenu gui = menu.AddComponent<GuiMainMenu>();
		gui.music = Sound(menu, "MainMenuMusic");
		gui.buttonSound = Sound(menu, "ButtonSound");
		gui.kwFontArialbdYellow = FontTexture("KWFontArialbdYellow");
		new GameObject("UmengOldUser").AddComponent<UmengOldUser>();
	}

	/// <summary>An object under parent (at the root when parent is null).</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A child object with an AudioSource, as a scene holds one per sound.</summary>
	public static AudioSource Sound(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<AudioSource>();
	}

	/// <summary>The fonts' textures by name, with the table that maps them, for the dump.</summary>
	public static readonly Dictionary<string, KWFont> Fonts = new Dictionary<string, KWFont>();

	/// <summary>A font texture of the size KWFontarialbd's table maps (blank art).</summary>
	public static Texture2D FontTexture(string name)
	{
		Texture2D tex = new Texture2D(512, 225);
		tex.name = name;
		Fonts[name] = new KWFontarialbd(tex);
		return tex;
	}
}
