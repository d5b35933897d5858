// The font-tool scene: CreateKWFont on the game's bold Arial font. It writes KWFontArialbd.png
// and KWFontArialbd.cs in the working directory after three frames.
using UnityEngine;

public static partial class Scenes
{
	static void BuildFontTool()
	{
		new GameObject("CreateKWFont").AddComponent<CreateKWFont>().font = new Font("arialbd");
	}
}
