using UnityEngine;

/// <summary>
/// The player's turret in the play scene. Enemies shoot at it and mines explode on it.
/// </summary>
public class Player : MonoBehaviour
{
	public float health;
	/// <summary>
	/// Set by an enemy when it stops shooting at the turret.
	/// </summary>
	public bool enemyEndOfShoot = false;

	void Awake()
	{
		health = Config.GetInstance().GetInitPlayerHP();
	}

	public void ShotByEnemy( float damage )
	{
		health = Mathf.Max( 0.0f, health - damage );
	}
}
