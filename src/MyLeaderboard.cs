/*
 * Three leaderboard identifiers; MaxLeaderboards, value 3, equals their count.
 */
using UnityEngine;

public enum MyLeaderboard
{
    EndlessScore,
    EndlessTopSecretScore,
    TotalKilledEnemies,
    MaxLeaderboards
}
