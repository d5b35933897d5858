/*
 * Serializable skybox kinds with explicit values 0 to 9.
 */
using System;

[Serializable]
public enum SkyboxType
{
	Daylight = 0,
	Raining = 1,
	Morning = 2,
	DawnDust = 3,
	MoonNight = 4,
	Moon = 5,
	Mars = 6,
	DarkLightning = 7,
	Fogging = 8,
	TopSecret = 9,
}
