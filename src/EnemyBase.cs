using UnityEngine;

/// <summary>
/// Holds the enemies of the play scene and the rates they are created with. When it starts it
/// hands itself and the player on to every enemy below it.
/// </summary>
public class EnemyBase : MonoBehaviour
{
	public Player player;
	public float missileDamageFactor = 1.0f;
	public bool hideEnemyHealthBar = false;
	public bool allEnemyHide = false;
	// Indexed by EnemyType; a shorter array leaves the other types at their own values.
	public float[] enemySpeedMultiple = new float[0];
	public float[] enemyHealthMultiple = new float[0];

	void Start()
	{
		foreach( Enemy enemy in GetComponentsInChildren<Enemy>() )
		{
			enemy.Init( this, player, 0.0f, new float[0] );
		}
	}

	/// <summary>
	/// The bosses are the entries that Config.enemyHealth marks as such.
	/// </summary>
	public bool IsBoss( EnemyType type )
	{
		return type == EnemyType.HE111 || type == EnemyType.GO229 || type == EnemyType.UFO_03 || type == EnemyType.UFO_05;
	}
}
