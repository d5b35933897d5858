/// <summary>
/// Tutorial steps in order, from initialization through the first BF109 kill, repair, missile, boss
/// and overheat to the end.
/// </summary>
public enum TutorialMissionStep
{
	Tutorial_Init,
	Tutorial_Inited,
	Tutorial_Find_First_BF109,
	Tutorial_Aim_First_BF109,
	Tutorial_Shoot_First_BF109,
	Tutorial_First_BF109_ShootDown,
	Tutorial_Find_Second_BF_109,
	Tutorial_Repair,
	Tutorial_Repaired,
	Tutorial_Missile,
	Tutorial_Missile_Fired,
	Tutorial_Boss,
	Tutorial_OverHeat,
	Tutorial_End,
}
