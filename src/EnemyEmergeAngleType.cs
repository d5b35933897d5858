/// <summary>
/// Three ways an enemy's emerge angle can be chosen.
/// </summary>
public enum EnemyEmergeAngleType
{
	Random,
	Absolute,
	Relative,
}
