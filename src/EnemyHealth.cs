/*
 * Draws a camera-facing health bar over an enemy while barVisible is set, and keeps it a constant
 * size on screen at any distance. Start makes boss bars thicker and records the bar's starting
 * scale. Update then shrinks the bar along its local y axis in proportion to health, which is
 * expected to lie in 0..1.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
	public Transform background;
	public Transform bar;
	public Material bigPlaneBarMat;
	bool m_barVisible;
	private Vector3 barInitScale;
	bool m_isBoss;
	public float sizeRatio = 1.0f;
	private float horiAngleByCamera = 5.0f;

	private float m_health = 1.0f;
	public float health
	{
		get { return m_health; }
		set{ m_health = value; }
	}

	/// <summary>
	/// Setting this property also switches the bar and background objects on or off, so both must
	/// be assigned before it is set. Start sets it to false, which hides them.
	/// </summary>
	public bool barVisible
	{
		get { return m_barVisible; }
		set
		{
			m_barVisible = value;
			background.gameObject.active = value;
			bar.gameObject.active = value;
		}
	}

	public bool isBoss
	{
		get { return m_isBoss; }
		set { m_isBoss = value; }
	}

	void Start ()
	{
		if( m_isBoss )
		{
			// Boss bars are made 1.5 times thicker before barInitScale is captured, so the later
			// health scaling keeps that thickness.
			bar.localScale = new Vector3( bar.localScale.x, bar.localScale.y * 1.5f, bar.localScale.z );
			background.localScale = new Vector3( background.localScale.x, background.localScale.y * 1.5f, background.localScale.z );
			
			if( Config.GetInstance().endlessMode || Config.GetInstance().isTrainingMission ) // big plane color
			{
				if( !Config.GetInstance().CurrentSceneUseSpaceSkybox() )
					bar.renderer.material = bigPlaneBarMat;
			}
		}		
	
		barInitScale = bar.localScale;
		barVisible = false;
	}
	
	void Update ()
	{
		if( m_barVisible )
		{
			Vector3 worldSpacePos = transform.position - Camera.main.transform.position;
			
			transform.rotation = Camera.main.transform.rotation
				* Quaternion.AngleAxis( -90.0f, Vector3.forward )
					* Quaternion.AngleAxis( 180.0f, Vector3.up );
			
			Vector3 pos = Camera.main.WorldToViewportPoint( transform.position ) - new Vector3( 0.5f, 0.5f, 0.0f );			
			
			float worldLength = worldSpacePos.magnitude;
			// The scale grows linearly with distance. With horiAngleByCamera 5 and sizeRatio 1, an
			// enemy 10 units away gets 2 * 10 * tan(5°) ≈ 1.75.
			float scale = 2.0f * worldLength * Mathf.Tan( horiAngleByCamera * Mathf.Deg2Rad ) * sizeRatio;
			transform.localScale = new Vector3( scale, scale, 1.0f );
			
			float testRatio = 0.14f;
			bar.localScale = new Vector3( barInitScale.x, barInitScale.y * m_health, barInitScale.z );
			// The bar is offset against the viewport offset of the enemy, and its second
			// coordinate moves further as the missing health (1 - health) grows.
			bar.localPosition = new Vector3( -pos.y * 0.8f * testRatio, -pos.x * testRatio - 0.05f * barInitScale.y * ( 1.0f - m_health ) / 2.0f, 0.02f * worldLength );
		}		
	}
}
