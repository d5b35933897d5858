// The "Play" scene.
using UnityEngine;

public static partial class Scenes
{
	static void BuildPlay()
	{
	}
}
