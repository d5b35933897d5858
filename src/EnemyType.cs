/*
 * Fourteen enemy kinds numbered 0 to 13; MaxEnemies, 14, equals the count of kinds before it.
 */
using System;

[Serializable]
public enum EnemyType
{
    BF109 = 0,
    ME110 = 1,
    P10031 = 2,
    HE111 = 3,
    TA183 = 4,
    HuoXiYi = 5,
    ME262 = 6,
    GO229 = 7,
    UFO_01 = 8,
    UFO_02 = 9,
    UFO_03 = 10,
    UFO_04 = 11,
    UFO_05 = 12,
    FeiLei = 13,
    MaxEnemies = 14,
}
