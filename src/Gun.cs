/*
 * Drives a gun's visuals from a firing flag set by Shoot, which also starts or stops the looping
 * fire sound. Update ramps the barrel spin speed up while firing and down afterwards, turns two
 * barrels in opposite directions, and restarts each bullet animation while firing. HeatUp tints
 * the first barrel's material between normalColor and heatColor.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
	public Animation[] bulletAnim;				// animation of bullets
	public GameObject[] gunBarrel;
	public bool gunBarrelRollable;
	public Color normalColor;
	public Color heatColor;
	public Transform[] bulletFirePos;
	public AudioSource sound;
	public float maxGunBarrelRollSpeed = 720.0f;
	public float speedUp = 3600.0f;
	public float speedDown = 144.0f;
	public float heatDiffuse = 6.0f;
	private float gunBarrelRollSpeed;
	private Material mat;
	private bool boolShooting;

	void Awake()
	{
		if( gunBarrel.Length > 0 )
		{
			// sharedMaterial is used, so the heat tint changes every renderer that shares this
			// material.
			mat = gunBarrel[0].renderer.sharedMaterial;
		}
	
		Init();
	}

	public void Init()
	{
		boolShooting = false;
		gunBarrelRollSpeed = 0.0f;
		// HeatUp(0) resets the tint to normalColor and the diffuse boost to 0.
		HeatUp( 0.0f );
	}

	public void Shoot( bool b )
	{
		boolShooting = b;
		
		// When sound is off, neither Play nor Stop is called, so a sound already playing keeps
		// playing.
		if( Config.GetInstance().soundOn )
		{
			if( b && !sound.isPlaying )
			{
				sound.Play();
			}
			
			if( !b && sound.isPlaying )
			{
				sound.Stop();
			}
		}			
	}

	public void HeatUp( float heatRatio )
	{
		if( mat != null )
		{
			mat.color = Color.Lerp( normalColor, heatColor, heatRatio );
			mat.SetFloat( "_DiffuseIncrease", Mathf.Lerp( 0, heatDiffuse, heatRatio ) );
		}
	}
	
	void Update()
	{
		// speed control
		if( gunBarrelRollable )
		{
			if( boolShooting )
			{
				gunBarrelRollSpeed += speedUp * Time.deltaTime;
				// With the defaults, speedUp 3600 reaches the 720 deg/s cap in 0.2 s, and
				// speedDown 144 takes 5 s to stop.
				gunBarrelRollSpeed = Mathf.Min( gunBarrelRollSpeed, maxGunBarrelRollSpeed );
			}
			else
			{
				gunBarrelRollSpeed -= speedDown * Time.deltaTime;
				gunBarrelRollSpeed = Mathf.Max( gunBarrelRollSpeed, 0.0f );
			}			

			// rotation
			if( gunBarrelRollSpeed > 0.0f )
			{
				gunBarrel[0].transform.Rotate( gunBarrelRollSpeed * Time.deltaTime, 0.0f, 0.0f );
				// The second barrel turns the opposite way, so a rollable gun needs at least two
				// barrels.
				gunBarrel[1].transform.Rotate( -gunBarrelRollSpeed * Time.deltaTime, 0.0f, 0.0f );
			}
		}

		// bullet animation
		if( boolShooting )
		{
			for( int i = 0; i < bulletAnim.Length; i++ )
			{
				// Only finished animations are restarted, so a clip is never cut off midway.
				if( !bulletAnim[i].isPlaying )
				{
					bulletAnim[i].Play("bullet");
				}
			}
		}
	}
}
