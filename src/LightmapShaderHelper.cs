using UnityEngine;

// Script to update lightmap shader with latest values

[ExecuteInEditMode]
public class LightmapShaderHelper : MonoBehaviour {
	public Light l;
	
	// Use this for initialization
	void Start () {	
	}
	
	/// <summary>
	/// This writes to sharedMaterial, so every renderer using it changes. A disabled light only
	/// zeroes the intensity.
	/// </summary>
	void Update () {
		if ( l.enabled ) {
			renderer.sharedMaterial.SetVector("_LightPosition", l.transform.position);
			renderer.sharedMaterial.SetVector("_LightColor", new Vector3(l.color.r, l.color.g, l.color.b));
			renderer.sharedMaterial.SetFloat("_LightIntensity", l.intensity);
			renderer.sharedMaterial.SetFloat("_LightAtten", l.range);
		} else {
			renderer.sharedMaterial.SetFloat("_LightIntensity", 0.0f);
		}
	}
}
