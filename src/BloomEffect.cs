/*
 * Renders an optional bloom and curve-based color correction over the camera image, with optional
 * glass and inner camera passes. Start finds the shader, then builds the material and the lookup
 * texture, then fills that texture from three curves. Each step needs the one before it.
 * OnRenderImage makes a quarter-size bloom texture with shader pass 1, blurs it by ping-ponging
 * between two temporaries, and blends it into the destination. OnDestroy destroys the material and
 * the lookup texture.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("Image Effects/Custom Bloom")]
public class BloomEffect : MonoBehaviour  {

	public Shader shader;
	/// <summary>
	/// Every shader pass in OnRenderImage runs through this material.
	/// </summary>
	private Material apply;

	public bool bloomEffectEnabled;
	public bool showBloomPartOnly;

	public bool colorCorrectionEnabled;

	public float intensity = 0.35f;

	/// <summary>
	/// Sets how many pass-3 blits run; blurIterY sets how many pass-2 blits run, and zero skips
	/// that loop.
	/// </summary>
	public int blurIterX = 1;
	public int blurIterY = 1;
	public float blurStep = 1.0f;

	private RenderTextureFormat rtFormat = RenderTextureFormat.Default;

	public AnimationCurve redChannel;
	public AnimationCurve greenChannel;
	public AnimationCurve blueChannel;

	public bool updateTextures = true;

	public int curveResolution = 256;
	/// <summary>
	/// Has curveResolution columns and four rows; UpdateParameters writes red, green and blue as
	/// grey into rows 0 to 2.
	/// </summary>
	private Texture2D _rgbChannelTex;

	public Camera glassCam;
	public Camera innerCam;

	public List<Renderer> glassRenderers;
	
	void  Start ()  {
		FindShaders ();
		CreateMaterials ();
		UpdateParameters ();
	}

	private void FindShaders ()  {
		// A shader set in the Inspector is kept; Shader.Find is only the fallback.
		if (!shader) {
			shader = Shader.Find ("Hidden/Custom Bloom");
		}
	}
	
	private void CreateMaterials ()  {
		if (!apply)  {
			apply = new Material (shader);
			apply.hideFlags = HideFlags.DontSave;
		}
		// A newly created texture is blank, so updateTextures is forced on to make
		// UpdateParameters fill it.
		if (!_rgbChannelTex) {
			_rgbChannelTex = new Texture2D (curveResolution, 4, TextureFormat.ARGB32, false);
			_rgbChannelTex.hideFlags = HideFlags.HideAndDontSave;
			updateTextures = true;
		}
		// Clamp stops lookups near 0 and 1 from wrapping to the texture's other edge.
		_rgbChannelTex.wrapMode = TextureWrapMode.Clamp;
	}


	private bool Supported ()  {
		return SystemInfo.supportsImageEffects && SystemInfo.supportsRenderTextures && shader.isSupported;
	}

	private bool CheckSupport () {
		if (!Supported ()) {
			enabled = false;
			return false;
		}
				
		rtFormat = SystemInfo.SupportsRenderTextureFormat (RenderTextureFormat.RGB565) ? RenderTextureFormat.RGB565 : RenderTextureFormat.Default;

		return true;
	}

	void OnDestroy () {
		if (apply) {
			DestroyImmediate (apply);
			apply = null;
		}
		if (_rgbChannelTex) {
			DestroyImmediate (_rgbChannelTex);
		}
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		RenderTexture internalRT = null;
		RenderTexture bloomTexture = null;
		RenderTexture tempRT = null;
		RenderTexture t1 = null;

		if (bloomEffectEnabled) {
			// Integer division, so 1920x1080 gives 480x270.
			bloomTexture = RenderTexture.GetTemporary (source.width / 4, source.height / 4, 0, rtFormat);
			tempRT = RenderTexture.GetTemporary (source.width / 4, source.height / 4, 0, rtFormat);
			
			Graphics.Blit (source, bloomTexture, apply, 1);

			apply.SetFloat ("_Indensity", intensity);
			apply.SetFloat ("_Step", blurStep);

			// Each blit writes t2 and then swaps, so t1 always holds the latest result; with one Y
			// and one X iteration it ends back on bloomTexture.
			t1 = bloomTexture;
			RenderTexture t2 = tempRT;

			for (int i = 0; i < blurIterY; ++i) {
				Graphics.Blit (t1, t2, apply, 2);
				RenderTexture tmp = t1;
				t1 = t2;
				t2= tmp;
			}
			
			for (int i = 0; i < blurIterX; ++i) {
				Graphics.Blit (t1, t2, apply, 3);
				RenderTexture tmp = t1;
				t1 = t2;
				t2= tmp;
			}
			
			// The composite passes 0 and 4 read the final blurred texture.
			apply.SetTexture ("_Bloom", t1);

		}

		if (colorCorrectionEnabled) {
			if (_rgbChannelTex) {
				_rgbChannelTex.anisoLevel = 0;
			}

			apply.SetTexture ("_RgbTex", _rgbChannelTex);
		}

		if (glassCam) {
			foreach (Renderer r in glassRenderers) {
				r.material.SetTexture ("_BackSurface", source);
			}

			// With an effect still to apply, the glass camera draws into a full-size copy that the
			// composite reads; otherwise it draws straight over destination.
			if (bloomEffectEnabled || colorCorrectionEnabled) {
				internalRT = RenderTexture.GetTemporary (source.width, source.height);
				Graphics.Blit (source, internalRT);
				glassCam.targetTexture = internalRT;
			} else {
				// Setting internalRT to source means there is nothing to release later.
				internalRT = source;
				Graphics.Blit (source, destination);
				glassCam.targetTexture = destination;
			}

			glassCam.Render ();
		} else {
			internalRT = source;
		}

		if (bloomEffectEnabled) {
			if (showBloomPartOnly) {
				// Shows only the blurred bloom and skips both composite and color correction.
				Graphics.Blit (t1, destination);
			} else {
				Graphics.Blit (internalRT, destination, apply, colorCorrectionEnabled? 4 :0);
			}
			RenderTexture.ReleaseTemporary (bloomTexture);
			RenderTexture.ReleaseTemporary (tempRT);
		} else if (colorCorrectionEnabled) {
			Graphics.Blit (internalRT, destination, apply, 5);
		} else if (!glassCam) {
			Graphics.Blit (source, destination);
		}

		if (internalRT != source) {
			RenderTexture.ReleaseTemporary (internalRT);
		}

		// The inner camera renders last, over everything already in destination.
		if (innerCam) {
			innerCam.targetTexture = destination;
			innerCam.Render ();
		}
	}

	/// <summary>
	/// Walks 0 to 1 in steps of add, sums the clamped curve values, and writes one texel each time
	/// the walk covers step. For curveResolution 128, step is 1/128 and add is 1/256, so each texel
	/// averages two samples.
	/// </summary>
	private void UpdateParameters () {
		if (updateTextures && redChannel != null && greenChannel != null && blueChannel != null) {
			Vector3 colorAmount = Vector3.zero;
			
			float resFloat = (float)(curveResolution);
			float step = 1 / resFloat;
			// Curves are sampled in steps of 1/256, or of one texel when curveResolution is above 256.
			float add = Mathf.Min (0.00390625f, step);
			float accum = 0.0f;
			int width = 0;

			
			for (float f = 0.0f; f <= 1.0; f+= add) {
				colorAmount.x += Mathf.Clamp01 (redChannel.Evaluate (f));
				colorAmount.y += Mathf.Clamp01 (greenChannel.Evaluate (f));
				colorAmount.z += Mathf.Clamp01 (blueChannel.Evaluate (f));

				accum += add;
				if (accum >= step) {
					// Multiplying by add/step turns the summed samples into their average.
					colorAmount *= add / step;
						
					_rgbChannelTex.SetPixel (width, 0, new Color (colorAmount.x, colorAmount.x, colorAmount.x));
					_rgbChannelTex.SetPixel (width, 1, new Color (colorAmount.y, colorAmount.y, colorAmount.y));
					_rgbChannelTex.SetPixel (width, 2, new Color (colorAmount.z, colorAmount.z, colorAmount.z));

					colorAmount = Vector3.zero;

					width++;
					accum = 0.0f;
				}
			}
								
			// Apply uploads the SetPixel writes, and clearing the flag keeps the texture from
			// being rebuilt.
			_rgbChannelTex.Apply ();
			updateTextures = false;
		}
	}
}
