/*
 * Achievement identifiers grouped in tiers: task completions, rank-ups, endless kills and
 * survival, total kills, timed kills, missile use, repairs and full gun upgrades. MaxAchievements
 * comes last, so its value, 38, equals the count of real entries.
 */
using UnityEngine;

public enum MyAchievement
{
    AllTaskCompleted,
    TopSecretTaskCompleted,
    RankUp1,
    RankUp2,
    RankUp3,
    RankUp4,
    EndlessKill1,
    EndlessKill2,
    EndlessKill3,
    EndlessKill4,
    EndlessKill5,
    EndlessKill6,
    EndlessSurvive1,
    EndlessSurvive2,
    EndlessSurvive3,
    EndlessSurvive4,
    EndlessSurvive5,
    TotalKill1,
    TotalKill2,
    TotalKill3,
    TotalKill4,
    TotalKill5,
    TotalKill6,
    TotalKill7,
    TimeKill1,
    TimeKill2,
    TimeKill3,
    UseMissileTimes1,
    UseMissileTimes2,
    UseMissileTimes3,
    UseMissileTimes4,
    RepairTimes1,
    RepairTimes2,
    RepairTimes3,
    FullUpgradeGun1,
    FullUpgradeGun2,
    FullUpgradeGun3,
    FullUpgradeGun4,
    MaxAchievements,
}
