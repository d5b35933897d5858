// The "WarRoom" scene.
using UnityEngine;

public static partial class Scenes
{
	static void BuildWarRoom()
	{
	}
}
