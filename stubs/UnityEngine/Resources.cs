// Stand-in for Unity's Resources. The game's art is not in the repository: every texture the
// game loads is a blank 64x64 placeholder named after its path (the same object for the same
// path, as Unity returns one asset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		public const int PlaceholderSize = 64;
		static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public static Object Load(string path) { return Load(path, typeof(Texture2D)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!typeof(Texture).IsAssignableFrom(systemTypeInstance)) return null;
			Texture2D tex;
			if (!textures.TryGetValue(path, out tex))
			{
				tex = new Texture2D(PlaceholderSize, PlaceholderSize);
				tex.name = path;
				textures[path] = tex;
			}
			return tex;
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}
		internal static void Reset() { textures.Clear(); }
	}
}
