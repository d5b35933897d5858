// Stand-in for Unity's assets: Texture, Texture2D (CPU pixels; EncodeToPNG writes a real RGBA8 PNG,
// LoadImage reads a PNG's size), RenderTexture with counted temporaries, Graphics.Blit (recorded
// in UnityEngine.StandIn.GraphicsLog), Material (properties kept in dictionaries), Shader, Font, LayerMask and the asset enums. Nothing is drawn: the stand-in's
// render target is blank, so ReadPixels reads transparent pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Texture : Object
	{
		internal int m_width, m_height;
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
	}

	/// <summary>Pixels are RGBA bytes, row 0 at the bottom as in Unity; they are allocated on first
	/// write, so a blank texture costs nothing.</summary>
	public class Texture2D : Texture
	{
		byte[] m_pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions can not be negative");
			m_width = width;
			m_height = height;
			this.format = format;
		}

		bool Opaque { get { return format == TextureFormat.RGB24 || format == TextureFormat.RGB565 || format == TextureFormat.DXT1; } }
		static byte ToByte(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat) { x = ((x % m_width) + m_width) % m_width; y = ((y % m_height) + m_height) % m_height; }
			else { x = Mathf.Clamp(x, 0, m_width - 1); y = Mathf.Clamp(y, 0, m_height - 1); }
			return (y * m_width + x) * 4;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			if (m_pixels == null) m_pixels = new byte[m_width * m_height * 4];
			int i = (y * m_width + x) * 4;
			m_pixels[i] = ToByte(color.r);
			m_pixels[i + 1] = ToByte(color.g);
			m_pixels[i + 2] = ToByte(color.b);
			m_pixels[i + 3] = Opaque ? (byte)255 : ToByte(color.a);
		}
		public Color GetPixel(int x, int y)
		{
			if (m_width == 0 || m_height == 0) return Color.clear;
			if (m_pixels == null) return Opaque ? Color.black : Color.clear;
			int i = Index(x, y);
			return new Color(m_pixels[i] / 255f, m_pixels[i + 1] / 255f, m_pixels[i + 2] / 255f, m_pixels[i + 3] / 255f);
		}

		/// <summary>Uploads to the GPU in Unity; the stand-in has none, so it does nothing.</summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		public bool Resize(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = null;
			return true;
		}

		/// <summary>Copies a screen rect of the active render target to (destX, destY). The stand-in
		/// draws nothing, so the copied pixels are transparent.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = Math.Max(0, destY); y < Math.Min(m_height, destY + h); y++)
				for (int x = Math.Max(0, destX); x < Math.Min(m_width, destX + w); x++)
					SetPixel(x, y, Color.clear);
		}

		public byte[] EncodeToPNG() { return Png.Encode(this); }

		/// <summary>Takes the PNG's size: the texture is resized to it, its pixels blank. Data that
		/// is not a PNG is refused.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!Png.ReadSize(data, out w, out h)) return false;
			Resize(w, h);
			format = TextureFormat.ARGB32;
			return true;
		}

		internal byte[] RawRGBA { get { return m_pixels; } }
	}

	/// <summary>PNG writer (RGBA8, one zlib IDAT, filter 0) and a reader of a PNG's size.</summary>
	static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] s_crcTable;

		internal static uint Crc32(byte[] data, int offset, int count, uint crc = 0xFFFFFFFF)
		{
			if (s_crcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				s_crcTable = t;
			}
			for (int i = offset; i < offset + count; i++) crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteBE(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc32(head, 4, 4);
			crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFF;
			byte[] tail = new byte[4];
			WriteBE(tail, 0, crc);
			s.Write(tail, 0, 4);
		}
		static void WriteBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static uint ReadBE(byte[] b, int o) { return (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]); }

		internal static byte[] Encode(Texture2D tex)
		{
			int w = tex.width, h = tex.height;
			byte[] src = tex.RawRGBA;
			byte[] raw = new byte[(w * 4 + 1) * h];
			for (int row = 0; row < h; row++)
			{
				int o = row * (w * 4 + 1);
				raw[o] = 0;
				// PNG rows go top to bottom; texture row 0 is the bottom one.
				if (src != null) Buffer.BlockCopy(src, (h - 1 - row) * w * 4, raw, o + 1, w * 4);
			}
			MemoryStream idat = new MemoryStream();
			using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

			byte[] ihdr = new byte[13];
			WriteBE(ihdr, 0, (uint)w);
			WriteBE(ihdr, 4, (uint)h);
			ihdr[8] = 8;	// bit depth
			ihdr[9] = 6;	// colour type RGBA
			MemoryStream png = new MemoryStream();
			png.Write(Signature, 0, Signature.Length);
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", idat.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>False when data is not a PNG; else the size its header gives.</summary>
		internal static bool ReadSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < 33) return false;
			for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
			if (Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
			width = (int)ReadBE(data, 16);
			height = (int)ReadBE(data, 20);
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		static int s_tempCounter;
		internal static readonly HashSet<RenderTexture> s_liveTemporaries = new HashSet<RenderTexture>();


		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_width = width;
			m_height = height;
		}

		/// <summary>A fresh texture named "TempBuffer N"; live until ReleaseTemporary.</summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			RenderTexture rt = new RenderTexture(width, height, depthBuffer, format);
			rt.name = "TempBuffer " + (++s_tempCounter);
			s_liveTemporaries.Add(rt);
			return rt;
		}
		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (ReferenceEquals(temp, null)) return;
			if (!s_liveTemporaries.Remove(temp)) Runtime.Log("graphics", "ReleaseTemporary of a texture that is not a live temporary: " + temp.name);
		}

		internal static void ResetTemporaries() { s_liveTemporaries.Clear(); s_tempCounter = 0; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { Record(source, dest, null, -1); }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
			// As in Unity, the source is bound as the material's _MainTex.
			if (!ReferenceEquals(mat, null)) mat.mainTexture = source;
			Record(source, dest, mat, pass);
		}

		static void Record(Texture source, RenderTexture dest, Material mat, int pass)
		{
			GraphicsLog.Blits.Add(new GraphicsLog.BlitRecord
			{
				Dest = GraphicsLog.Describe(dest, "screen"),
				Shader = ReferenceEquals(mat, null) ? null : ReferenceEquals(mat.shader, null) ? "" : mat.shader.name,
				Pass = pass,
			});
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		// Colours are vectors in Unity's material too: SetColor and GetVector see the same value.
		readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		/// <summary>The renderer this material is the per-renderer instance of (Renderer.material).</summary>
		internal Renderer instanceOwner;

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (var p in source.m_floats) m_floats[p.Key] = p.Value;
			foreach (var p in source.m_vectors) m_vectors[p.Key] = p.Value;
			foreach (var p in source.m_textures) m_textures[p.Key] = p.Value;
			foreach (var p in source.m_offsets) m_offsets[p.Key] = p.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return m_floats.TryGetValue(propertyName, out v) ? v : 0; }
		public void SetColor(string propertyName, Color value) { m_vectors[propertyName] = value; }
		public Color GetColor(string propertyName) { return GetVector(propertyName); }
		public void SetVector(string propertyName, Vector4 value) { m_vectors[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { Vector4 v; return m_vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero; }
		public void SetTexture(string propertyName, Texture value) { m_textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture v; return m_textures.TryGetValue(propertyName, out v) ? v : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		Shader(string name) { this.name = name; }

		/// <summary>Every name is found: the stand-in has no shader files to miss. The same name gives
		/// the same shader.</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (name == null) return null;
			if (!s_shaders.TryGetValue(name, out s)) s_shaders[name] = s = new Shader(name);
			return s;
		}
		public bool isSupported { get { return true; } }
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	/// <summary>Layers of the game's project: Unity's built-in ones and the user layer "Enemy".</summary>
	public struct LayerMask
	{
		static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null, "Enemy" };
		public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(s_layers, layerName); }
	}
}

namespace UnityEngine.StandIn
{
	/// <summary>What the stand-in's graphics did: every Graphics.Blit and the
	/// RenderTexture temporaries still held. Runtime.Reset calls Reset.</summary>
	public static class GraphicsLog
	{
		public sealed class BlitRecord
		{
			/// <summary>"name WxH" of the destination; "screen" when it is null.</summary>
			public string Dest;
			/// <summary>Shader name of the material; null when the blit had no material.</summary>
			public string Shader;
			/// <summary>-1 means all passes (Unity's default).</summary>
			public int Pass;
		}

		public static readonly List<BlitRecord> Blits = new List<BlitRecord>();
		public static int LiveTemporaries { get { return RenderTexture.s_liveTemporaries.Count; } }

		internal static string Describe(Texture t, string none)
		{
			return ReferenceEquals(t, null) ? none : t.name + " " + t.width + "x" + t.height;
		}

		internal static void Reset()
		{
			Blits.Clear();
			RenderTexture.ResetTemporaries();
		}
	}
}
