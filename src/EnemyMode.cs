/*
 * Serializable enemy behaviour modes: normal, roaming or passing through.
 */
using System;

[Serializable]
public enum EnemyMode
{
	Normal,
	Roaming,
	PassThrough,
}
