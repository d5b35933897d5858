/// <summary>
/// Random is 0, and three fixed enemy groups are numbered 1 to 3.
/// </summary>
public enum EnemyGroupType
{
	Random = 0,
	Group1 = 1,
	Group2 = 2,
	Group3 = 3,
}
