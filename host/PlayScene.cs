// The "Play" scene. The turret stands at the origin and looks along -X, the models' forward: the
// room turns it (yaw), the aim tilts it (pitch) and carries the camera, the gun and the radar. Ahead
// the enemy base holds three UFOFeiLei mines: one sinks straight down, one sinks sweeping sideways,
// one does not hover and locks on after its focus time; each reaches the turret within a few
// seconds. Around the turret: the fan, the rain on the glass, an anti-aircraft gun outside firing
// bursts, and the lightmapped bunker wall its muzzle light falls on. The objects that scripts
// instantiate (the health bar, the gun's bullet) are templates under the inactive "Prefabs" object,
// as prefabs kept out of the scene: the templates never run, their copies (made at the root) do.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void BuildPlay()
	{
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		GameObject turret = new GameObject("Turret");
		Player player = turret.AddComponent<Player>();
		Control control = turret.AddComponent<Control>();
		GameObject room = PlayObject(turret, "Room", Vector3.zero);
		GameObject aim = PlayObject(room, "Aim", Vector3.zero);
		control.room = room.transform;
		control.aim = aim.transform;
		control.radar = PlayPart(aim, "Radar", new Vector3(-1.5f, -0.8f, 0.5f), PlayMat("Radar")).transform;
		control.rotSpeed = 1.0f;
		control.rotSpeedMobile = 0.1f;

		BuildPlayCamera(aim);
		BuildGun(aim);
		BuildEnemyBase(player, prefabs);
		BuildRoomEffects(room, prefabs);
	}

	/// <summary>The main camera at the aim's pivot, looking along the aim's -X. Its rigidbody only
	/// turns (no gravity): a kill nearby kicks it with a torque and the angular drag settles it.</summary>
	static void BuildPlayCamera(GameObject aim)
	{
		GameObject go = PlayObject(aim, "Main Camera", Vector3.zero);
		go.tag = "MainCamera";
		go.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.up);
		go.AddComponent<Camera>().fieldOfView = 50;
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = 20;
		body.angularDrag = 4;
		BloomEffect bloom = go.AddComponent<BloomEffect>();
		bloom.shader = Shader.Find("Hidden/Custom Bloom");
		bloom.bloomEffectEnabled = true;
		bloom.colorCorrectionEnabled = true;
		bloom.blurIterY = 2;
		bloom.redChannel = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.6f), new Keyframe(1, 1));
		bloom.greenChannel = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		bloom.blueChannel = new AnimationCurve(new Keyframe(0, 0.05f), new Keyframe(0.5f, 0.45f), new Keyframe(1, 0.9f));
		bloom.glassRenderers = new List<Renderer>();
	}

	/// <summary>The twin-barrel gun under the aim: the barrels share one material (heat shows on
	/// both), each has a belt of bullets played by an animation.</summary>
	static void BuildGun(GameObject aim)
	{
		GameObject go = PlayObject(aim, "Gun", new Vector3(-2.0f, -0.6f, 0));
		Gun gun = go.AddComponent<Gun>();
		Material barrel = PlayMat("GunBarrel");
		gun.gunBarrel = new[] { PlayPart(go, "BarrelLeft", new Vector3(0, 0, 0.4f), barrel), PlayPart(go, "BarrelRight", new Vector3(0, 0, -0.4f), barrel) };
		gun.gunBarrelRollable = true;
		gun.normalColor = new Color(0.55f, 0.55f, 0.6f);
		gun.heatColor = new Color(1.0f, 0.3f, 0.1f);
		gun.bulletAnim = new[] { PlayObject(go, "BulletsLeft", new Vector3(0.5f, 0, 0.4f)).AddComponent<Animation>(), PlayObject(go, "BulletsRight", new Vector3(0.5f, 0, -0.4f)).AddComponent<Animation>() };
		gun.bulletFirePos = new[] { PlayObject(go, "GunFireLeft", new Vector3(-3, 0, 0.4f)).transform, PlayObject(go, "GunFireRight", new Vector3(-3, 0, -0.4f)).transform };
		gun.sound = Sound(go, "GunSound");
	}

	static void BuildEnemyBase(Player player, GameObject prefabs)
	{
		GameObject go = new GameObject("EnemyBase");
		EnemyBase enemyBase = go.AddComponent<EnemyBase>();
		enemyBase.player = player;
		enemyBase.enemySpeedMultiple = TypeRates(EnemyType.FeiLei, 1.5f);
		enemyBase.enemyHealthMultiple = TypeRates(EnemyType.FeiLei, 3.0f);
		GameObject bar = HealthBarPrefab(prefabs);
		Material green = PlayMat("FeiLeiGreen"), red = PlayMat("FeiLeiRed");

		UFOFeiLei straight = Mine(go, "MineStraight", new Vector3(-300, 220, 0), Quaternion.identity, bar, green, red);
		straight.hovering = true;
		straight.hoveringType = HoveringType.Vertical;
		straight.hoveringLimitY = 120;
		straight.piece = new[] { Debris(straight.gameObject, "Debris", PieceFlyOffType.AwayFromCenter, 1) };

		UFOFeiLei sideways = Mine(go, "MineSideways", new Vector3(-350, 260, 120), Quaternion.identity, bar, green, red);
		sideways.hovering = true;
		sideways.hoveringType = HoveringType.Horizontal;
		sideways.hoveringSpeed = 40;
		sideways.hoveringShiftSpeed = 80;
		sideways.hoveringShiftLength = 120;
		sideways.hoveringLimitY = 120;
		sideways.piece = new[] { Debris(sideways.gameObject, "Debris", PieceFlyOffType.Random, 2) };

		// Heads across the view (local +X is world +Z) until it locks on.
		UFOFeiLei lockOn = Mine(go, "MineLockOn", new Vector3(-450, 150, -150), Quaternion.AngleAxis(-90, Vector3.up), bar, green, red);
		lockOn.focusTime = 2.0f;
		lockOn.piece = new[] { Debris(lockOn.gameObject, "DebrisA", PieceFlyOffType.AwayFromCenter, 1), Debris(lockOn.gameObject, "DebrisB", PieceFlyOffType.Random, 1) };
	}

	/// <summary>A rate per enemy type, 1 but for the one given.</summary>
	static float[] TypeRates(EnemyType type, float rate)
	{
		float[] rates = new float[(int)EnemyType.MaxEnemies];
		for (int i = 0; i < rates.Length; i++) rates[i] = 1.0f;
		rates[(int)type] = rate;
		return rates;
	}

	static UFOFeiLei Mine(GameObject enemyBase, string name, Vector3 position, Quaternion rotation, GameObject healthBar, Material green, Material red)
	{
		GameObject go = PlayObject(enemyBase, name, position);
		go.transform.rotation = rotation;
		go.AddComponent<Collider>();
		go.AddComponent<AudioSource>();
		UFOFeiLei mine = go.AddComponent<UFOFeiLei>();
		mine.enemyType = EnemyType.FeiLei;
		GameObject body = PlayPart(go, "Body", Vector3.zero, PlayMat("FeiLeiShell"));
		mine.plane = new[] { body };
		mine.rollingObject = PlayPart(body, "Roller", Vector3.zero, green).transform;
		mine.greenFeiLeiMat = green;
		mine.redFeiLeiMat = red;
		mine.feileiGlow = PlayPart(body, "Glow", Vector3.zero, PlayMat("FeiLeiGlow"));
		mine.explosion = PlayObject(go, "Explosion", Vector3.zero).AddComponent<ParticleSystem>();
		mine.explosionSound = Sound(go, "ExplosionSound");
		mine.gunFireSound = Sound(go, "FireSound");
		mine.healthBar = healthBar;
		mine.firePosition = new Transform[0];
		mine.enginesWithSmoke = new GameObject[0];
		mine.engineSmokes = new GameObject[0];
		return mine;
	}

	/// <summary>A debris set of four pieces, off until the mine dies; one piece trails smoke. With
	/// several phases the pieces go off in stages, each with its explosion and sound.</summary>
	static Pieces Debris(GameObject mine, string name, PieceFlyOffType flyOff, int phases)
	{
		GameObject go = PlayObject(mine, name, Vector3.zero);
		Pieces pieces = go.AddComponent<Pieces>();
		pieces.enabled = false;
		pieces.flyOffType = flyOff;
		Material shell = PlayMat("FeiLeiShell");
		GameObject[] parts = new GameObject[4];
		for (int i = 0; i < parts.Length; i++)
			parts[i] = PlayPart(go, "Piece" + i, Quaternion.AngleAxis(90 * i, Vector3.up) * new Vector3(6, i % 2 == 0 ? 3 : -3, 0), shell);
		pieces.trails = new[] { PlayObject(parts[0], "trail", Vector3.zero) };
		pieces.phasePieces = phases > 1 ? parts : new GameObject[0];
		pieces.phaseInfo = new PhaseExplosionInfo[phases > 1 ? phases : 0];
		for (int i = 0; i < pieces.phaseInfo.Length; i++)
		{
			pieces.phaseInfo[i] = new PhaseExplosionInfo();
			pieces.phaseInfo[i].piecesCount = parts.Length / phases;
			pieces.phaseInfo[i].explosion = PlayObject(mine, name + "Explosion" + i, Vector3.zero).AddComponent<ParticleSystem>();
			pieces.phaseInfo[i].explosionSound = Sound(mine, name + "Sound" + i);
		}
		return pieces;
	}

	/// <summary>The health bar every enemy copies at Awake: a background and a bar whose length is
	/// its local Y.</summary>
	static GameObject HealthBarPrefab(GameObject prefabs)
	{
		GameObject go = PlayObject(prefabs, "EnemyHealthBar", Vector3.zero);
		EnemyHealth health = go.AddComponent<EnemyHealth>();
		health.background = PlayPart(go, "Background", Vector3.zero, PlayMat("HealthBarBackground")).transform;
		health.background.localScale = new Vector3(0.08f, 1.0f, 1.0f);
		health.bar = PlayPart(go, "Bar", Vector3.zero, PlayMat("HealthBar")).transform;
		health.bar.localScale = new Vector3(0.06f, 0.96f, 1.0f);
		health.bigPlaneBarMat = PlayMat("HealthBarBigPlane");
		return go;
	}

	static void BuildRoomEffects(GameObject room, GameObject prefabs)
	{
		PlayObject(room, "Fan", new Vector3(0.5f, 2.2f, 1.5f)).AddComponent<Fan>().speed = 900;
		PlayPart(room, "GlassRain", new Vector3(-3.2f, 0.3f, 0), PlayMat("GlassRain")).AddComponent<GlassRain>().speed = new Vector2(0.05f, -0.4f);

		GameObject go = new GameObject("OpenGun");
		go.transform.position = new Vector3(-150, 0, 90);
		OpenGun gun = go.AddComponent<OpenGun>();
		gun.rotInternal = 3.0f;
		gun.rotRate = 3.0f;
		gun.bulletSpeed = 300;
		gun.bulletLifeTime = 2;
		gun.l = PlayObject(go, "MuzzleLight", new Vector3(0, 6, 0)).AddComponent<Light>();
		gun.l.color = new Color(1.0f, 0.8f, 0.4f);
		gun.l.intensity = 2;
		gun.l.range = 60;
		GameObject bullet = PlayPart(prefabs, "OpenGunBullet", Vector3.zero, PlayMat("Tracer"));
		bullet.AddComponent<Rigidbody>().useGravity = false;
		gun.bullet = bullet;
		// The barrels point up (their -Y is the fire direction); each has a muzzle flash.
		gun.firePos = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject pos = PlayObject(go, i == 0 ? "FireLeft" : "FireRight", new Vector3(i == 0 ? -1.5f : 1.5f, 5, 0));
			pos.transform.localRotation = Quaternion.AngleAxis(180, Vector3.right);
			PlayPart(pos, "Flash", Vector3.zero, PlayMat("MuzzleFlash"));
			gun.firePos[i] = pos.transform;
		}

		GameObject wall = PlayPart(null, "BunkerWall", new Vector3(-140, 0, 70), PlayMat("Lightmapped"));
		wall.AddComponent<LightmapShaderHelper>().l = gun.l;
	}

	/// <summary>A child object at a local position (a root object when parent is null).</summary>
	static GameObject PlayObject(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = Child(parent, name);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A child drawn with a renderer and its shared material.</summary>
	static GameObject PlayPart(GameObject parent, string name, Vector3 localPosition, Material material)
	{
		GameObject go = PlayObject(parent, name, localPosition);
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}

	static Material PlayMat(string name)
	{
		Material m = new Material(Shader.Find("Turret/" + name));
		m.name = name;
		return m;
	}
}
