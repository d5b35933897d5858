/*
 * Scrolls the material's _BumpMap texture offset by speed units per second.
 */
using UnityEngine;

public class GlassRain : MonoBehaviour
{
	public Vector2 speed = new Vector2( 1.0f, 1.0f );

	void Update ()
	{
		renderer.material.SetTextureOffset( "_BumpMap", speed * Time.time );	
	}
}
