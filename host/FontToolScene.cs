// The font-tool scene.
using UnityEngine;

public static partial class Scenes
{
	static void BuildFontTool()
	{
	}
}
