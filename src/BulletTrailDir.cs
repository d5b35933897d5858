/*
 * A serializable choice of the X, Y or Z axis for a bullet trail.
 */
using System;

[Serializable]
public enum BulletTrailDir
{
	X,
	Y,
	Z,
}
