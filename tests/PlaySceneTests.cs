/*
 * Exercises the Play scene's components directly: helpers start a run on Play, find components by
 * object name, step frames until a condition holds, read non-public fields through GameRun.Get and
 * compare vectors and rotations within a tolerance. The tests cover the hovering mines and their
 * health bars, kills with debris, explosion and camera shake, turret and gun controls, scenery
 * effects, and the bloom post-effect, whose passes are read from the log of blits made in one
 * frame. Thirty frames make one second of game time here, which the worked numbers below rely on.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PlaySceneTests
{
	/// <summary>
	/// The one frame lets the scene's objects finish setting up before a test reads them.
	/// </summary>
	static GameRun Play(RuntimePlatform platform = RuntimePlatform.Android)
	{
		GameRun game = new GameRun("Play", platform);
		game.Frames(1);
		return game;
	}

	static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	static void Until(GameRun game, Func<bool> done)
	{
		// The condition is checked again after the loop, so one still false after 600 frames fails
		// the assertion rather than looping on.
		for (int i = 0; i < 600 && !done(); i++) game.Frames(1);
		Assert.True(done());
	}

	/// <summary>
	/// The bar sits in a non-public field named health, which GameRun.Get finds by walking up from
	/// the enemy's class through its base classes.
	/// </summary>
	static EnemyHealth Bar(Enemy enemy) { return GameRun.Get<EnemyHealth>(enemy, "health"); }

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	static void Near(Quaternion expected, Quaternion actual)
	{
		// Quaternion.Angle compares orientations, so q and -q, the same rotation, count as equal
		// here.
		Assert.True(Quaternion.Angle(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void HoveringMinesSinkStraightOrSweepingThenGlowFlyAtTheTurretAndExplode()
	{
		GameRun game = Play();
		UFOFeiLei straight = Find<UFOFeiLei>("MineStraight"), sideways = Find<UFOFeiLei>("MineSideways");
		Player player = Find<Player>("Turret");
		Vector3 start = straight.transform.position;
		// Starting far outside any position, so the first frame's z replaces both bounds.
		float zMin = 1e6f, zMax = -1e6f;
		for (int i = 1; i <= 75; i++)
		{
			game.Frames(1);
			zMin = Mathf.Min(zMin, sideways.transform.position.z);
			zMax = Mathf.Max(zMax, sideways.transform.position.z);
			// Only frame 30 is checked for the straight mine; the loop runs on to 75 to track the
			// sideways mine's range in z.
			if (i != 30) continue;
			// Frame 30 is one second in, so the straight mine has sunk by hoveringSpeed units and
			// moved on no other axis.
			Near(start - new Vector3(0, straight.hoveringSpeed, 0), straight.transform.position);
			Assert.False(straight.attackStarted || straight.feileiGlow.activeSelf);
		}
		// The sideways mine sweeps the whole band of 120 about its start (z 120) and no further.
		Assert.InRange(zMin, 59.9f, 65);
		Assert.InRange(zMax, 175, 180.1f);

		// Attacking begins once the mine is below hoveringLimitY: hovering stops, the glow shows
		// and the rolling part takes the red material, until a later frame switches it to green
		// and hides the glow.
		Until(game, () => straight.attackStarted);
		Assert.True(straight.transform.position.y < straight.hoveringLimitY && !straight.hovering && straight.feileiGlow.activeSelf);
		Assert.Same(straight.redFeiLeiMat, straight.rollingObject.renderer.sharedMaterial);
		Until(game, () => straight.rollingObject.renderer.sharedMaterial == straight.greenFeiLeiMat);
		Assert.False(straight.feileiGlow.activeSelf);

		float health = player.health;
		// The mine disables itself when it explodes; by then it is within explosionDistance of the
		// origin and has taken exactly feiLeiDamage off the player, and it counts as dead but not
		// shot down.
		Until(game, () => !straight.enabled);
		Assert.True(straight.transform.position.magnitude < straight.explosionDistance);
		Assert.Equal(health - straight.feiLeiDamage, player.health);
		Assert.True(straight.dead && !straight.shootdown);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void AMineThatDoesNotHoverLocksOnAfterFocusTimeAndStartAttackingEndsHovering()
	{
		GameRun game = Play();
		UFOFeiLei lockOn = Find<UFOFeiLei>("MineLockOn"), sideways = Find<UFOFeiLei>("MineSideways");
		Vector3 start = lockOn.transform.position;
		game.Frames(30);
		// Along its local X (world +Z) at 100 times the base's rate of 1.5, not yet glowing.
		Near(start + new Vector3(0, 0, 150), lockOn.transform.position, 0.1f);
		// Before its focus time the lock-on mine has not started attacking, and StartAttacking
		// still returns false.
		Assert.False(lockOn.attackStarted || lockOn.feileiGlow.activeSelf || lockOn.StartAttacking());
		// After 61 frames in all the focus time has passed, so the attack and the glow are on.
		game.Frames(31);
		Assert.True(lockOn.attackStarted && lockOn.feileiGlow.activeSelf);
		float distance = lockOn.transform.position.magnitude;
		// Once attacking, each frame brings it 5 units closer to the origin.
		game.Frames(1);
		Assert.Equal(distance - 5, lockOn.transform.position.magnitude, 0.01f);

		// Called from outside on a hovering mine, StartAttacking ends hovering, lights the glow
		// and sets the red material; it returns true only the first time.
		Assert.True(sideways.StartAttacking());
		Assert.True(sideways.attackStarted && !sideways.hovering && sideways.feileiGlow.activeSelf);
		Assert.Same(sideways.redFeiLeiMat, sideways.rollingObject.renderer.sharedMaterial);
		Assert.False(sideways.StartAttacking());
	}

	[Fact]
	public void EachEnemyGetsAHiddenBarAtAwakeAndTheRatesAtInitWithABossBarThicker()
	{
		// No frame runs before the bars are read, so this is the state set at Awake: each mine has
		// its own bar, 60 units above it; the boss type and story mode are set before the first
		// frame so that set-up sees them.
		GameRun game = new GameRun("Play");
		UFOFeiLei mine = Find<UFOFeiLei>("MineStraight"), boss = Find<UFOFeiLei>("MineLockOn");
		boss.enemyType = EnemyType.UFO_05;
		Config.GetInstance().endlessMode = false;
		EnemyHealth bar = Bar(mine), bossBar = Bar(boss);
		Assert.NotSame(bar, bossBar);
		Near(mine.transform.position + new Vector3(0, 60, 0), bar.transform.position);
		// After the first frame the bar, its fill and its background all stay hidden.
		game.Frames(1);
		Assert.False(bar.barVisible || bar.bar.gameObject.activeInHierarchy || bar.background.gameObject.activeInHierarchy);

		Assert.Equal(150, mine.speed);
		Assert.Equal(3, mine.hp);
		// A mine of speed 150 gets damageRate 150 * 1000 / 100 = 1500 and damageApplyInterval 50 /
		// 150, about 0.333.
		Assert.Equal(150 * 1000 / 100, GameRun.Get<float>(mine, "damageRate"));
		Assert.Equal(50 / 150f, GameRun.Get<float>(mine, "damageApplyInterval"), 0.0001f);
		// The same component type gets speed 100 and hp 350000 once its type is UFO_05 in story
		// mode.
		Assert.Equal(100, boss.speed);
		Assert.Equal(350000, boss.hp);

		Assert.True(bossBar.isBoss && !bar.isBoss);
		// A boss bar makes both the fill and the background 1.5 times taller; the fill stays 0.96
		// of the background's height, and it takes bigPlaneBarMat.
		Assert.Equal(0.96f * 1.5f, bossBar.bar.localScale.y, 0.0001f);
		Assert.Equal(1.5f, bossBar.background.localScale.y, 0.0001f);
		Assert.Equal(0.96f, bar.bar.localScale.y, 0.0001f);
		Assert.Same(bossBar.bigPlaneBarMat, bossBar.bar.renderer.sharedMaterial);
	}

	[Fact]
	public void DamageSetsTheBarAndAVisibleBarFacesTheCameraAtOneScreenSizeAndShrinks()
	{
		GameRun game = Play();
		UFOFeiLei mine = Find<UFOFeiLei>("MineSideways");
		EnemyHealth bar = Bar(mine);
		Transform cam = Camera.main.transform;
		// Setting hp updates the bar at once: 1.5 of the mine's 3 hp is 0.5 health, and a frame
		// later the fill's height is 0.96 * 0.5 = 0.48.
		mine.hp = 1.5f;
		Assert.Equal(0.5f, bar.health);
		mine.healthBarVisible = true;
		game.Frames(1);
		Assert.True(bar.bar.gameObject.activeInHierarchy);
		Assert.Equal(0.48f, bar.bar.localScale.y, 0.0001f);
		// Each frame a visible bar turns to face the camera and is scaled to the width of a 10
		// degree view angle at its distance, 2 * d * tan 5°; at twice the distance the scale
		// doubles, so it keeps one size on screen.
		Near(-cam.forward, bar.transform.forward);
		float distance = (bar.transform.position - cam.position).magnitude;
		Assert.Equal(2 * distance * Mathf.Tan(5 * Mathf.Deg2Rad), bar.transform.localScale.x, 0.01f);
		bar.transform.position = cam.position + (bar.transform.position - cam.position) * 2;
		game.Frames(1);
		Assert.Equal(4 * distance * Mathf.Tan(5 * Mathf.Deg2Rad), bar.transform.localScale.x, 0.01f);
	}

	[Fact]
	public void AKillRemovesPlaneAndBarStartsOneDebrisSetAndEmitsTheExplosionOnce()
	{
		GameRun game = Play();
		UFOFeiLei mine = Find<UFOFeiLei>("MineLockOn");
		EnemyHealth bar = Bar(mine);
		GameObject body = mine.plane[0];
		Config.GetInstance().soundOn = true;
		// ShootByMissile kills at once, with no frame: hp drops to 0, the mine's behaviour,
		// collider and audio are turned off, the explosion sound plays and one explosion particle
		// is emitted.
		mine.ShootByMissile();
		Assert.Equal(0, mine.hp);
		Assert.False(mine.enabled || mine.collider.enabled || mine.audio.enabled);
		Assert.True(mine.dead && mine.shootdown && mine.explosionSound.isPlaying);
		Assert.Equal(1, mine.explosion.particleCount);
		// Of the mine's debris sets only one is enabled, and it starts with the mine's current
		// velocity.
		Pieces[] started = Array.FindAll(mine.piece, p => p.enabled);
		Assert.Single(started);
		Near(mine.GetCurrentSpeed(), GameRun.Get<Vector3>(started[0], "currentSpeed"));
		game.Frames(1);
		// A destroyed object tests false, so this checks that both the plane body and the bar are
		// gone after the next frame.
		Assert.False(body || bar);
		// A second hit on the dead mine emits no further explosion particle.
		mine.ShootByMissile();
		Assert.Equal(1, mine.explosion.particleCount);
	}

	static float ShakeOfAKillAt(float distance, out GameRun game)
	{
		game = Play();
		UFOFeiLei mine = Find<UFOFeiLei>("MineStraight");
		mine.transform.position = new Vector3(-distance, 0, 0);
		// A fixed seed makes any random part of the shake the same in both runs, so only the
		// distance differs.
		UnityEngine.Random.seed = 5;
		mine.ShootByMissile();
		game.Frames(1);
		return Camera.main.rigidbody.angularVelocity.magnitude;
	}

	[Fact]
	public void AKillShakesTheCameraByItsDistance()
	{
		GameRun game;
		// Both kills happen on the -X axis, 5000 and 100 units from the origin; the second run
		// replaces the first, but the first value is kept.
		float far = ShakeOfAKillAt(5000, out game), near = ShakeOfAKillAt(100, out game);
		Assert.True(far > 0);
		// 5 * (1000 - 100) / 1000 near; far the distance counts as 900 at most.
		Assert.Equal(4.5f / 0.5f, near / far, 0.01f);
	}

	[Fact]
	public void DebrisFliesAwayFromTheCentreOrGoesOffInTimedPhases()
	{
		GameRun game = Play();
		UFOFeiLei straight = Find<UFOFeiLei>("MineStraight"), sideways = Find<UFOFeiLei>("MineSideways");
		Pieces away = straight.piece[0], phased = sideways.piece[0];
		// The first debris set's first two pieces weigh 20 and 5; the second piece and the first
		// trail stay inactive until the kill.
		Assert.Equal(20, away.transform.GetChild(0).rigidbody.mass);
		Assert.Equal(5, away.transform.GetChild(1).rigidbody.mass);
		Assert.False(away.transform.GetChild(1).gameObject.activeSelf || away.trails[0].activeSelf);
		// Debris starts from 0.8 of the mine's speed; each piece's velocity beyond that must point
		// away from the centre, which a positive dot product with its starting offset shows.
		Vector3 centre = straight.transform.position, speed = 0.8f * straight.GetCurrentSpeed();
		Vector3[] offsets = new Vector3[4];
		for (int i = 0; i < 4; i++) offsets[i] = away.transform.GetChild(i).position - centre;
		straight.ShootByMissile();
		sideways.ShootByMissile();
		game.Frames(1);
		Assert.True(away.trails[0].activeSelf);
		for (int i = 0; i < 4; i++)
			Assert.True(Vector3.Dot(away.transform.GetChild(i).rigidbody.velocity - speed, offsets[i]) > 0);

		// The first phase goes off at once with two pieces; the other two keep the mine's speed.
		speed = 0.8f * sideways.GetCurrentSpeed();
		Assert.Equal(1, phased.phaseInfo[0].explosion.particleCount);
		Assert.Equal(1, phased.phaseInfo[0].explosionSound.playCount);
		// After 15 frames in all the first phase's pieces have been pushed, the fourth piece still
		// keeps 0.8 of the mine's speed along X and the second phase has not gone off; 3 more
		// frames set it off and push that piece.
		game.Frames(14);
		Assert.NotEqual(speed.x, phased.phasePieces[0].rigidbody.velocity.x, 0.01f);
		Assert.Equal(speed.x, phased.phasePieces[3].rigidbody.velocity.x, 0.0001f);
		Assert.Equal(0, phased.phaseInfo[1].explosion.particleCount);
		game.Frames(3);
		Assert.Equal(1, phased.phaseInfo[1].explosion.particleCount);
		Assert.NotEqual(speed.x, phased.phasePieces[3].rigidbody.velocity.x, 0.01f);
	}

	[Fact]
	public void TouchDragsOrTheMouseTurnTheTurretWithPitchClampedAndTheRadarLevel()
	{
		// Android reads only touches and the editor only the mouse; each platform first gets the
		// other kind of input, which must leave the turret unturned.
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.WindowsEditor })
		{
			GameRun game = Play(platform);
			Control control = Find<Control>("Turret");
			// The other kind of input does nothing.
			if (platform == RuntimePlatform.WindowsEditor) Device.SetTouches(Device.TouchAt(0, TouchPhase.Moved, 500, 300, 100, 100));
			else Device.MoveMouse(100, 100);
			game.Frames(1);
			Near(Quaternion.identity, control.room.localRotation);

			Commands.Drag(400, 300, 700, 300, 10);
			// 30 pixels a frame, counted once a frame: 0.1 degree a pixel.
			Near(Quaternion.AngleAxis(30, Vector3.up), control.room.localRotation);
			Near(Quaternion.identity, control.aim.localRotation);
			// The radar lies 90 degrees about X and turns against the room by the same 30 degrees.
			Quaternion radar = control.radar.rotation;
			Near(Quaternion.AngleAxis(90, Vector3.right) * Quaternion.AngleAxis(-30, Vector3.up), radar);

			// The long drag up asks far past the limit, so pitch stops at -89 degrees about the
			// aim's forward axis while the radar stays put; dragging back 1900 pixels, 190
			// degrees, would reach +101 but stops at 0.
			Commands.Drag(400, 600, 400, -2000, 20);
			Near(Quaternion.AngleAxis(-89, Vector3.forward), control.aim.localRotation);
			Near(radar, control.radar.rotation);
			Commands.Drag(400, 100, 400, 2000, 20);
			Near(Quaternion.identity, control.aim.localRotation);
		}
	}

	[Fact]
	public void GunSpinsUpWithBulletsAndSoundThenSlowsDownAndHeatsUp()
	{
		GameRun game = Play();
		Gun gun = Find<Gun>("Gun");
		Material mat = gun.gunBarrel[1].renderer.sharedMaterial;
		Assert.Same(gun.gunBarrel[0].renderer.sharedMaterial, mat);
		Assert.Equal(gun.normalColor, mat.color);
		Config.GetInstance().soundOn = false;
		// With sound off Shoot(true) leaves the sound silent; after sound is on, Shoot(false) then
		// Shoot(true) starts it.
		gun.Shoot(true);
		Assert.False(gun.sound.isPlaying);
		Config.GetInstance().soundOn = true;
		gun.Shoot(false);
		gun.Shoot(true);
		Assert.True(gun.sound.isPlaying);
		// Ten frames spin the barrels up to their limit; the next frame turns them 720 / 30 = 24
		// degrees, in opposite directions.
		game.Frames(10);
		Transform left = gun.gunBarrel[0].transform, right = gun.gunBarrel[1].transform;
		Quaternion l0 = left.localRotation, r0 = right.localRotation;
		game.Frames(1);
		// At the limit of 720 degrees a second, the barrels turning opposite ways about X.
		Near(l0 * Quaternion.AngleAxis(24, Vector3.right), left.localRotation);
		Near(r0 * Quaternion.AngleAxis(-24, Vector3.right), right.localRotation);
		Assert.All(gun.bulletAnim, a => Assert.True(a.IsPlaying("bullet")));

		gun.Shoot(false);
		Assert.False(gun.sound.isPlaying);
		l0 = left.localRotation;
		game.Frames(1);
		// Once shooting stops the spin slows: the next frame turns (720 - 4.8) / 30, about 23.84
		// degrees, so the rate fell by 4.8 degrees a second within one 1/30 s frame, 144 a second
		// per second.
		Near(l0 * Quaternion.AngleAxis((720 - 144 / 30f) / 30, Vector3.right), left.localRotation);

		// Both barrels share one material, so HeatUp(0.5) changes both: colour halfway from
		// normalColor to heatColor and _DiffuseIncrease set to 3.
		gun.HeatUp(0.5f);
		Assert.Equal(Color.Lerp(gun.normalColor, gun.heatColor, 0.5f), mat.color);
		Assert.Equal(3, mat.GetFloat("_DiffuseIncrease"));
	}

	[Fact]
	public void FanTurnsRainScrollsAndTheGunOutsideFiresBurstsThenTurnsItsLightOnTheWall()
	{
		GameRun game = Play();
		Fan fan = Find<Fan>("Fan");
		Near(Quaternion.AngleAxis(fan.speed * 0.02f, Vector3.right), fan.transform.localRotation);
		GlassRain rain = Find<GlassRain>("GlassRain");
		OpenGun gun = Find<OpenGun>("OpenGun");
		Material wall = GameObject.Find("BunkerWall").renderer.sharedMaterial;
		GameObject flash = gun.firePos[1].GetChild(0).gameObject;
		int bursts = 0, bullets = 0;
		bool wasOn = gun.l.enabled;
		// For 1.8 seconds of game time, each change of the gun's light from off to on counts one
		// burst; every frame the muzzle flash and the wall's light intensity, 2 when on and 0 when
		// off, must follow the light.
		while (Time.time < 1.8f)
		{
			game.Frames(1);
			if (gun.l.enabled && !wasOn) bursts++;
			wasOn = gun.l.enabled;
			Assert.Equal(gun.l.enabled, flash.activeSelf);
			Assert.Equal(gun.l.enabled ? 2 : 0, wall.GetFloat("_LightIntensity"));
		}
		// The rain's bump map offset is speed times elapsed time, so it scrolls at a steady rate.
		Assert.Equal(rain.speed * Time.time, rain.renderer.material.GetTextureOffset("_BumpMap"));
		Near(gun.l.transform.position, wall.GetVector("_LightPosition"));
		Assert.Equal(60, wall.GetFloat("_LightAtten"));
		// The first bullet found is checked for a speed of 300; each burst fires two bullets, so
		// the count is twice the bursts.
		foreach (Rigidbody body in UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody)))
			if (body.name == "OpenGunBullet(Clone)" && bullets++ == 0) Assert.Equal(300, body.velocity.magnitude, 0.01f);
		Assert.True(bursts > 5);
		Assert.Equal(2 * bursts, bullets);

		// Once game time passes rotInternal the gun turns to a new aim with its light and the
		// wall's light off, then fires again later.
		Until(game, () => Time.time > gun.rotInternal);
		Quaternion aim = gun.transform.localRotation;
		game.Frames(1);
		Assert.False(gun.l.enabled || wall.GetFloat("_LightIntensity") > 0);
		Assert.True(Quaternion.Angle(aim, gun.transform.localRotation) > 0.01f);
		Until(game, () => gun.l.enabled);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void BloomBlursAndCorrectsColourWithTheCurvesBakedAtStart()
	{
		GameRun game = Play();
		BloomEffect bloom = Camera.main.GetComponent<BloomEffect>();
		// The curves texture baked at start holds the red curve sampled at x / 256 in row 0's red
		// channel and the blue curve in row 2's green channel, and the apply material uses it as
		// _RgbTex.
		Texture2D curves = GameRun.Get<Texture2D>(bloom, "_rgbChannelTex");
		for (int x = 0; x < 255; x += 50)
		{
			Assert.Equal(bloom.redChannel.Evaluate(x / 256f), curves.GetPixel(x, 0).r, 0.003f);
			Assert.Equal(bloom.blueChannel.Evaluate(x / 256f), curves.GetPixel(x, 2).g, 0.003f);
		}
		Assert.Equal(0.6f, curves.GetPixel(128, 0).b, 0.003f);
		Assert.Same(curves, GameRun.Get<Material>(bloom, "apply").GetTexture("_RgbTex"));

		// With both effects on the passes run 1 2 2 3 4, the first into a quarter-size target and
		// the last to the screen, with every temporary target released.
		Assert.Equal("1 2 2 3 4", Passes(game));
		Assert.EndsWith(" " + Screen.width / 4 + "x" + Screen.height / 4, GraphicsLog.Blits[0].Dest);
		Assert.Equal("screen", GraphicsLog.Blits[4].Dest);
		Assert.Equal(0, GraphicsLog.LiveTemporaries);
		// Turned off and on again, it still has its material.
		bloom.enabled = false;
		game.Frames(1);
		bloom.enabled = true;
		Assert.Equal("1 2 2 3 4", Passes(game));
		Assert.Empty(Runtime.Errors);
		// Colour correction alone is the single pass 5; with both effects off the frame goes
		// straight to the screen with -1; bloom without correction ends with pass 0, and showing
		// only the bloom part ends with -1 and no shader.
		bloom.bloomEffectEnabled = false;
		Assert.Equal("5", Passes(game));
		// With neither effect, the frame is copied as it is.
		bloom.colorCorrectionEnabled = false;
		Assert.Equal("-1", Passes(game));
		Assert.Equal("screen", GraphicsLog.Blits[0].Dest);
		bloom.bloomEffectEnabled = true;
		bloom.colorCorrectionEnabled = false;
		Assert.Equal("1 2 2 3 0", Passes(game));
		bloom.showBloomPartOnly = true;
		Assert.Equal("1 2 2 3 -1", Passes(game));
		Assert.Null(GraphicsLog.Blits[4].Shader);
	}

	/// <summary>
	/// The log is cleared before the frame, so only that frame's blits are listed; passes of any
	/// other shader show as "?".
	/// </summary>
	static string Passes(GameRun game)
	{
		GraphicsLog.Blits.Clear();
		game.Frames(1);
		return string.Join(" ", GraphicsLog.Blits.ConvertAll(b => b.Shader == "Hidden/Custom Bloom" || b.Shader == null ? b.Pass.ToString() : "?"));
	}
}
