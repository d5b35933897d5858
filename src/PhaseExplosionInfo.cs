/*
 * Serializable inspector settings pairing a piece count with explosion particles and sound.
 */
using UnityEngine;

[System.Serializable]
public class PhaseExplosionInfo
{
	public int piecesCount;
	public ParticleSystem explosion;
	public AudioSource explosionSound;
}
