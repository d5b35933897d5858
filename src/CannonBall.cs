using UnityEngine;

/// <summary>
/// The missile the turret fires; it homes on its target enemy until that enemy is gone.
/// </summary>
public class CannonBall : MonoBehaviour
{
	public Enemy target;

	public void LoseFocus()
	{
		target = null;
	}
}
