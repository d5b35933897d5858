/*
 * Holds the game's saved progress, settings and purchase state, its fixed balance and price
 * tables, and the pop-up screens it builds on top of these. The private constructor runs once
 * through GetInstance. It opens the "AirShooter.store" group, loads every persisted field with
 * LoadConfig, registers the purchase and reward callbacks, and preloads shared textures. Gameplay
 * code then reads the tables through getters that pick the row from the current mode, scene and
 * gun. Shop, rank and settings methods change the public fields in memory, and SaveConfig writes
 * the same set of fields back, each under its fixed numeric ID.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Everyone shares one lazily created instance from GetInstance. Most fields are public and are
/// changed directly by other code, so nothing here checks ranges when a field is assigned.
/// </summary>
public class Config
{
	#region Config file const
	
	//---------------------------------------------
	// Children related to this XML node
	//---------------------------------------------
	private const int configFileVersionID = 1;

	// Stuffs
	private const int armorLevelID = 11;

	/// <summary>
	/// Each ID is the key a value is stored under inside the config group. LoadConfig and
	/// SaveConfig must use the same ID for a field. If an ID is changed, a value saved under the
	/// old number is no longer read back, and the field falls to its default.
	/// </summary>
	private const int boughtGunTypesID = 12;
	private const int bulletDamageLevelsID = 13;
	private const int bulletSpeedLevelsID = 14;
	private const int gunBarrelCoolerLevelsID = 15;
	private const int gunStablityLevelsID = 16;
	
	private const int missileLoadLevelID = 17;
	private const int missileSlotLevelID = 18;
	
	private const int toolNumberID = 19;
	private const int toolSlotLevelID = 20;
	
	// Stage
	private const int topSecretUnlockedID = 21;
	private const int gunSelectPanelOpenedOnceID = 22;
	private const int trainingMissionCompletedID = 23;
	
	private const int lastEarthScenesUnlockedID = 24;
	private const int lastEarthMissionUnlockedID = 25;
	
	// Rank
	private const int rankID = 26;
	private const int experienceID = 27;
	
	// Coins
	private const int coinsID = 28;
	
	private const int unlockedGunTypeID = 29;
	
	private const int totalCompletedWarsID = 30;
	private const int lastRatingShowedWarsID = 31;
	private const int ratedID = 32;
	
	private const int achievementAchievedId = 33;
	private const int missionCompletedID = 34;
	
	private const int endlessHighestScoreID = 35;
	private const int topSecretHighestScoreID = 36;
	private const int totalKilledEnemiesID = 37;
	private const int useMissileTimesID = 38;
	private const int repairTimesID = 39;

	private const int upgradableIndicatedID = 40;

	private const int lastRatingShowedDateID = 41;
	
	private const int iPadTouchControlGiftID = 42;
	
	private const int doubleBountyStartTimeID = 43;
	
	private const int coinsTapJoyID = 44;
	
	//---------------------------------------------
	// Children related to this XML node
	//---------------------------------------------
	
	// Setting
	private const int settingMusicStatusID = 100;
    /// <summary>
    /// The settings IDs start at 100, the last-selection IDs at 200 and the purchase IDs at 301.
    /// This keeps them apart from the progress IDs 1 to 44, since every value shares one group.
    /// </summary>
    private const int settingSoundStatusID = 101;
	private const int settingControlStatusID = 102;
	private const int settingAccelSensiHoriID = 103;
	private const int settingAccelSensiVertID = 104;
	private const int settingTouchSensiHoriID = 105;
	private const int settingTouchSensiVertID = 106;
	private const int settingEnemyHealthBarStatusID = 107;
	private const int settingUseUserPhotoID = 108;
	
	//---------------------------------------------
	// Children related to this XML node
	//---------------------------------------------
	// This group contains information of last selected level and gun
	private const int selectedSceneID = 200;
	private const int selectedLevelID = 201;
	private const int selectedGunTypeID = 202;
	
	//---------------------------------------------
	// Children related to this XML node
	//---------------------------------------------
	// This group contains in-app-purchase related information
	private const int iapFirstTimeID = 301;
	/// <summary>
	/// The running total of real-money spending is kept in whole cents, so repeated float prices do
	/// not gather rounding error.
	/// </summary>
	private const int totalMoneyCentsID = 302;
	
	#endregion
	
	#region Confi variable
	
	// Debug flag
	public bool developmentTest = false;
	
	// used for screen shots
	public int colorCorrection = 0;
	
	// Config
	private int configFileVersion = 0;
	
	// Setting
	public bool enemyHealthBarOn;
	/// <summary>
	/// The audio and health-bar flags default to true when no saved value exists, and acceleration
	/// control defaults to false.
	/// </summary>
	public bool musicOn;
	public bool soundOn;
	public bool controlByAcceleration;
	/// <summary>
	/// The four sensitivity values are stored separately for tilt and touch. The settings sliders
	/// set them within -10..10, and LoadConfig defaults them to -5.
	/// </summary>
	public int accelSensiHori;
	public int accelSensiVert;
	public int touchSensiHori;
	public int touchSensiVert;
	public bool useUserPhoto;
	
	// Stuff	
	public int m_armorLevel;
	
	/// <summary>
	/// The missile and tool levels are upgrade levels from 0 to 3. Each one indexes its price table
	/// (three entries) while below 3.
	/// </summary>
	public int m_missileLoadLevel;
	public int m_missileSlots;
	
	/// <summary>
	/// m_toolNumber is a count of repair boxes, not a level. It starts at 5 and grows by one with
	/// each BuyOneToolBox.
	/// </summary>
	public int m_toolNumber;
	public int m_toolSlots;
	
	// Stage
	public bool m_topSecretUnlocked;
	
	public bool m_gunSelectPanelOpenedOnce;
	/// <summary>
	/// This is the highest gun type unlocked by rank. GetUpgradeableItems loops over gun types 0
	/// through this value inclusive.
	/// </summary>
	public int m_gunTypeUnlocked; // 0: Light gun, 1: Middle gun, 2: Heavy gun
	
	/// <summary>
	/// These per-gun arrays each have maxGunTypes (4) entries, indexed by gun type.
	/// m_gunTypesBought holds 1 for owned, and the level arrays hold 0..3, indexing the columns of
	/// the bullet and cooler tables.
	/// </summary>
	public int[] m_gunTypesBought;
	
	// new gun levels ( new gun + coins as its purchase")
	public int[] m_bulletDamageLevels;
	public int[] m_bulletSpeedLevels;
	public int[] m_gunBarrelCoolerLevels;
	public int[] m_gunStablityLevels;
	
	/// <summary>
	/// There is one entry per missionInfo row, and 1 means completed. The completion properties
	/// below compare against exactly 1.
	/// </summary>
	public int[] missionCompleted;
	
	// endless mode
	public int m_lastEarthScenesUnlocked;
	/// <summary>
	/// Holds the highest mission index reachable in story mode. CheckRankUp overwrites it from
	/// unlockedMissionOfRank rather than raising it step by step.
	/// </summary>
	public int m_lastEarthMissionUnlocked;
	
	// Rank
	public int m_rank;
	public int m_experience;

	// Coins
	public int m_coins;
	/// <summary>
	/// This is a separate counter that only TapJoyCallBack adds to. It is saved on its own and is
	/// never added into m_coins here.
	/// </summary>
	public int m_coins_tapjoy;

	// Rating
	public int m_totalCompletedWars = 0;
	public bool m_rated = false;
	/// <summary>
	/// LoadConfig overwrites this initializer with its own default of -5.
	/// </summary>
	public int m_lastRatingShowedWars = int.MinValue;
	/// <summary>
	/// Stored as a plain integer. Its encoding is decided by whoever writes it.
	/// </summary>
	public int m_lastRatingShowedDate;

	// Achievement
	public bool m_upgradableIndicated = false;
	
	// 临时奖励物品true---显示，false---隐藏
	public bool showEquipPanelAtStart = true;
	
	/// <summary>
	/// The constructor sets this to true right after LoadConfig, so the saved value is replaced on
	/// every start.
	/// </summary>
	public bool m_iPadTouchControlGift;
	
	/// <summary>
	/// Saved as DateTime.ToBinary. LoadConfig clears it to DateTime.MinValue whenever the bounty
	/// window has already passed or has not yet begun.
	/// </summary>
	public DateTime m_doubleBountyStartTime;
	/// <summary>
	/// This flag is not persisted. LoadConfig recomputes it from the start time, and
	/// BuyDoubleBounty sets it.
	/// </summary>
	public bool doubleBountyStarted;
	
	// Achievement - Statistic
	public int m_endlessHighestScore;
	/// <summary>
	/// These statistics are only stored and loaded here. Other code updates them and compares them
	/// against achievement thresholds.
	/// </summary>
	public int m_topSecretHighestScore;
	public int m_totalKilledEnemies;
	
	/// <summary>
	/// There is one entry per MyAchievement value up to MaxAchievements, and it is saved with that
	/// fixed length.
	/// </summary>
	public int[] m_achievementAchieved;
	
	public int m_useMissileTimes;
	public int m_repairTimes;
	
	// Achievement - Other temporaty variable
	public int maxTimeKill = 0;
	/// <summary>
	/// These kill counters are never loaded or saved, so they start at 0 on every launch.
	/// </summary>
	public int maxTimeKill_5Second = 0;
	public int maxTimeKill_15Second = 0;
	
	// Last selected 
	public int m_scene;
	/// <summary>
	/// In story mode m_level indexes missionInfo, and in endless mode m_scene indexes
	/// endlessSceneInfo. m_gunType selects the row of the gun tables, except in space scenes.
	/// </summary>
	public int m_level;
	public int m_gunType;
	
	// IAP related
	private bool iapFirstTime = true;
	/// <summary>
	/// Both purchase fields are private. Only BuyCoinPackageCallback changes them, and SaveConfig
	/// persists them.
	/// </summary>
	private int totalMoneyCents = 0;
	#endregion
	
	#region Game related variables
	// endlessMode is used to tell aircraft controls which mode(endless mode or story mode) is playing.
	// so endlessMode must be placed here, not in configFile( which describes winner's status)
	private bool m_endlessMode = false;

	/// <summary>
	/// This mode flag is not part of the saved set. It lives only for the current run and decides
	/// which of m_scene or m_level the skybox and gun getters read.
	/// </summary>
	public bool endlessMode 
	{
		get {return m_endlessMode;}
		set {m_endlessMode = value;}
	}
	/// <summary>
	/// This is true only in story mode with mission 0 selected. In endless mode it is always false,
	/// whatever m_level holds.
	/// </summary>
	public bool isTrainingMission {
		get {
			return !endlessMode && m_level == 0;
		}
	}
	/// <summary>
	/// This property needs missionCompleted to be loaded, which the constructor does before any
	/// caller can reach it.
	/// </summary>
	public bool trainingMissionCompleted {
		get {
			return missionCompleted[0] == 1;
		}
	}
	
	/// <summary>
	/// It checks indices 0 through 16, the training mission and the 16 earth missions. A single
	/// entry that is not 1 makes it false.
	/// </summary>
	public bool earthMissionCompleted {
		get {
			for (int i = 0; i < spaceMissionStartIndex; i++) {
				if (missionCompleted[i] != 1) {
					return false;
				}
			}
			return true;
		}
	}
	
	public bool spaceMissionCompleted {
		get {
			// This checks the four space missions, indices 17 through 20 of the 21-entry
			// missionInfo.
			for (int i = spaceMissionStartIndex; i < missionCompleted.Length; i++) {
				if (missionCompleted[i] != 1) {
					return false;
				}
			}
			return true;
		}
	}
	
	// achievement system is not a part of config system, so don't put into
	// the config structures defined above, do not use config system's routine to save it.
	public bool configFileAlreadyExist;
	/// <summary>
	/// The single instance. It stays null until the first GetInstance call runs the constructor.
	/// </summary>
	private static Config singleton = null;
	
	/// <summary>
	/// Stays null until InitSocialSystem is called. GetAchievementPanel reads achievement
	/// descriptions through it.
	/// </summary>
	private MySocial social;
	
	public readonly string flurryApplicationKey = "YOUR_FLURRY_API_KEY";
	public readonly string iosRatingURL = "https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=YOUR_APP_STORE_ID&type=Purple+Software";
	
	public readonly string chartboostAppID = "YOUR_CHARTBOOST_APP_ID";
	public readonly string chartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
	public readonly string chartboostAppID_Android = "YOUR_CHARTBOOST_ANDROID_APP_ID";
	public readonly string chartboostAppSignature_Android = "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";
	
	public readonly string tapJoyAppID = "YOUR_TAPJOY_APP_ID";
	public readonly string tapJoyAppSecretKey = "YOUR_TAPJOY_SECRET_KEY";
	
	
	/// <summary>
	/// A handle returned by KWConfig.LoadConfigGroup. Every Get and Set call passes it, and it is
	/// -1 until the constructor loads the group.
	/// </summary>
	private int configGroup = -1;
	/// <summary>
	/// IsDarkSkybox matches skybox types by linear search against this list.
	/// </summary>
	private SkyboxType[] darkSkyboxes = 
	{
		SkyboxType.DarkLightning
	};
	
	/// <summary>
	/// A scene or mission counts as "space" when its skybox appears in this list. That choice
	/// switches the gun getters to the space gun.
	/// </summary>
	private SkyboxType[] spaceSkyboxes = 
	{
		SkyboxType.Moon,
		SkyboxType.Mars
	};
	
	/// <summary>
	/// Endless scenes indexed by m_scene. Index 5 onward use space skyboxes, which matches
	/// spaceSceneStartIndex.
	/// </summary>
	public readonly MissionInfo[] endlessSceneInfo = 
	{
		new MissionInfo(SkyboxType.Daylight,	"Daylight", 	string.Empty),
		new MissionInfo(SkyboxType.DawnDust, 	"Dawndust", 	string.Empty),
		new MissionInfo(SkyboxType.Raining,		"Raining", 		string.Empty),
		new MissionInfo(SkyboxType.MoonNight,	"Moon night", 	string.Empty),
		new MissionInfo(SkyboxType.Morning,		"Morning", 		string.Empty),
		new MissionInfo(SkyboxType.Moon,		"Space: Moon", 	string.Empty),
		new MissionInfo(SkyboxType.Mars,		"Space: Mars", 	string.Empty)
	};

	// mission unlocking for each rank
	public readonly int[] unlockedMissionOfRank =
	{
		0,
		2,
		4,
		6,
		8,
		10,
		12,
		13,
		14,
		15,
		16,
		16
	};

	// endless scene unlocking for each rank
	public readonly int[] unlockedSceneOfRank =
	{
		0,
		1,
		2,
		2,
		3,
		3,
		3,
		3,
		3,
		4,
		4,
		4
	};

	// new gun unlocking for each rank
	public readonly int[] unlockedGunOfRank =
	{
		0,
		0,
		0,
		1,
		0,
		0,
		2,
		0,
		0,
		0,
		0,
		0
	};

	/// <summary>
	/// The rank tables above have 12 entries, for ranks 0 through 11, and CheckRankUp reads them at
	/// the new rank after incrementing. For example, reaching rank 3 sets the missions to 6 and the
	/// scenes to 2, and unlocks gun 1, since the entry is above 0. Reaching this rank, 7, unlocks
	/// Top Secret.
	/// </summary>
	public readonly int rankForReleasingTopSecret = 7;

	/// <summary>
	/// The first space scene in endlessSceneInfo: "Space: Moon" at index 5.
	/// </summary>
	public readonly int spaceSceneStartIndex = 5;
	/// <summary>
	/// Story missions indexed by m_level. Index 0 is training, 1 to 16 are earth missions, and 17
	/// to 20 are space missions. Its length (21) also sizes missionCompleted.
	/// </summary>
	public readonly MissionInfo[] missionInfo = 
	{
		new MissionInfo(SkyboxType.Daylight,	"Training", 	"Learn how to play \nTurret Commander."				),
		new MissionInfo(SkyboxType.DawnDust, 	"Mission 1", 	"Shoot down 40 BF-109s"							),
		new MissionInfo(SkyboxType.Daylight,	"Mission 2", 	"You are surrounded by \nenemy aircrafts. \nShoot down 50 in 5 minutes"),
		new MissionInfo(SkyboxType.Raining, 	"Mission 3", 	"You are under attack by \n40 ME-110 planes. \nShoot down all of them."),
		new MissionInfo(SkyboxType.Fogging, 	"Mission 4", 	"Shoot down 60 enemy \naircraft while flying \nthrough the clouds"	),
		new MissionInfo(SkyboxType.DawnDust, 	"Mission 5", 	"You are under attack \nby a squadron of 50 \nP-10031s. \nShoot them all down."),
		new MissionInfo(SkyboxType.DarkLightning, "Mission 6", "Shoot down 80 enemy \naircraft during a \nnighttime rainstorm."	),
		new MissionInfo(SkyboxType.Daylight, 	"Mission 7", 	"Shoot down 60 enemy \naircraft while in high \nwinds."		),
		new MissionInfo(SkyboxType.MoonNight, 	"Mission 8", 	"Shoot down the HE-111"							),
		new MissionInfo(SkyboxType.Daylight, 	"Mission 9", 	"You are under attack \nby 60 HE-162s. \nShoot them all down."	),
		new MissionInfo(SkyboxType.DawnDust, 	"Mission 10", 	"All enemy aircraft will \nfly away after their \nfirst attack. \nShoot them all down \nbefore they escape."	),
		new MissionInfo(SkyboxType.MoonNight, 	"Mission 11", 	"Your turret is damaged \nand can't rotate left. \nShoot down 80 enemy \naircraft."	),
		new MissionInfo(SkyboxType.Daylight, 	"Mission 12",	"Shoot down 60 enemy \naircraft with reinforced \ndefensive plating."	),
		new MissionInfo(SkyboxType.DawnDust, 	"Mission 13",	"Your radar is damaged. \nShoot down 100 enemy \naircraft."	),
		new MissionInfo(SkyboxType.MoonNight,	 "Mission 14",	"The guns' cooling system \nis damaged. \nShoot down 100 enemy \naircraft."	),
		new MissionInfo(SkyboxType.Morning, 	"Mission 15",	"Enemy aircraft speed is \ndoubled. \nShoot down 100 enemy \naircraft."	),
		new MissionInfo(SkyboxType.Raining, 	"Mission 16",	"Shoot down the GO-229"							),
		new MissionInfo(SkyboxType.Moon, 		"Space Mission 1", "Survive as you try to \navoid all these floating \nmines!"	),
		new MissionInfo(SkyboxType.Mars, 		"Space Mission 2", "Don't let the UFOs escape. \nTake down at least 40 of \nthem."	),
		new MissionInfo(SkyboxType.Moon, 	"Space Mission 3", 	"Enemy UFO transfer \nconstantly. Shoot down \n40 of them"		),
		new MissionInfo(SkyboxType.Mars,		"Space Mission 4", "Shoot down 60 cloaked \nUFOs"							)
	};
	/// <summary>
	/// The boundary between earth and space missions used by the completion properties. It must
	/// match the first space entry in missionInfo.
	/// </summary>
	public readonly int spaceMissionStartIndex = 17;

	public readonly string[] gunName = 
	{
		"Light Machine Gun", 	//0
		"Middle Machine Gun", 	//1
		"Heavy Machine Gun",	//2
		"Space Gun"				//3
	};
	
	/// <summary>
	/// Sets the length of every per-gun array and the loop bound in BoughtGuns and SaveConfig. The
	/// gun table rows and gunName must have the same count.
	/// </summary>
	public readonly int maxGunTypes = 4;
	/// <summary>
	/// The row used in every space scene. It is skipped by BoughtGuns, and it is bought through
	/// ReleaseTopSecret rather than BuyGun.
	/// </summary>
	public readonly int spaceGunType = 3;
	
	/// <summary>
	/// Player hit points indexed by m_armorLevel, 0 to 3.
	/// </summary>
	public readonly int[] playerHealth = 
	{
		4000,
		5300,
		6600,
		8000
	};

	/// <summary>
	/// Damage per bullet, with gun type as row and upgrade level 0..3 as column. Columns 0 and 3
	/// also anchor the heat-rate interpolation.
	/// </summary>
	public readonly int[,] bulletDamage = 
	{
		{100,	170,	220,	280	},
		{300,	380,	480,	600	},
		{650,	750,	860,	1000},//ld
		{1200,	1600,	2050,	2600}//cz
	};

	/// <summary>
	/// Same shape as bulletDamage: row is gun type, column is speed level.
	/// </summary>
	public readonly int[,] bulletSpeed = 
	{
		{ 1500,	1700,	1850,	2100	},//tsd22((tsd+ld)/2)
		{ 2200,	2400,	2700,	3100	},//ld
		{ 3200,	3400,	3650,	4000	},//gsd  (tsd+ld)*2+longbi/8
		{ 4000,	4500,	5200,	6000	}//cz
	};	
	/// <summary>
	/// Per gun, the heat rate at the lowest (column 0) and highest (column 1) upgrade combination.
	/// GetCurrentGunHeatRate interpolates between them.
	/// </summary>
	public readonly int[,] bulletHeatRate = {
		{30, 45},
		{30, 48},
		{30, 52},
		{30, 52}
	};			
	/// <summary>
	/// Cooling speed by gun type (row) and cooler level 0..3 (column), read by the cooling-speed
	/// getters.
	/// </summary>
	public readonly int[,] gunBarrelCoolingSpeed = 
	{//xi	tian	
		{ 80,	105,	130,	170	},//tst
		{ 70,	110,	140,	180	},//lt
		{ 70,	110,	145,	190	},//gst
		{ 80,	120,	160,	200	}//cz
	};
	
	/// <summary>
	/// The heat ceiling the comment describes is kept in the same units as the heat rates and
	/// cooling speeds above.
	/// </summary>
	public readonly int gunHeatLimitation = 1000;	// if GunHeat exceeds this value, any shooting request will be ignored.
	/// <summary>
	/// The heat-wave threshold sits below gunHeatLimitation, so the wave trigger point comes before
	/// the point where shooting is refused.
	/// </summary>
	public readonly float gunHeatWaveLimit = 600;	// if GunHeat exceeds this value and never be decreased, a HeatWave will come.
	
	// user have to reload the missile(s) after launching one.
	public readonly int[] missileLoadTime = 
	{
		40,
		35,
		30,
		25
	};
	
	/// <summary>
	/// A flat amount applied to any target. It is large enough to exceed the health of the regular
	/// enemies in enemyHealth, though not that of the boss entries.
	/// </summary>
	public readonly int missileDamage = 10000;
	
	/// <summary>
	/// Enemy hit points. This table, enemyDemageRate and enemyEmergeDistance are parallel arrays of
	/// 14 entries in the same enemy order, so an index means the same enemy in all three.
	/// </summary>
	public readonly int[] enemyHealth = 
	{
		200,	//BF109
		800,	//ME110
		1500,	//P51D
		35000,	//GO229
		1500,	//HE51 - HE51 robot
		2000,	//HE111 - HE111 robot
		2800,	//ME262 - ME262 robot
		65000,	//BOSS1 - MIG25 robot
		3000,	//HE162 - HE162XP robot
		15000,	//J87 - J87 robot 吉上
		170000,	//BOSS2 - BOMBER robot
		5000,	//BARAGE ROBOT
		350000, //Robot Space Ship
		1 //mine
	};
	
	/// <summary>
	/// Damage each enemy type deals, parallel to enemyHealth. The zero entries belong to the boss
	/// types, as noted.
	/// </summary>
	public readonly int[] enemyDemageRate = {
		20,	//BF109
		30,	//ME110
		45,	//P51D
		60,	//x229
		35,	//HE51 - HE51 robot
		35,	//HE111 - HE111 robot
		35,	//ME262 - ME262 robot
		90,	//BOSS1 - MIG25 robot
		30,	//HE162 - HE162XP robot
		30,	//J87 - J87 robot
		0,	//BOSS2 - BOMBER robot  (boss level doesn't have this property)
		40,	//BARAGE ROBOT
		0, 	//Robot Space Ship	(boss level doesn't have this property)
		1000, //mine	(destroy player instantly)
	};
	/// <summary>
	/// A growth factor stored for enemy damage. It is only declared here and not applied by this
	/// class.
	/// </summary>
	public readonly float enemyDemageRiseRatio = 0.3f;
		
	/// <summary>
	/// Spawn distance per enemy type, parallel to enemyHealth. The last entry is 0.
	/// </summary>
	public readonly int[] enemyEmergeDistance = 
	{
		2100,	//BF109
		2100,	//ME110
		2100,	//P51D
		2100,	//GO229
		2200,	//HE51 - HE51 robot
		2200,	//HE111 - HE111 robot
		2200,	//ME262 - ME262 robot
		2200,	//BOSS1 - MIG25 robot
		2200,	//HE162 - HE162XP robot
		2500,	//J87 - J87 robot
		3000,	//BOSS2 - BOMBER robot
		2500,	//BARAGE ROBOT
		3000, 	//Robot Space Ship
		0
	};

	// exp needed for ranking up
	public readonly int[] rankUpExp = 
	{
		100,
		500,
		2200,
		5500,
		12000,
		20000,
		34000,
		55000,
		80000,
		99000,
		128000
	};
	
	//rank		Lieutenant Major  Brigadier General  Four-Star General
	//Points	100		  500     2200               5500		 12000 
	//Rank	 enlisted man 2nd Lieutenant   1st Lieutenant   Flight officer
	
	//rank        Major         Colonel         Commander       Gen. of Army
	//Points     20,000        34,000          55,000          80,000 	 
	//Rank        Five-Star General   Secret Air Force General
	//Points      99,000              128,000  
	
	//--------------------------------------
	// Other   
	//--------------------------------------
	public readonly int maxRanks = 11;
	
	/// <summary>
	/// A message per rank, indexed by the new rank, so index 0 is never shown after a rank-up.
	/// There are 12 entries, for ranks 0 through 11.
	/// </summary>
	public readonly string[] rankupText = 
	{
		"XX",
		"Congratulations! You unlocked: \nMission 1 and Mission 2 \nEndless mode",
		"Congratulations! You unlocked: \nMission 3 and Mission 4 \nNew scene of endless mode",
		"Congratulations! You unlocked: \nMission 5 and Mission 6 \nMiddle machine gun",
		"Congratulations! You unlocked: \nMission 7 and Mission 8 \nNew scene of endless mode",
		"Congratulations! You unlocked: \nMission 9 and Mission 10",
		"Congratulations! You unlocked: \nMission 11 and 12 \nHeavy machine gun",
		"Congratulations! You unlocked: \nMission 13 \nTop Secret",
		"Congratulations! You unlocked: \nMission 14",
		"Congratulations! You unlocked: \nMission 15 \nNew scene of endless mode",
		"Congratulations! You unlocked: \nMission 16",
		"Congratulations! \nYou've reached the highest rank!"
	};
	
	/// <summary>
	/// The health restored by a repair box. Two boss values are kept separately from this general
	/// one.
	/// </summary>
	public readonly float repairHealthPoint = 1600.0f;
	public readonly float boss1RepairHealthPoint = 800.0f;
	public readonly float boss2RepairHealthPoint = 1500.0f;
	
	#endregion
	
	#region Price tags
	
	/// <summary>
	/// Armor prices by current level: entry i is the cost to go from level i to i+1.
	/// UpgradeArmorLevel reads the entry at the current level before incrementing it.
	/// </summary>
	public readonly int[] armorPrice = 
	{
		2000,
		15000,
		40000		
	};
	
	/// <summary>
	/// A repair box has a flat price. toolStationPrice, missileStationPrice and
	/// missileLoadTimePrice are priced per level like armorPrice.
	/// </summary>
	public readonly int toolPrice = 500;
	public readonly int[] toolStationPrice = 
	{
		1000,
		8000,
		20000
	};
	
	public readonly int[] missileStationPrice = 
	{
		2000,
		12000,
		30000
	};
	
	public readonly int[] missileLoadTimePrice = 
	{
		1000,
		5000,
		10000
	};
	
	/// <summary>
	/// Paid once in ReleaseTopSecret. GetUpgradeableItems also counts it while Top Secret is still
	/// locked.
	/// </summary>
	public readonly int topSecretPrice = 20000;
	
	/// <summary>
	/// The coin price of the double-bounty window. Buying again restarts the window from the
	/// current time.
	/// </summary>
	public readonly int doubleBountyPrice = 1200;	// Price of buying doubleBounty ability
	/// <summary>
	/// The bounty duration in seconds: 2 × 60 × 60 = 7200, or two hours, added to the start time in
	/// LoadConfig.
	/// </summary>
	public readonly int doubleBountyTime = 2 * 60 * 60;	// How long does the double bounty work
	
	/// <summary>
	/// The coin price to buy each gun type. The 0 for the space gun is never charged, because
	/// ReleaseTopSecret marks that gun as bought instead.
	/// </summary>
	public readonly int[] gunPrice = new int[]
	{
		0,	//money for 1st gun . no need to pay
		5000,	// 2nd gun
		30000,	// 3rd gun
		0
	};
		
	// pay for gun
	public readonly int[,] bulletDamagePrice = new int[,]
	{
		{ 50,	100,	200,	}, 
		{ 1000,	1800,	3500,	},
		{ 6000,	15000,	32000,	},
		{ 3000,	8000,	15000,	}
	};
	
	/// <summary>
	/// The three price tables have the same shape: row is gun type, and column i is the cost of
	/// going from level i to i+1. A gun at level 3 has no column to read.
	/// </summary>
	public readonly int[,] bulletSpeedPrice = new int[,]
	{
		{ 50,	100,	200,	}, 
		{ 1000,	1800,	3500,	},
		{ 6000,	15000,	32000,	},
		{ 3000,	8000,	15000,	}
	};

	/// <summary>
	/// This table happens to hold the same numbers as the damage and speed tables, but it is read
	/// separately, so each can be changed alone.
	/// </summary>
	public readonly int[,] gunCoolerPrice = new int[,]
	{
		{ 50,	100,	200,	}, 
		{ 1000,	1800,	3500,	},
		{ 6000,	15000,	32000,	},
		{ 3000,	8000,	15000,	}
	};
	
	//--------------------------------------
	// In-App-Purchase
	//--------------------------------------
	public readonly CoinPackageInfo[] coinPrice = 
	{
		new CoinPackageInfo("1,200 Coins", 		1200, 	"0.99",	"com.brivaren.airshooter.IAPCoinPackage1"	),
		new CoinPackageInfo("4,000 Coins",		4000,	"2.99",	"com.brivaren.airshooter.IAPCoinPackage2"	),
		new CoinPackageInfo("8,000 Coins",		8000,	"4.99",	"com.brivaren.airshooter.IAPCoinPackage3"	),
		new CoinPackageInfo("24,000 Coins",		24000,	"9.99",	"com.brivaren.airshooter.IAPCoinPackage4"	),
		new CoinPackageInfo("50,000 Coins",		50000,	"19.99",	"com.brivaren.airshooter.IAPCoinPackage5"	),
		new CoinPackageInfo("140,000 Coins",	140000,	"49.99",	"com.brivaren.airshooter.IAPCoinPackage6"	),
		new CoinPackageInfo("300,000 Coins",	300000,	"99.99",	"com.brivaren.airshooter.IAPCoinPackage7"	),
	};
	
	//--------------------------------------
	// In-App-Purchase for Andorid
	//--------------------------------------
	public readonly CoinPackageInfo[] coinPrice_Android = 
	{
		new CoinPackageInfo("8,000 Coins",		8000,	"4.99",		"kwtcd.coinpackage3"	),
		new CoinPackageInfo("24,000 Coins",		24000,	"9.99",		"kwtcd.coinpackage4"	),
		new CoinPackageInfo("50,000 Coins",		50000,	"19.99",	"kwtcd.coinpackage5"	),
		new CoinPackageInfo("140,000 Coins",	140000,	"49.99",	"kwtcd.coinpackage6"	),
		new CoinPackageInfo("300,000 Coins",	300000,	"99.99",	"kwtcd.coinpackage7"	),
	};
	#endregion
	
	#region Creation and load and save

	/// <summary>
	/// The order matters here. The group handle must exist before LoadConfig, and LoadImages runs
	/// last because LoadTurretPhoto depends on the loaded useUserPhoto flag.
	/// </summary>
	private Config()
	{
		// This sets a global frame cap when the singleton is first built.
		Application.targetFrameRate = 30;
		
		KWFlurry.StartSession(flurryApplicationKey);
	
		// Recorded before the group is loaded, so callers can tell a first launch from a saved
		// game.
		configFileAlreadyExist = KWConfig.ConfigFileExist("AirShooter.store");

		// The handle is kept in configGroup and used by every later load and save.
		configGroup = KWConfig.LoadConfigGroup("AirShooter.store");
		// On a first launch with no stored values, each Get call returns its default, so the
		// fields start with the defaults written in LoadConfig.
		LoadConfig();
		
		// Forced to true after loading, whatever value was stored.
		m_iPadTouchControlGift = true;
		
		//only iphoneStore
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Purchase support starts only on iPhone and Android. The Android call also takes a
			// license key.
			KWAppleIAP.Init();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			KWAppleIAP.Init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
		}
		//only iphoneStore, IPadStore
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android )
		{		
			// Completed or failed transactions come back through BuyCoinPackageCallback, which is
			// where coins are credited.
			KWAppleIAP.purchaseProductDelegate = BuyCoinPackageCallback;
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			// The ad service gets its Android or iOS credentials, chosen by the runtime platform.
			KWChartBoost.Init(chartboostAppID_Android, chartboostAppSignature_Android);
		}
		else
		{
			KWChartBoost.Init(chartboostAppID, chartboostAppSignature);
		}
		
		// Reward points arrive later through TapJoyCallBack, which adds them to m_coins_tapjoy and
		// saves.
		KWTapJoy.Init(tapJoyAppID, tapJoyAppSecretKey);
		KWTapJoy.tapJoyDelegate = TapJoyCallBack;
		
		// Builds the cover textures, the rank caches and the UI textures, and loads the turret
		// photo.
		LoadImages();
	}
	
	// Get the singleton of Config from this function
	public static Config GetInstance()
	{
		// The first call runs the whole constructor, with its file access and service setup. Later
		// calls return the same object.
		if(singleton == null)
			singleton = new Config();
		
		return singleton;
	}
	
	/// <summary>
	/// Must be called before GetAchievementPanel, which reads achievement text through social.
	/// </summary>
	public void InitSocialSystem()
	{
		social = MySocial.GetInstance();
	}
	
	// Load configs from configure file
	public void LoadConfig()
	{
		// Each value uses the default given here when nothing is stored under its ID. The arrays
		// come back sized to the requested length.
		configFileVersion = 					KWConfig.GetInteger(configGroup, configFileVersionID, 0);
		m_armorLevel = 							KWConfig.GetInteger(configGroup, armorLevelID, 0);
		m_gunTypeUnlocked = 					KWConfig.GetInteger(configGroup, unlockedGunTypeID, 0);
		// The bought flags are read with length maxGunTypes (4), so gun type indexing stays in
		// range.
		m_gunTypesBought = 						KWConfig.GetIntArray(configGroup, boughtGunTypesID, maxGunTypes);
		// Gun 0 is always owned after a load, even if the stored flags say otherwise.
		m_gunTypesBought[0] = 1;
		m_bulletDamageLevels = 					KWConfig.GetIntArray(configGroup, bulletDamageLevelsID, maxGunTypes);
		m_bulletSpeedLevels = 					KWConfig.GetIntArray(configGroup, bulletSpeedLevelsID, maxGunTypes);
		m_gunBarrelCoolerLevels = 				KWConfig.GetIntArray(configGroup, gunBarrelCoolerLevelsID, maxGunTypes);
		m_missileLoadLevel = 					KWConfig.GetInteger(configGroup, missileLoadLevelID, 0);
		m_missileSlots = 						KWConfig.GetInteger(configGroup, missileSlotLevelID, 0);
		// A new profile starts with 5 repair boxes, the same value the two reset methods restore.
		m_toolNumber = 							KWConfig.GetInteger(configGroup, toolNumberID, 5);
		m_toolSlots = 							KWConfig.GetInteger(configGroup, toolSlotLevelID, 0);
		m_topSecretUnlocked = 					KWConfig.GetBoolean(configGroup, topSecretUnlockedID, false);
		m_gunSelectPanelOpenedOnce = 			KWConfig.GetBoolean(configGroup, gunSelectPanelOpenedOnceID, false);
		m_lastEarthScenesUnlocked = 			KWConfig.GetInteger(configGroup, lastEarthScenesUnlockedID, 0);
		m_lastEarthMissionUnlocked = 			KWConfig.GetInteger(configGroup, lastEarthMissionUnlockedID, 0);
		m_rank = 								KWConfig.GetInteger(configGroup, rankID, 0);
		m_experience = 							KWConfig.GetInteger(configGroup, experienceID, 0);
		m_coins = 								KWConfig.GetInteger(configGroup, coinsID, 0);
		m_coins_tapjoy = 						KWConfig.GetInteger(configGroup, coinsTapJoyID, 0);
		m_totalCompletedWars = 					KWConfig.GetInteger(configGroup, totalCompletedWarsID, 0);
		// -5 is the default when no value is stored, so a fresh profile starts with a negative
		// "last shown" count.
		m_lastRatingShowedWars = 				KWConfig.GetInteger(configGroup, lastRatingShowedWarsID, -5);
		m_rated = 								KWConfig.GetBoolean(configGroup, ratedID, false);
		// The array length follows the MyAchievement enum count. Adding achievements changes the
		// length requested here and in SaveConfig.
		m_achievementAchieved = 				KWConfig.GetIntArray(configGroup, achievementAchievedId, (int)MyAchievement.MaxAchievements);
		// Sized by missionInfo.Length (21). The completion properties and ResetGameStatus depend
		// on this length.
		missionCompleted = 						KWConfig.GetIntArray(configGroup, missionCompletedID, missionInfo.Length);
		m_endlessHighestScore = 				KWConfig.GetInteger(configGroup, endlessHighestScoreID, 0);
		m_topSecretHighestScore = 				KWConfig.GetInteger(configGroup, topSecretHighestScoreID, 0);
		m_totalKilledEnemies = 					KWConfig.GetInteger(configGroup, totalKilledEnemiesID, 0);
		m_useMissileTimes = 					KWConfig.GetInteger(configGroup, useMissileTimesID, 0);
		m_repairTimes = 						KWConfig.GetInteger(configGroup, repairTimesID, 0);
		m_upgradableIndicated = 				KWConfig.GetBoolean(configGroup, upgradableIndicatedID, false);
		m_lastRatingShowedDate =				KWConfig.GetInteger(configGroup, lastRatingShowedDateID, 0);
		m_iPadTouchControlGift = 				KWConfig.GetBoolean(configGroup, iPadTouchControlGiftID, false);
		
		// When nothing is stored, the default 0 decodes to a time far in the past, and the check
		// below then clears the bounty.
		long binaryTimeBack = KWConfig.GetInt64(configGroup, doubleBountyStartTimeID, 0);
		m_doubleBountyStartTime = DateTime.FromBinary(binaryTimeBack);
		
		// The bounty window is [start, start + 7200 s]. For example, a bounty bought at 10:00 is
		// active until 12:00, and a load at 11:30 sets doubleBountyStarted.
		DateTime doubleBountyEndTime = m_doubleBountyStartTime.AddSeconds(doubleBountyTime);
		DateTime curTime = DateTime.Now;
		// Both comparisons are strict, so a start time equal to now or an end time equal to now
		// counts as inactive.
		if(curTime.CompareTo(m_doubleBountyStartTime) > 0 && curTime.CompareTo(doubleBountyEndTime) < 0)
		{
			doubleBountyStarted = true;
		}
		else
		{
			doubleBountyStarted = false;
			// An expired or invalid bounty is cleared here. The next SaveConfig then stores
			// DateTime.MinValue instead of the old start.
			m_doubleBountyStartTime = DateTime.MinValue;
		}
		
		enemyHealthBarOn = 						KWConfig.GetBoolean(configGroup, settingEnemyHealthBarStatusID, true);
		musicOn = 								KWConfig.GetBoolean(configGroup, settingMusicStatusID, true);
		soundOn =								KWConfig.GetBoolean(configGroup, settingSoundStatusID, true);
		controlByAcceleration = 				KWConfig.GetBoolean(configGroup, settingControlStatusID, false);
		// The four sensitivities default to -5, inside the -10..10 range of the setting sliders.
		accelSensiHori = 						KWConfig.GetInteger(configGroup, settingAccelSensiHoriID, -5);
		accelSensiVert = 						KWConfig.GetInteger(configGroup, settingAccelSensiVertID, -5);
		touchSensiHori = 						KWConfig.GetInteger(configGroup, settingTouchSensiHoriID, -5);
		touchSensiVert = 						KWConfig.GetInteger(configGroup, settingTouchSensiVertID, -5);
		useUserPhoto = 							KWConfig.GetBoolean(configGroup, settingUseUserPhotoID, false);
		
		m_scene = 								KWConfig.GetInteger(configGroup, selectedSceneID, 0);
		m_level = 								KWConfig.GetInteger(configGroup, selectedLevelID, 0);
		m_gunType = 							KWConfig.GetInteger(configGroup, selectedGunTypeID, 0);
		
		// The first-purchase flag defaults to true, so the first completed coin purchase logs a
		// one-time event.
		iapFirstTime = 							KWConfig.GetBoolean(configGroup, iapFirstTimeID, true);
		totalMoneyCents = 						KWConfig.GetInteger(configGroup, totalMoneyCentsID, 0);
	}
	
	/// <summary>
	/// Resets progress in memory to a new-game state. It leaves statistics, achievements, settings
	/// and the coin purchase totals alone, and saves nothing, so SaveConfig must follow for the
	/// reset to last.
	/// </summary>
	public void ResetGameStatus()
	{
		m_topSecretUnlocked = false;
		
		m_lastEarthScenesUnlocked = 0;
		m_lastEarthMissionUnlocked = 0;
		
		m_rank = 0;
		m_experience = 0;
		
		m_coins = 0;
		
		m_toolNumber = 5;
		
		m_armorLevel = 0;
		m_missileLoadLevel = 0;
		m_missileSlots = 0;
		m_toolSlots = 0;
		m_gunTypeUnlocked = 0;
		
		for(int i = 0; i < missionCompleted.Length; i++)
		{
			missionCompleted[i] = 0;
		}
		
		// The per-gun arrays are cleared over maxGunTypes entries, including the space gun's
		// bought flag and levels.
		for(int i = 0; i < maxGunTypes; i++)
		{
			m_gunTypesBought[i] = 0;
			m_bulletDamageLevels[i] = 0;
			m_bulletSpeedLevels[i] = 0;
			m_gunBarrelCoolerLevels[i] = 0;
		}
		// Gun 0 is given back after the loop cleared it, which keeps the rule that the first gun
		// is always owned.
		m_gunTypesBought[0] = 1;
	}
	/// <summary>
	/// Sets progress to just after training: mission 0 completed, rank 1, 24000 coins, and guns
	/// unlocked through type 2. Like ResetGameStatus, it changes memory only.
	/// </summary>
	public void ResetGameStatus2()
	{
		m_topSecretUnlocked = false;
		
		// Index 0 is set to completed here, and the loop below starts at 1, so training stays
		// marked.
		missionCompleted[0] = 1;
		m_lastEarthScenesUnlocked = 1;
		m_lastEarthMissionUnlocked = 2;
		
		m_rank = 1;
		m_experience = 0;
		
		m_coins = 24000;
		
		m_toolNumber = 5;
		
		m_armorLevel = 0;
		m_missileLoadLevel = 0;
		m_missileSlots = 0;
		m_toolSlots = 0;
		// Unlocks guns up to type 2, while the bought flags below leave only gun 0 owned.
		m_gunTypeUnlocked = 2;
		
		for(int i = 0; i < maxGunTypes; i++)
		{
			m_gunTypesBought[i] = 0;
			m_bulletDamageLevels[i] = 0;
			m_bulletSpeedLevels[i] = 0;
			m_gunBarrelCoolerLevels[i] = 0;
		}
		m_gunTypesBought[0] = 1;
		
		for(int i = 1; i < missionCompleted.Length; i++)
		{
			missionCompleted[i] = 0;
		}
	}
	
	// Save settings to xml file, this should be called before leaving game
	public void SaveConfig()
	{
		// Writes the same fields LoadConfig reads, under the same IDs. A field added to one method
		// must be added to the other or it is lost between runs.
		KWConfig.SetInteger(configGroup, configFileVersionID, configFileVersion);
		KWConfig.SetInteger(configGroup, armorLevelID, m_armorLevel);
		KWConfig.SetInteger(configGroup, unlockedGunTypeID, m_gunTypeUnlocked);
		// The array lengths passed here match the lengths LoadConfig asks for.
		KWConfig.SetIntArray(configGroup, boughtGunTypesID, m_gunTypesBought, maxGunTypes);
		KWConfig.SetIntArray(configGroup, bulletDamageLevelsID, m_bulletDamageLevels, maxGunTypes);
		KWConfig.SetIntArray(configGroup, bulletSpeedLevelsID, m_bulletSpeedLevels, maxGunTypes);
		KWConfig.SetIntArray(configGroup, gunBarrelCoolerLevelsID, m_gunBarrelCoolerLevels, maxGunTypes);
		KWConfig.SetInteger(configGroup, missileLoadLevelID, m_missileLoadLevel);
		KWConfig.SetInteger(configGroup, missileSlotLevelID, m_missileSlots);
		KWConfig.SetInteger(configGroup, toolNumberID, m_toolNumber);
		KWConfig.SetInteger(configGroup, toolSlotLevelID, m_toolSlots);
		KWConfig.SetBoolean(configGroup, topSecretUnlockedID, m_topSecretUnlocked);
		KWConfig.SetBoolean(configGroup, gunSelectPanelOpenedOnceID, m_gunSelectPanelOpenedOnce);
		KWConfig.SetInteger(configGroup, lastEarthScenesUnlockedID, m_lastEarthScenesUnlocked);
		KWConfig.SetInteger(configGroup, lastEarthMissionUnlockedID, m_lastEarthMissionUnlocked);
		KWConfig.SetInteger(configGroup, rankID, m_rank);
		KWConfig.SetInteger(configGroup, experienceID, m_experience);
		KWConfig.SetInteger(configGroup, coinsID, m_coins);
		KWConfig.SetInteger(configGroup, coinsTapJoyID, m_coins_tapjoy);
		KWConfig.SetInteger(configGroup, totalCompletedWarsID, m_totalCompletedWars);
		KWConfig.SetInteger(configGroup, lastRatingShowedWarsID, m_lastRatingShowedWars);
		KWConfig.SetBoolean(configGroup, ratedID, m_rated);
		KWConfig.SetIntArray(configGroup, achievementAchievedId, m_achievementAchieved, (int)MyAchievement.MaxAchievements);
		KWConfig.SetIntArray(configGroup, missionCompletedID, missionCompleted, missionInfo.Length);
		KWConfig.SetInteger(configGroup, endlessHighestScoreID, m_endlessHighestScore);
		KWConfig.SetInteger(configGroup, topSecretHighestScoreID, m_topSecretHighestScore);
		KWConfig.SetInteger(configGroup, totalKilledEnemiesID, m_totalKilledEnemies);
		KWConfig.SetInteger(configGroup, useMissileTimesID, m_useMissileTimes);
		KWConfig.SetInteger(configGroup, repairTimesID, m_repairTimes);
		KWConfig.SetBoolean(configGroup, upgradableIndicatedID, m_upgradableIndicated);
		KWConfig.SetInteger(configGroup, lastRatingShowedDateID, m_lastRatingShowedDate);
		KWConfig.SetBoolean(configGroup, iPadTouchControlGiftID, m_iPadTouchControlGift);
		
		// The bounty start is stored as a 64-bit binary DateTime, so LoadConfig can rebuild the
		// exact time.
		long binaryTimeSave = m_doubleBountyStartTime.ToBinary();
		KWConfig.SetInt64(configGroup, doubleBountyStartTimeID, binaryTimeSave);
		
		KWConfig.SetBoolean(configGroup, settingEnemyHealthBarStatusID, enemyHealthBarOn);
		KWConfig.SetBoolean(configGroup, settingMusicStatusID, musicOn);
		KWConfig.SetBoolean(configGroup, settingSoundStatusID, soundOn);
		KWConfig.SetBoolean(configGroup, settingControlStatusID, controlByAcceleration);
		KWConfig.SetInteger(configGroup, settingAccelSensiHoriID, accelSensiHori);
		KWConfig.SetInteger(configGroup, settingAccelSensiVertID, accelSensiVert);
		KWConfig.SetInteger(configGroup, settingTouchSensiHoriID, touchSensiHori);
		KWConfig.SetInteger(configGroup, settingTouchSensiVertID, touchSensiVert);
		KWConfig.SetBoolean(configGroup, settingUseUserPhotoID, useUserPhoto);
		
		KWConfig.SetInteger(configGroup, selectedSceneID, m_scene);
		KWConfig.SetInteger(configGroup, selectedLevelID, m_level);
		KWConfig.SetInteger(configGroup, selectedGunTypeID, m_gunType);
		
		KWConfig.SetBoolean(configGroup, iapFirstTimeID, iapFirstTime);
		KWConfig.SetInteger(configGroup, totalMoneyCentsID, totalMoneyCents);
		
		// The Set calls above only stage values in the group. This call writes the group to
		// storage.
		KWConfig.SaveConfigGroup(configGroup);
	}
	
	#endregion
	
	#region Public function
	
	/// <summary>
	/// Counts owned guns other than the space gun. For example, flags {1,1,0,1} give 2.
	/// </summary>
	public int BoughtGuns()
	{
		int count = 0;
		for(int i = 0; i < maxGunTypes; i++)
		{
			// The space gun is skipped because it comes with Top Secret rather than from the gun
			// shop.
			if(i != spaceGunType && m_gunTypesBought[i] == 1)
			{
				count++;
			}
		}
		return count;
	}
	
	// this function is only for internal test.
	public void InternalTestMissionConfig()
	{
		// Sets a fixed loadout for the selected story mission. Only the armor, slot and missile
		// fields, m_gunType, and that gun's three levels are changed. Levels outside 1..20 leave
		// everything as it is.
		switch(m_level)
		{
			case 1:
				m_armorLevel = 0;
				m_toolSlots = 0;
				m_missileSlots = 0;
				m_missileLoadLevel = 0;
				m_gunType = 0;
				m_bulletDamageLevels[m_gunType] = 0;
				m_bulletSpeedLevels[m_gunType] = 0;
				m_gunBarrelCoolerLevels[m_gunType] = 0;
			break;
			
			case 2:
				m_armorLevel = 0;
				m_toolSlots = 0;
				m_missileSlots = 0;
				m_missileLoadLevel = 0;
				m_gunType = 0;
				m_bulletDamageLevels[m_gunType] = 1;
				m_bulletSpeedLevels[m_gunType] = 1;
				m_gunBarrelCoolerLevels[m_gunType] = 1;
			break;
			
			case 3:
				m_armorLevel = 0;
				m_toolSlots = 0;
				m_missileSlots = 1;
				m_missileLoadLevel = 1;
				m_gunType = 0;
				m_bulletDamageLevels[m_gunType] = 2;
				m_bulletSpeedLevels[m_gunType] = 2;
				m_gunBarrelCoolerLevels[m_gunType] = 2;
			break;
			
			case 4:
				m_armorLevel = 0;
				m_toolSlots = 0;
				m_missileSlots = 1;
				m_missileLoadLevel = 1;
				m_gunType = 0;
				m_bulletDamageLevels[m_gunType] = 2;
				m_bulletSpeedLevels[m_gunType] = 2;
				m_gunBarrelCoolerLevels[m_gunType] = 2;
			break;
			
			case 5:
				m_armorLevel = 1;
				m_toolSlots = 1;
				m_missileSlots = 1;
				m_missileLoadLevel = 1;
				m_gunType = 0;
				m_bulletDamageLevels[m_gunType] = 3;
				m_bulletSpeedLevels[m_gunType] = 3;
				m_gunBarrelCoolerLevels[m_gunType] = 3;
			break;
			
			case 6:
				m_armorLevel = 1;
				m_toolSlots = 1;
				m_missileSlots = 1;
				m_missileLoadLevel = 1;
				m_gunType = 0;
				m_bulletDamageLevels[m_gunType] = 3;
				m_bulletSpeedLevels[m_gunType] = 3;
				m_gunBarrelCoolerLevels[m_gunType] = 3;
			break;
			
			case 7:
				m_armorLevel = 1;
				m_toolSlots = 1;
				m_missileSlots = 1;
				m_missileLoadLevel = 1;
				m_gunType = 1;
				m_bulletDamageLevels[m_gunType] = 1;
				m_bulletSpeedLevels[m_gunType] = 1;
				m_gunBarrelCoolerLevels[m_gunType] = 1;
			break;
			
			case 8:
				m_armorLevel = 1;
				m_toolSlots = 1;
				m_missileSlots = 1;
				m_missileLoadLevel = 1;
				m_gunType = 1;
				m_bulletDamageLevels[m_gunType] = 1;
				m_bulletSpeedLevels[m_gunType] = 1;
				m_gunBarrelCoolerLevels[m_gunType] = 1;
			break;
			
			case 9:
				m_armorLevel = 2;
				m_toolSlots = 2;
				m_missileSlots = 2;
				m_missileLoadLevel = 2;
				m_gunType = 1;
				m_bulletDamageLevels[m_gunType] = 2;
				m_bulletSpeedLevels[m_gunType] = 2;
				m_gunBarrelCoolerLevels[m_gunType] = 2;
			break;
			
			case 10:
				m_armorLevel = 2;
				m_toolSlots = 2;
				m_missileSlots = 2;
				m_missileLoadLevel = 2;
				m_gunType = 1;
				m_bulletDamageLevels[m_gunType] = 1;
				m_bulletSpeedLevels[m_gunType] = 1;
				m_gunBarrelCoolerLevels[m_gunType] = 1;
			break;
			
			case 11:
				m_armorLevel = 2;
				m_toolSlots = 2;
				m_missileSlots = 2;
				m_missileLoadLevel = 2;
				m_gunType = 1;
				m_bulletDamageLevels[m_gunType] = 3;
				m_bulletSpeedLevels[m_gunType] = 3;
				m_gunBarrelCoolerLevels[m_gunType] = 3;
			break;
			
			case 12:
				m_armorLevel = 2;
				m_toolSlots = 2;
				m_missileSlots = 2;
				m_missileLoadLevel = 2;
				m_gunType = 1;
				m_bulletDamageLevels[m_gunType] = 3;
				m_bulletSpeedLevels[m_gunType] = 3;
				m_gunBarrelCoolerLevels[m_gunType] = 3;
			break;
			
			case 13:
				m_armorLevel = 2;
				m_toolSlots = 2;
				m_missileSlots = 2;
				m_missileLoadLevel = 2;
				m_gunType = 2;
				m_bulletDamageLevels[m_gunType] = 0;
				m_bulletSpeedLevels[m_gunType] = 0;
				m_gunBarrelCoolerLevels[m_gunType] = 0;
			break;
			
			case 14:
				m_armorLevel = 2;
				m_toolSlots = 2;
				m_missileSlots = 3;
				m_missileLoadLevel = 3;
				m_gunType = 2;
				m_bulletDamageLevels[m_gunType] = 1;
				m_bulletSpeedLevels[m_gunType] = 1;
				m_gunBarrelCoolerLevels[m_gunType] = 1;
			break;
			
			case 15:
				m_armorLevel = 3;
				m_toolSlots = 3;
				m_missileSlots = 3;
				m_missileLoadLevel = 3;
				m_gunType = 2;
				m_bulletDamageLevels[m_gunType] = 2;
				m_bulletSpeedLevels[m_gunType] = 2;
				m_gunBarrelCoolerLevels[m_gunType] = 2;
			break;
			
			case 16:
				m_armorLevel = 3;
				m_toolSlots = 3;
				m_missileSlots = 3;
				m_missileLoadLevel = 3;
				m_gunType = 2;
				m_bulletDamageLevels[m_gunType] = 3;
				m_bulletSpeedLevels[m_gunType] = 3;
				m_gunBarrelCoolerLevels[m_gunType] = 3;
			break;
			
			// The space missions, 17 to 20, change only the space gun's levels and leave m_gunType
			// as it was, because the gun getters switch to spaceGunType in space scenes anyway.
			case 17:
				m_armorLevel = 0;
				m_toolSlots = 1;
				m_missileSlots = 1;
				m_missileLoadLevel = 0;
				m_bulletDamageLevels[spaceGunType] = 0;
				m_bulletSpeedLevels[spaceGunType] = 0;
				m_gunBarrelCoolerLevels[spaceGunType] = 0;
			break;
			
			case 18:
				m_armorLevel = 2;
				m_toolSlots = 2;
				m_missileSlots = 2;
				m_missileLoadLevel = 2;
				m_bulletDamageLevels[spaceGunType] = 0;
				m_bulletSpeedLevels[spaceGunType] = 0;
				m_gunBarrelCoolerLevels[spaceGunType] = 0;
			break;
			
			case 19:
				m_armorLevel = 3;
				m_toolSlots = 3;
				m_missileSlots = 3;
				m_missileLoadLevel = 3;
				m_bulletDamageLevels[spaceGunType] = 2;
				m_bulletSpeedLevels[spaceGunType] = 2;
				m_gunBarrelCoolerLevels[spaceGunType] = 2;
			break;
			
			case 20:
				m_armorLevel = 3;
				m_toolSlots = 3;
				m_missileSlots = 3;
				m_missileLoadLevel = 3;
				m_bulletDamageLevels[spaceGunType] = 3;
				m_bulletSpeedLevels[spaceGunType] = 3;
				m_gunBarrelCoolerLevels[spaceGunType] = 3;
			break;
			
			default:
			break;
		}//end of switch
	
	}
	#endregion
	#region Game Functions
	
	// Return current skybox type, can be used by externals
	public SkyboxType GetCurrentSkybox()
	{
		// Endless mode picks the skybox by m_scene and story mode by m_level. The index used must
		// be valid for its table.
		if (endlessMode)
			return endlessSceneInfo[m_scene].skyboxType;
		else 
			return missionInfo[m_level].skyboxType;
	}

	// Judge if give skyboxType is inside the darkSkyboxes array
	public bool IsDarkSkybox(SkyboxType skyboxType)
	{
		// A linear search. With a single dark skybox, this is a direct comparison with
		// DarkLightning.
		for (int i = 0; i < darkSkyboxes.Length; i++)
			if (skyboxType == darkSkyboxes[i])
				return true;
		
		return false;
	}

	/// <summary>
	/// Out-of-range scene indices return false instead of throwing. For example, scene 6, Mars,
	/// returns true, and scene 7 returns false.
	/// </summary>
	public bool EndlessSceneUseSpaceSkybox(int scene)
	{
		if (scene < 0 || scene >= endlessSceneInfo.Length)
			return false;
		
		for (int i = 0; i < spaceSkyboxes.Length; i++)
			if (endlessSceneInfo[scene].skyboxType == spaceSkyboxes[i])
				return true;
		
		return false;
	}
	
	/// <summary>
	/// The level is used directly to index missionInfo, so it must be 0 to 20.
	/// </summary>
	public bool MissionUseSpaceSkybox(int level)
	{
		for (int i = 0; i < spaceSkyboxes.Length; i++)
			if (missionInfo[level].skyboxType == spaceSkyboxes[i])
				return true;
		
		return false;
	}
	
	/// <summary>
	/// Used by every "current" gun getter to decide whether the space gun row replaces the selected
	/// gun.
	/// </summary>
	public bool CurrentSceneUseSpaceSkybox()
	{
		if(endlessMode)
		{
			return EndlessSceneUseSpaceSkybox(m_scene);
		}
		else
		{
			return MissionUseSpaceSkybox(m_level);
		}
	}
	
	// Return current gun's frequency
	public int GetCurrentBulletSpeed()
	{		
		// In space scenes the space gun row and its own speed level are used, whatever m_gunType
		// holds.
		if(CurrentSceneUseSpaceSkybox())
			return bulletSpeed[spaceGunType, m_bulletSpeedLevels[spaceGunType]];
		
		// A gun type past the table rows returns 0 instead of throwing. This guards only the row;
		// the level must still be 0 to 3.
		if(m_gunType >= bulletSpeed.GetLength(0))
			return 0;
		
		return bulletSpeed[m_gunType, m_bulletSpeedLevels[m_gunType]];
	}
	
	/// <summary>
	/// A lookup for arbitrary gun and level, for example for showing upgrade previews. Only the gun
	/// type is range-checked.
	/// </summary>
	public int GetBulletSpeed(int gunType, int speedLevel)
	{
		if(gunType >= bulletSpeed.GetLength(0))
			return 0;
		
		return bulletSpeed[gunType, speedLevel];
	}
	
	// Return current gun's cooling speed
	public int GetCurrentGunBarrelCoolingSpeed()
	{
		// Follows the same rule as GetCurrentBulletSpeed: the space gun row in space scenes,
		// otherwise the selected gun with its cooler level.
		if(CurrentSceneUseSpaceSkybox())
			return gunBarrelCoolingSpeed[spaceGunType, m_gunBarrelCoolerLevels[spaceGunType]];
		
		if(m_gunType >= gunBarrelCoolingSpeed.GetLength(0))
			return 0;
		
		return gunBarrelCoolingSpeed[m_gunType, m_gunBarrelCoolerLevels[m_gunType]];
	}
		
	/// <summary>
	/// Only the gun type is checked. The cooler level must be 0 to 3.
	/// </summary>
	public int GetGunBarrelCoolingSpeed(int gunType, int coolerLevel)
	{
		if(gunType >= gunBarrelCoolingSpeed.GetLength(0))
			return 0;
		
		return gunBarrelCoolingSpeed[gunType, coolerLevel];
	}
	
	/// <summary>
	/// Maps the current gun's upgrades to a heat rate. It scores damage×10 + speed at the current
	/// levels and places that score between the scores at levels 0 and 3. That fraction then
	/// selects a point between the gun's low and high heat rates.
	/// </summary>
	public float GetCurrentGunHeatRate()
	{
		int gunType = m_gunType;
		// Space scenes use the space gun's rows and levels, as the other current-gun getters do.
		if(CurrentSceneUseSpaceSkybox())
		{
			gunType = spaceGunType;
		}
		
		if(gunType >= bulletHeatRate.GetLength(0))
			return 0;
		
		// For example, gun 0 scores 100×10+1500 = 2500 at levels 0/0, and 280×10+2100 = 4900 at
		// levels 3/3.
		float colldRateLow = bulletDamage[gunType, 0] * 10 + bulletSpeed[gunType, 0];
		float colldRateHigh = bulletDamage[gunType, 3] * 10 + bulletSpeed[gunType, 3];
		float coldRate = bulletDamage[gunType, m_bulletDamageLevels[gunType]] * 10 + bulletSpeed[gunType, m_bulletSpeedLevels[gunType]];
		// At damage level 1 and speed level 1, gun 0 scores 1700+1700 = 3400. The rate is then 30
		// + 15×(3400−2500)/(4900−2500) = 35.625. The result is 30 at the lowest levels and 45 at
		// the highest.
		float heatRate = bulletHeatRate[gunType, 0] + (bulletHeatRate[gunType, 1] - bulletHeatRate[gunType, 0]) * (coldRate - colldRateLow) / (colldRateHigh - colldRateLow);
		return heatRate;
	}
	
	/// <summary>
	/// Training uses gun 0's lowest heat rate, 30, regardless of upgrades.
	/// </summary>
	public float GetTrainingMissionGunHeatRate()
	{
		return bulletHeatRate[0, 0];
	}
	
	// Return player initialized HP
	public int GetInitPlayerHP()
	{
		// Armor level 0 to 3 maps directly to the playerHealth entry. For example, level 2 gives
		// 6600.
		return playerHealth[m_armorLevel];
	}
	
	/// <summary>
	/// Follows the same selection rule as the other current-gun getters, returning the damage at
	/// the chosen gun's current damage level.
	/// </summary>
	public int GetCurrentBulletDamage()
	{
		if(CurrentSceneUseSpaceSkybox())
			return bulletDamage[spaceGunType, m_bulletDamageLevels[spaceGunType]];
		
		if(m_gunType >= bulletDamage.GetLength(0))
			return 0;
		
		return bulletDamage[m_gunType, m_bulletDamageLevels[m_gunType]];
	}
	
	/// <summary>
	/// Training uses gun 0's maximum damage, 280, regardless of upgrades.
	/// </summary>
	public int GetTraingMissionBulletDamage()
	{
		return bulletDamage[0, 3];
	}
	/// <summary>
	/// Counts the purchases the player can afford right now. It counts one for each station below
	/// level 3 whose next price is within m_coins, one per affordable upgrade on owned unlocked
	/// guns, and one per affordable unowned unlocked gun. It also counts the space gun's affordable
	/// upgrades, or Top Secret itself while it is locked.
	/// </summary>
	public int GetUpgradeableItems()
	{
		int count = 0;
		// The level < 3 check comes first, so the price table is never indexed past its last entry
		// at level 3.
		if(m_armorLevel < 3 && armorPrice[m_armorLevel] <= m_coins)
			count++;
		
		if(m_toolSlots < 3 && toolStationPrice[m_toolSlots] <= m_coins) 
			count++;
		
		if(m_missileSlots < 3 && missileStationPrice[m_missileSlots] <= m_coins)
			count++;
		
		if(m_missileLoadLevel < 3 && missileLoadTimePrice[m_missileLoadLevel] <= m_coins)
			count++;
		
		// Loops over gun types 0 through m_gunTypeUnlocked inclusive. With m_gunTypeUnlocked = 1
		// it checks guns 0 and 1.
		for(int gun = 0; gun <= m_gunTypeUnlocked; gun++)
		{
			// For an owned gun, each of its three upgrades is counted separately. For example,
			// with 150 coins and gun 0 at levels 1/1/1, each next upgrade costs 100, so this adds
			// 3.
			if(m_gunTypesBought[gun] == 1)
			{
				if(m_bulletDamageLevels[gun] < 3 && bulletDamagePrice[gun, m_bulletDamageLevels[gun]] <= m_coins)
					count++;

				if(m_bulletSpeedLevels[gun] < 3 && bulletSpeedPrice[gun, m_bulletSpeedLevels[gun]] <= m_coins)
					count++;
				
				if(m_gunBarrelCoolerLevels[gun] < 3 && gunCoolerPrice[gun, m_gunBarrelCoolerLevels[gun]] <= m_coins)
					count++;
			}
			else 
			{
				// An unowned unlocked gun counts as one item if its purchase price is affordable.
				if(gunPrice[gun] <= m_coins)
					count++;	
			}
		}
		
		// Once Top Secret is unlocked, the space gun's upgrades are counted. Before that, only the
		// 20000-coin unlock itself can count.
		if(m_topSecretUnlocked)
		{
			if(m_bulletDamageLevels[spaceGunType] < 3 && bulletDamagePrice[spaceGunType, m_bulletDamageLevels[spaceGunType]] <= m_coins)
				count++;

			if(m_bulletSpeedLevels[spaceGunType] < 3 && bulletSpeedPrice[spaceGunType, m_bulletSpeedLevels[spaceGunType]] <= m_coins)
				count++;
			
			if(m_gunBarrelCoolerLevels[spaceGunType] < 3 && gunCoolerPrice[spaceGunType, m_gunBarrelCoolerLevels[spaceGunType]] <= m_coins)
				count++;
		}
		else if(topSecretPrice <= m_coins)
		{
			count++;	
		}
		
		return count;
	}
	#endregion
	#region Purchase related
	/// <summary>
	/// Charges the price for the current level, then raises the level and logs the new level to
	/// analytics. It returns false and changes nothing when coins are short. The caller must keep
	/// the level below 3, since the price is read at the current level, and must call SaveConfig to
	/// keep the change.
	/// </summary>
	public bool UpgradeArmorLevel()
	{
		if(m_coins >= armorPrice[m_armorLevel])
		{
			m_coins -= armorPrice[m_armorLevel];
			m_armorLevel++;
			// The analytics parameter carries the level after the increment, for example "1" after
			// the first purchase.
			FlurryParameter[] logParam = new FlurryParameter[1];
			logParam[0].name = "ArmorLevel";
			logParam[0].value = m_armorLevel.ToString();
			KWFlurry.LogEvent("UpgradeArmorLevel", logParam);

			return true;
		}
		else
		{
			return false;
		}
	}
	
	
	/// <summary>
	/// Works like UpgradeArmorLevel: the price is read at the current load level, and the level is
	/// then raised by one.
	/// </summary>
	public bool UpgradeMissileLoadLevel()
	{
		if(m_coins >= missileLoadTimePrice[m_missileLoadLevel])
		{
			m_coins -= missileLoadTimePrice[m_missileLoadLevel];
			m_missileLoadLevel++;
			FlurryParameter[] logParam = new FlurryParameter[1];
			logParam[0].name = "MissileLoadLevel";
			logParam[0].value = m_missileLoadLevel.ToString();
			KWFlurry.LogEvent("UpgradeMissileLoadLevel", logParam);

			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Works like the other station upgrades, with missileStationPrice indexed by the current slot
	/// count.
	/// </summary>
	public bool UpgradeMissileSlots()
	{
		if(m_coins >= missileStationPrice[m_missileSlots])
		{
			m_coins -= missileStationPrice[m_missileSlots];
			m_missileSlots++;
			FlurryParameter[] logParam = new FlurryParameter[1];
			logParam[0].name = "MissileSlots";
			logParam[0].value = m_missileSlots.ToString();
			KWFlurry.LogEvent("UpgradeMissileSlots", logParam);

			return true;
		}
		else
		{
			return false;
		}
	}
	
	// use coins to buy one repair box
	public bool BuyOneToolBox()
	{
		// A flat 500 coins adds one repair box. There is no upper limit on m_toolNumber here.
		if(m_coins >= toolPrice)
		{
			m_coins -= toolPrice;
			m_toolNumber++;
			FlurryParameter[] logParam = new FlurryParameter[1];
			logParam[0].name = "CurTotal";
			logParam[0].value = m_toolNumber.ToString();
			KWFlurry.LogEvent("BuyOneRepairTool", logParam);

			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Works like the other station upgrades, with toolStationPrice indexed by the current slot
	/// level.
	/// </summary>
	public bool UpgradeToolSlots()
	{
		if(m_coins >= toolStationPrice[m_toolSlots])
		{
			m_coins -= toolStationPrice[m_toolSlots];
			m_toolSlots++;
			FlurryParameter[] logParam = new FlurryParameter[1];
			logParam[0].name = "ToolSlots";
			logParam[0].value = m_toolSlots.ToString();
			KWFlurry.LogEvent("UpgradeToolSlots", logParam);

			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Spends 20000 coins to set the Top Secret flag and mark the space gun as bought in the same
	/// step. No analytics event is logged.
	/// </summary>
	public bool ReleaseTopSecret()
	{
		if(m_coins >= topSecretPrice)
		{
			m_coins -= topSecretPrice;
			m_topSecretUnlocked = true;
			// Unlock space gun automatically
			m_gunTypesBought[spaceGunType] = 1;
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Charges the price and starts a new two-hour window from the current time. Buying again while
	/// active restarts the window and does not extend it. It does not save, so the start time
	/// survives a restart only after SaveConfig.
	/// </summary>
	public bool BuyDoubleBounty()
	{
		if(m_coins >= doubleBountyPrice)
		{
			m_coins -= doubleBountyPrice;
			m_doubleBountyStartTime = DateTime.Now;
			doubleBountyStarted = true;
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Marks the given gun type as bought after charging gunPrice. It does not check whether the
	/// gun is unlocked or already owned.
	/// </summary>
	public bool BuyGun(int gunType)
	{
		if(m_coins >= gunPrice[gunType])
		{
			m_coins -= gunPrice[gunType];
			m_gunTypesBought[gunType] = 1;
			FlurryParameter[] logParam = new FlurryParameter[1];
			logParam[0].name = "GunType";
			logParam[0].value = gunType.ToString();
			KWFlurry.LogEvent("BuyGun", logParam);

			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Charges the price at the gun's current damage level, then raises that level. The level must
	/// be below 3 for the price lookup to be in range.
	/// </summary>
	public bool UpgradeBulletDamageLevel(int gunType)
	{
		if(m_coins >= bulletDamagePrice[gunType, m_bulletDamageLevels[gunType]])
		{
			m_coins -= bulletDamagePrice[gunType, m_bulletDamageLevels[gunType]];
			m_bulletDamageLevels[gunType]++;
			// Two parameters are logged: the gun type and the new level after the increment.
			FlurryParameter[] logParam = new FlurryParameter[2];
			logParam[0].name = "GunType";
			logParam[0].value = gunType.ToString();
			logParam[1].name = "BulletDamageLevel";
			logParam[1].value = m_bulletDamageLevels[gunType].ToString();
			KWFlurry.LogEvent("UpgradeBulletDamageLevel", logParam);

			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Works like UpgradeBulletDamageLevel, using the cooler price and cooler level.
	/// </summary>
	public bool UpgradeGunCoolerLevel(int gunType)
	{
		if(m_coins >= gunCoolerPrice[gunType, m_gunBarrelCoolerLevels[gunType]])
		{
			m_coins -= gunCoolerPrice[gunType, m_gunBarrelCoolerLevels[gunType]];
			m_gunBarrelCoolerLevels[gunType]++;
			FlurryParameter[] logParam = new FlurryParameter[2];
			logParam[0].name = "GunType";
			logParam[0].value = gunType.ToString();
			logParam[1].name = "GunCoolerLevel";
			logParam[1].value = m_gunBarrelCoolerLevels[gunType].ToString();
			KWFlurry.LogEvent("UpgradeGunCoolerLevel", logParam);

			return true;
		}
		else
		{
			return false;
		}
	}
		
	/// <summary>
	/// Works like UpgradeBulletDamageLevel, using the speed price and speed level.
	/// </summary>
	public bool UpgradeBulletSpeedLevel(int gunType)
	{
		if(m_coins >= bulletSpeedPrice[gunType, m_bulletSpeedLevels[gunType]])
		{
			m_coins -= bulletSpeedPrice[gunType, m_bulletSpeedLevels[gunType]];
			m_bulletSpeedLevels[gunType]++;
			FlurryParameter[] logParam = new FlurryParameter[2];
			logParam[0].name = "GunType";
			logParam[0].value = gunType.ToString();
			logParam[1].name = "BulletSpeedLevel";
			logParam[1].value = m_bulletSpeedLevels[gunType].ToString();
			KWFlurry.LogEvent("UpgradeBulletSpeedLevel", logParam);
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	//------------------------------
	// IAP
	//------------------------------
	public void BuyCoinPackage(int package)
	{
		// Cleared before the request, so a caller polling this flag waits for this purchase's
		// callback and not an earlier one.
		iapBuyResultReceived = false;
		//only store app
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The package index selects from the iOS table on iPhone and from the shorter Android
			// table on Android. The same index names different packages on the two platforms.
			// Other platforms send no request.
			KWAppleIAP.PurchaseProduct(coinPrice[package].m_appStoreProductId, 1);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			KWAppleIAP.PurchaseProduct(coinPrice_Android[package].m_appStoreProductId,1);		
		}
	}
	
	/// <summary>
	/// Set to true by the callback for both purchased and failed transactions. Other transaction
	/// states leave it false.
	/// </summary>
	public bool iapBuyResultReceived = false;
	
	/// <summary>
	/// Runs when the purchase system reports a transaction. A purchase is matched to a coin package
	/// by product ID, and that package's coins are added. The callback then adds its price to the
	/// spending total, logs a first-purchase event once, saves immediately, and logs the purchase.
	/// </summary>
	void BuyCoinPackageCallback(KWAppleIAPPaymentTransaction paymentTransaction)
	{
		Debug.Log("Purchased callback");
        // Only the Purchased and Failed states are handled. Other states are ignored.
        if (paymentTransaction.transactionState == KWAppleIAPPaymentTransactionState.Purchased)
        {
			Debug.Log("buy sucess");
			iapBuyResultReceived = true;
			
			// Records which package matched, so the price logged below belongs to the same
			// package.
			int coinPackIndex = 0;
						
			// The table searched matches the table BuyCoinPackage used on this platform.
			if(Application.platform == RuntimePlatform.Android)
			{
				for(int i = 0; i < coinPrice_Android.Length; i++)
				{
					if(paymentTransaction.productId.Equals(coinPrice_Android[i].m_appStoreProductId))
					{
						m_coins +=  coinPrice_Android[i].m_quantity;
						coinPackIndex = i;
						break;
					}				
				}
				
				// The price string is parsed as a float and converted to cents. For example,
				// "4.99" becomes 499 after RoundToInt(499.0). If parsing fails, TryParse leaves 0,
				// and nothing is added.
				float priceValue_Android = 0;
				float.TryParse(coinPrice_Android[coinPackIndex].m_priceUSD, out priceValue_Android);
				totalMoneyCents += (int)Mathf.RoundToInt(priceValue_Android * 100);
				// This event fires only for the first completed purchase, because the flag is
				// cleared and saved right after.
				if(iapFirstTime)
				{
					KWFlurry.LogEvent("BuyCoinFirstTime");
					iapFirstTime = false;
				}
				// Saved right away, so the credited coins and totals are stored even if the app is
				// closed next.
				SaveConfig();
				
				FlurryParameter[] price = new FlurryParameter[2];
				price[0].name = "Price";
				price[0].value = coinPrice_Android[coinPackIndex].m_priceUSD;
				price[1].name = "TotalMoneyCents";
				price[1].value = totalMoneyCents.ToString();
				KWFlurry.LogEvent("BuyCoins", price);
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				for(int i = 0; i < coinPrice.Length; i++)
				{
					if(paymentTransaction.productId.Equals(coinPrice[i].m_appStoreProductId))
					{
						m_coins +=  coinPrice[i].m_quantity;
						coinPackIndex = i;
						break;
					}				
				}
				float priceValue = 0;
				float.TryParse(coinPrice[coinPackIndex].m_priceUSD, out priceValue);
				totalMoneyCents += (int)Mathf.RoundToInt(priceValue * 100);
				if(iapFirstTime)
				{
					KWFlurry.LogEvent("BuyCoinFirstTime");
					iapFirstTime = false;
				}
				SaveConfig();
				
				FlurryParameter[] price = new FlurryParameter[2];
				price[0].name = "Price";
				price[0].value = coinPrice[coinPackIndex].m_priceUSD;
				price[1].name = "TotalMoneyCents";
				price[1].value = totalMoneyCents.ToString();
				KWFlurry.LogEvent("BuyCoins", price);
			}
        } 
        else if(paymentTransaction.transactionState == KWAppleIAPPaymentTransactionState.Failed)
		{
			Debug.Log("buy failed");
			// The purchase failed. No coins or totals change, but the flag still lets the waiting
			// caller stop.
			iapBuyResultReceived = true;
		}
	}
	
	/// <summary>
	/// Registered in the constructor. Reward points go to the separate m_coins_tapjoy counter and
	/// are saved at once.
	/// </summary>
	private void TapJoyCallBack(int points)
	{
		// GetInstance returns this same singleton, so this updates the instance's own fields.
		Config.GetInstance().m_coins_tapjoy += points;
		Config.GetInstance().SaveConfig();
	}
	
	#endregion
	#region Rank
	
	// Return true if user's rank arrives the limitation of current level. false otherwise
	public bool CheckRankUp()
	{
		// Ranks up at most one step per call. The experience must reach rankUpExp[m_rank], and
		// once m_rank reaches 11 (the table length) it never rises.
		if (m_rank < rankUpExp.Length && m_experience >= rankUpExp[m_rank])
		{
			// Experience is reset to 0 and not carried over. For example, 130 experience at rank 0
			// (threshold 100) gives rank 1 with 0 experience, not 30.
			m_experience = 0;
			m_rank++;
						
			// The unlock tables are read at the new rank and assigned directly. At rank 1 this
			// gives missions through 2 and scene 1.
			m_lastEarthMissionUnlocked = unlockedMissionOfRank[m_rank];
			m_lastEarthScenesUnlocked = unlockedSceneOfRank[m_rank];			

			// A 0 entry means no gun unlock at that rank. Only ranks 3 and 6 raise
			// m_gunTypeUnlocked, to 1 and 2.
			if (unlockedGunOfRank[m_rank] > 0)
				m_gunTypeUnlocked = unlockedGunOfRank[m_rank];
			
			// Top Secret is unlocked for free only on the exact step into rank 7. It can also be
			// bought earlier with ReleaseTopSecret.
			if(rankForReleasingTopSecret == m_rank)
				m_topSecretUnlocked = true;
			
			FlurryParameter[] logParam = new FlurryParameter[1];
			logParam[0].name = "Rank";
			logParam[0].value = m_rank.ToString();
			KWFlurry.LogEvent("RankUp", logParam);
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	#endregion
	#region Images
	
	/// <summary>
	/// Small 8×8 solid textures built in code. UI code stretches them with scale to cover the
	/// screen.
	/// </summary>
	public Texture2D imgBlackCover;
	public Texture2D imgWhiteCover;
	/// <summary>
	/// These are per-rank texture caches sized maxRanks (11). They are filled lazily by the getters
	/// below.
	/// </summary>
	private Texture[] imgRankIcon;
	private Texture[] imgRankTitle;
	
	/// <summary>
	/// The rank is 1-based here: rank 1 uses slot 0. Rank 0 or anything above 11 returns null.
	/// </summary>
	public Texture GetRankIconImage(int rank)
	{
		if(rank <= 0 || rank > imgRankIcon.Length)
			return null;
		
		// Loaded from Resources only the first time each rank is asked for, then served from the
		// cache.
		if(imgRankIcon[rank - 1] == null)
		{
			string imagePath = "Image960/军衔/军衔-" + rank.ToString();
			imgRankIcon[rank - 1] = Resources.Load(imagePath, typeof(Texture2D)) as Texture2D;
		}
		return imgRankIcon[rank - 1];
	}
	
	public Texture GetRankTitleImage(int rank)
	{
		if(rank <= 0 || rank > imgRankTitle.Length)
			return null;
		
		if(imgRankTitle[rank - 1] == null)
		{
			string imagePath = "Image960/军衔/军衔名-" + rank.ToString();
			imgRankTitle[rank - 1] = Resources.Load(imagePath, typeof(Texture2D)) as Texture2D;
		}
		return imgRankTitle[rank - 1];
	}
	
	/// <summary>
	/// Runs once from the constructor. It must come after LoadConfig because the final
	/// LoadTurretPhoto call reads useUserPhoto.
	/// </summary>
	private void LoadImages()
	{
		// Filled pixel by pixel with 80%-opaque black. Apply uploads the pixels, so it must run
		// after the loops for the colors to show.
		imgBlackCover = new Texture2D(8, 8);
		Color c = new Color(0, 0, 0, 0.8f);
		for(int i = 0; i < imgBlackCover.width; i++)
		{
			for(int j = 0; j < imgBlackCover.height; j++)
			{				
				imgBlackCover.SetPixel(i, j, c);
			}
		}
		imgBlackCover.Apply();
		
		
		imgWhiteCover = new Texture2D(8, 8);
		c = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		for(int i = 0; i < imgWhiteCover.width; i++)
		{
			for(int j = 0; j < imgWhiteCover.height; j++)
			{				
				imgWhiteCover.SetPixel(i, j, c);
			}
		}
		imgWhiteCover.Apply();
		
		// The caches are only allocated here. Entries stay null until GetRankIconImage or
		// GetRankTitleImage loads them.
		imgRankIcon = new Texture[maxRanks];
		imgRankTitle = new Texture[maxRanks];
		
		// All setting and message-box textures are loaded up front. The setting panel built later
		// reads only these fields.
		imgSetPanel = Resources.Load("Image960/setting/设定面板", typeof(Texture2D)) as Texture2D;
		imgSetBtnClose1 = Resources.Load("Image960/setting/x-1", typeof(Texture2D)) as Texture2D;
		imgSetBtnClose2 = Resources.Load("Image960/setting/x-2", typeof(Texture2D)) as Texture2D;
		imgSetSliderBar = Resources.Load("Image960/setting/滑条", typeof(Texture2D)) as Texture2D;
		imgSetSliderButton = Resources.Load("Image960/setting/滑条按钮", typeof(Texture2D)) as Texture2D;
		imgSetTilt1 = Resources.Load("Image960/setting/Tilt-1", typeof(Texture2D)) as Texture2D;
		imgSetTilt2 = Resources.Load("Image960/setting/Tilt-2", typeof(Texture2D)) as Texture2D;
		imgSetTouch1 = Resources.Load("Image960/setting/touch-1", typeof(Texture2D)) as Texture2D;
		imgSetTouch2 = Resources.Load("Image960/setting/touch-2", typeof(Texture2D)) as Texture2D;
		imgSetControlTilt = Resources.Load("Image960/setting/Tilt Sensitivity", typeof(Texture2D)) as Texture2D;
		imgSetControlTouch = Resources.Load("Image960/setting/Touch Sensitivity", typeof(Texture2D)) as Texture2D;
		imgSetCheckboxOn = Resources.Load("Image960/setting/红灯", typeof(Texture2D)) as Texture2D;
		imgChange1 = Resources.Load("Image960/setting/change-1", typeof(Texture2D)) as Texture2D;
		imgChange2 = Resources.Load("Image960/setting/change-2", typeof(Texture2D)) as Texture2D;
		
		imgMsgBox = Resources.Load("Image960/MessageBox/弹框", typeof(Texture2D)) as Texture2D;
		imgMsgBoxYes1 = Resources.Load("Image960/MessageBox/yes-1", typeof(Texture2D)) as Texture2D;
		imgMsgBoxYes2 = Resources.Load("Image960/MessageBox/yes-2", typeof(Texture2D)) as Texture2D;
		imgMsgBoxNo1 = Resources.Load("Image960/MessageBox/no-1", typeof(Texture2D)) as Texture2D;
		imgMsgBoxNo2 = Resources.Load("Image960/MessageBox/no-2", typeof(Texture2D)) as Texture2D;
		imgMsgBoxOK1 = Resources.Load("Image960/MessageBox/OK-1", typeof(Texture2D)) as Texture2D;
		imgMsgBoxOK2 = Resources.Load("Image960/MessageBox/OK-2", typeof(Texture2D)) as Texture2D;
		
		imgLoading = Resources.Load("Image960/Other/Loading", typeof(Texture2D)) as Texture2D;
		
		imgAchievementBG = Resources.Load("Image960/Achievement/成就", typeof(Texture2D)) as Texture2D;
		
		// Fills imgUserPhoto from the saved picture or the default texture, so the setting panel
		// has a photo to show.
		LoadTurretPhoto();
	}
	
	#endregion
	
	#region Setting UI
	
	/// <summary>
	/// Shows the settings pop-up on the given GUI, building its widgets only on the first call and
	/// reusing them afterward. Each call refreshes the widgets from the current settings and pauses
	/// the game by setting Time.timeScale to 0. SettingCallbackClose restores the saved time scale.
	/// </summary>
	public KWPopupPanel ShowSettingPanel(KWGui2D gui2D, AudioSource buttonSound)
	{
		if(settingPanel == null)
		{
			// Layouts are authored for 960×640, so the uniform scale is the smaller of the two
			// ratios. For example, on 1136×640 it is min(1.183, 1.0) = 1.0.
			float ui2DScaleRatio = Mathf.Min(Screen.width/960f, Screen.height/640f);
			
			settingPanel = new KWPopupPanel();
			settingPanel.localPosition = new Vector2(Screen.width / 2, Screen.height / 2);
			settingPanel.localScaleX = ui2DScaleRatio;
			settingPanel.localScaleY = ui2DScaleRatio;
			KWSprite imgCover = new KWSprite(imgBlackCover);
			imgCover.MakeCenterAsAnchor();
			// The cover is scaled to twice the screen size around its centered anchor, so it
			// covers the whole screen under the panel's own scaling.
			imgCover.localScaleX = Screen.width * 2f / imgBlackCover.width;
			imgCover.localScaleY = Screen.height * 2f / imgBlackCover.height;

			// The cover goes at depth -1, behind the panel art at depth 0 and the controls at
			// depth 1.
			settingPanel.AddWidget(imgCover, -1);
			
			KWSprite imgTemp = new KWSprite(imgSetPanel);
			imgTemp.MakeCenterAsAnchor();
			imgTemp.localScaleX = 1.36f;
			imgTemp.localScaleY = 1.36f;
			settingPanel.AddWidget(imgTemp, 0);
				
			// Touch and tilt are radio buttons in one group, so checking one unchecks the other.
			// Their actions switch which sensitivity pair the sliders edit.
			KWRadioButtonGroup controlRadioGroup = new KWRadioButtonGroup();
			settingPanel.AddWidget(controlRadioGroup, 1);
			controlAccel = new KWRadioButton(imgSetTilt1, imgSetTilt2);
			controlAccel.localPosition = new Vector2(-80, -230);
			controlAccel.action = SettingCallbackControlByAccel;
			controlRadioGroup.AddWidget(controlAccel, 1);
			controlTouch = new KWRadioButton(imgSetTouch1, imgSetTouch2);
			controlTouch.localPosition = new Vector2(80, -230);
			controlTouch.action = SettingCallbackControlByTouch;
			controlRadioGroup.AddWidget(controlTouch, 1);
			
			// Both titles sit at the same position. Only one is visible at a time, decided by the
			// control mode.
			controlTitleTilt = new KWSprite(imgSetControlTilt);
			
			controlTitleTilt.localScaleX = 1.0f;
			controlTitleTilt.localScaleY = 1.0f;
			controlTitleTilt.localPosition = new Vector2(-240, -140);
			settingPanel.AddWidget(controlTitleTilt, 1);
			
			controlTitleTouch = new KWSprite(imgSetControlTouch);
			
			controlTitleTouch.localScaleX = 1.0f;
			controlTitleTouch.localScaleY = 1.0f;
			controlTitleTouch.localPosition = new Vector2(-240, -140);
			settingPanel.AddWidget(controlTitleTouch, 1);
					
			// Each slider covers -10..10. It holds either the tilt or the touch sensitivity,
			// depending on the control mode.
			horiSensSlider = new KWSlider(-10, 10, imgSetSliderBar.width * 0.92f, imgSetSliderButton, 
				new Vector2(imgSetSliderButton.width+ 10, imgSetSliderButton.height + 10), imgSetSliderBar);
			horiSensSlider.localPosition = new Vector2(114, -78);
			horiSensSlider.action = SensitivityChanged;
			settingPanel.AddWidget(horiSensSlider, 1);
			
			vertSensSlider = new KWSlider(-10, 10, imgSetSliderBar.width * 0.92f, imgSetSliderButton, 
				new Vector2(imgSetSliderButton.width+ 10, imgSetSliderButton.height + 10), imgSetSliderBar);
			vertSensSlider.localPosition = new Vector2(114, -12);	
			vertSensSlider.action = SensitivityChanged;
			settingPanel.AddWidget(vertSensSlider, 1);
			
			
			
			// Each checkbox hit area is the "on" image plus 20 pixels each way. No "off" image is
			// given, so an unchecked box shows only the panel art beneath.
			soundSwitch = new KWCheckbox(new Vector2(imgSetCheckboxOn.width + 20, imgSetCheckboxOn.height + 20), 
				null, imgSetCheckboxOn, null);
			soundSwitch.localPosition = new Vector2(-194, 26);
			soundSwitch.action = SettingCallbackSound;
			settingPanel.AddWidget(soundSwitch, 1);
			
			musicSwitch = new KWCheckbox(new Vector2(imgSetCheckboxOn.width + 20, imgSetCheckboxOn.height + 20),
				null, imgSetCheckboxOn, null);
			musicSwitch.localPosition = new Vector2(33, 26);
			musicSwitch.action = SettingCallbackMusic;
			settingPanel.AddWidget(musicSwitch, 1);
			
			enemyHealthSwitch = new KWCheckbox(new Vector2(imgSetCheckboxOn.width + 20, imgSetCheckboxOn.height + 20),
				null, imgSetCheckboxOn, null);
			enemyHealthSwitch.localPosition = new Vector2(-194, 96);
			enemyHealthSwitch.action = SettingCallbackEnemyHealth;
			settingPanel.AddWidget(enemyHealthSwitch, 1);
			
			changePhoto = new KWButton(imgChange1, imgChange2, null);
			changePhoto.MakeCenterAsAnchor();
			changePhoto.localPosition = new Vector2(136, 184);
			changePhoto.action = SettingCallbackSelectUserPhoto;
			settingPanel.AddWidget(changePhoto, 1);
		
			// The close button uses a fixed 80×80 hit area.
			KWButton btnClose = new KWButton(new Vector2(80, 80), imgSetBtnClose1, imgSetBtnClose2, null);
			btnClose.localPosition = new Vector2(280, -238);
			btnClose.action = SettingCallbackClose;
			settingPanel.AddWidget(btnClose, 1);
		}
		
		// This runs on every call, so a photo changed since the last showing is swapped in. It
		// needs settingPanel to exist, which the block above guarantees.
		RefreshTurretPhoto();
		
		// The same panel object is added again on each showing. SettingCallbackClose removes it
		// from its container.
		gui2D.AddWidget(settingPanel, 10);
		buttonAudioSource = buttonSound;
		
		// The widget states are set from the fields every time, so the panel reflects any change
		// made elsewhere since it was last shown.
		musicSwitch.isChecked = musicOn;
		soundSwitch.isChecked = soundOn;
		
		enemyHealthSwitch.isChecked = enemyHealthBarOn;
		
		// Shows the title for the active mode and loads the sliders with that mode's saved
		// sensitivities.
		if(controlByAcceleration)
		{
			controlAccel.Check();
			controlTitleTouch.visible = false;
			
			horiSensSlider.curValue = accelSensiHori;
			vertSensSlider.curValue = accelSensiVert;
		}
		else
		{
			controlTouch.Check();
			controlTitleTilt.visible = false;
			
			horiSensSlider.curValue = touchSensiHori;
			vertSensSlider.curValue = touchSensiVert;
		}
	
		// The previous time scale is saved before pausing, so closing restores it rather than
		// forcing 1.
		timeScale = Time.timeScale;
		Time.timeScale = 0;	
		return settingPanel;
	}
	
	/// <summary>
	/// Builds a new panel on every call and does not cache it. The cover is at half alpha, with the
	/// loading image scaled by the same 960×640 rule.
	/// </summary>
	public KWPopupPanel GetLoadingPanel()
	{
		float ui2DScaleRatio = Mathf.Min(Screen.width/960f, Screen.height/640f);
		KWPopupPanel loadingPanel = new KWPopupPanel();
		KWSprite imgCover = new KWSprite(imgBlackCover);
		imgCover.MakeCenterAsAnchor();
		imgCover.localScaleX = Screen.width * 2f / imgBlackCover.width;
		imgCover.localScaleY = Screen.height * 2f / imgBlackCover.height;
		imgCover.alpha = 0.5f;
			
		loadingPanel.AddWidget(imgCover, 0);

		KWSprite imgTemp = new KWSprite(imgLoading);
		imgTemp.MakeCenterAsAnchor();
		imgTemp.localScaleX = ui2DScaleRatio;
		imgTemp.localScaleY = ui2DScaleRatio;
		loadingPanel.AddWidget(imgTemp, 0);
		
		return loadingPanel;
	}
	
	private Texture imgLoading;
	private Texture imgSetPanel;
	private Texture imgSetSliderBar;
	private Texture imgSetSliderButton;
	private Texture imgSetBtnClose1;
	private Texture imgSetBtnClose2;
	private Texture imgSetTilt1;
	private Texture imgSetTilt2;
	private Texture imgSetTouch1;
	private Texture imgSetTouch2;
	private Texture imgSetControlTilt;
	private Texture imgSetControlTouch;
	private Texture imgSetCheckboxOn;
	private Texture imgChange1;
	private Texture imgChange2;
	
	// Common messagebox images
	public Texture imgMsgBox;
	public Texture imgMsgBoxYes1;
	public Texture imgMsgBoxYes2;
	public Texture imgMsgBoxNo1;
	public Texture imgMsgBoxNo2;
	public Texture imgMsgBoxOK1;
	public Texture imgMsgBoxOK2;
	
	/// <summary>
	/// Either the picked photo loaded from disk or the default resource, chosen by LoadTurretPhoto.
	/// </summary>
	public Texture2D imgUserPhoto;
	/// <summary>
	/// Set by each photo callback and never cleared here, so other code can notice the change and
	/// reset it.
	/// </summary>
	public bool turretPhotoChanged = false;
	// all tmp wide elements used on this dialog
	private KWPopupPanel settingPanel;
	/// <summary>
	/// These widgets are created once in ShowSettingPanel. The callbacks below reach them through
	/// these fields and need the panel to have been built.
	/// </summary>
	private KWRadioButton controlTouch;
	private KWRadioButton controlAccel;
	private KWSprite controlTitleTilt;
	private KWSprite controlTitleTouch;
	
	private KWSlider horiSensSlider;
	private KWSlider vertSensSlider;
	
	private KWCheckbox enemyHealthSwitch;
	private KWCheckbox musicSwitch;
	private KWCheckbox soundSwitch;
	
	private KWButton changePhoto;
	private KWSprite turretPhoto;
	
	/// <summary>
	/// Set on each ShowSettingPanel call. The callbacks use it for the click sound.
	/// </summary>
	private AudioSource buttonAudioSource;
	/// <summary>
	/// The time scale in effect before the panel paused the game, restored by SettingCallbackClose.
	/// </summary>
	private float timeScale;

	/// <summary>
	/// The click plays only when the checkbox state actually differs from the stored flag and sound
	/// is on. Every call then copies the state and saves.
	/// </summary>
	private void SettingCallbackEnemyHealth(KWWidget widget)
	{
		if(enemyHealthBarOn != enemyHealthSwitch.isChecked)
		{
			if(soundOn)
			{
				buttonAudioSource.Play();
			}
		}
		enemyHealthBarOn = enemyHealthSwitch.isChecked;
		SaveConfig();
	}
	
	private void SettingCallbackMusic(KWWidget widget)
	{
		if(musicOn != musicSwitch.isChecked)
		{
			if(soundOn)
			{
				buttonAudioSource.Play();
			}
		}
		musicOn = musicSwitch.isChecked;
		SaveConfig();		
	}
	
	/// <summary>
	/// The click plays only when sound is turned on, using the new setting. Turning sound off stays
	/// silent.
	/// </summary>
	private void SettingCallbackSound(KWWidget widget)
	{
		if(soundOn == false && soundSwitch.isChecked == true)
		{
			buttonAudioSource.Play();
		}
		soundOn = soundSwitch.isChecked;
		SaveConfig();
	}
	
	/// <summary>
	/// iOS opens a picker in a fixed rectangle and asks for a 128-pixel image. Android opens its
	/// own picker. Other platforms do nothing.
	/// </summary>
	private void SettingCallbackSelectUserPhoto(KWWidget widget)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The rectangle is given in screen pixels and does not scale.
			Rect rc = new Rect(580, 550, 150, 80);
			KWImagePicker.PickImage(128, UserPhotoPickerCallback, rc);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			KWImagePicker.PickImage(UserPhotoPickerCallbackAndroid);
		}
	}
	
	/// <summary>
	/// OK switches to the picked photo, and UseDefault goes back to the built-in one. Both reload
	/// and redisplay the photo, mark it changed, and save. Any other result changes nothing.
	/// </summary>
	void UserPhotoPickerCallback(KWImagePickResultData resultData)
	{
		if(resultData.result == KWImagePickResult.OK)
		{
			useUserPhoto = true;
			LoadTurretPhoto();
			RefreshTurretPhoto();
			turretPhotoChanged = true;
			SaveConfig();
		}
		else if(resultData.result == KWImagePickResult.UseDefault)
		{
			useUserPhoto = false;
			LoadTurretPhoto();
			RefreshTurretPhoto();
			turretPhotoChanged = true;
			SaveConfig();
		}
	}
	
	/// <summary>
	/// The Android callback gets no result, so every call is treated as a successful pick.
	/// </summary>
	void UserPhotoPickerCallbackAndroid()
	{
		useUserPhoto = true;
		LoadTurretPhoto();
		RefreshTurretPhoto();
		turretPhotoChanged = true;
		SaveConfig();
	}
	
	/// <summary>
	/// Picks the texture for the turret photo. The saved picture file is used only when
	/// useUserPhoto is set and the file exists. Otherwise the default resource is used.
	/// </summary>
	void LoadTurretPhoto()
	{
		if(useUserPhoto)
		{
			string picturePath;

			// The picker's image is read from the temporary cache path on iPhone and from the
			// persistent data path elsewhere. The file name is the same in both.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				picturePath = Application.temporaryCachePath + "/kwimagepicker.png";
			}
			else
			{
				picturePath = Application.persistentDataPath + "/kwimagepicker.png";
			}
			
			// A missing file falls back to the default resource but leaves useUserPhoto set, so a
			// later call tries the file again.
			if(File.Exists(picturePath))
			{
				FileStream imgFile = File.Open(picturePath, FileMode.Open);
				BinaryReader br = new BinaryReader(imgFile);
				
				byte[] data = br.ReadBytes((int)imgFile.Length);
				
				// The texture starts at 128×128. LoadImage then replaces its size and pixels with
				// those decoded from the file.
				imgUserPhoto = new Texture2D(128, 128);
				imgUserPhoto.filterMode = FilterMode.Bilinear;
				imgUserPhoto.wrapMode = TextureWrapMode.Clamp;
				imgUserPhoto.LoadImage(data);
				br.Close();
				imgFile.Close();
				
			}
			else
			{
				imgUserPhoto = Resources.Load("Image960/setting/TurretPhoto", typeof(Texture2D)) as Texture2D;
			}
		}
		else
		{
			imgUserPhoto = Resources.Load("Image960/setting/TurretPhoto", typeof(Texture2D)) as Texture2D;
		}
	}
	
	/// <summary>
	/// Replaces the photo sprite on the settings panel with one built from the current
	/// imgUserPhoto. It needs settingPanel to be built, since it adds the sprite to that panel.
	/// </summary>
	void RefreshTurretPhoto()
	{
		// The old sprite is removed first, so repeated refreshes do not stack photos on the panel.
		if(turretPhoto != null)
		{
			settingPanel.RemoveWidget(turretPhoto);
		}
		
		turretPhoto = new KWSprite(imgUserPhoto);
		turretPhoto.MakeCenterAsAnchor();
		turretPhoto.localScaleX = 0.6f;
		turretPhoto.localScaleY = 0.6f;
		turretPhoto.localPosition = new Vector2(20, 184);
		settingPanel.AddWidget(turretPhoto, 5);
	}
	
	/// <summary>
	/// Does nothing if touch control is already active. Otherwise it switches mode, shows the touch
	/// title, moves the sliders to the touch values and saves.
	/// </summary>
	private void SettingCallbackControlByTouch(KWWidget widget)
	{
		if(controlByAcceleration == true)
		{
			if(soundOn)
			{
				buttonAudioSource.Play();
			}
			
			controlByAcceleration = false;
			controlTitleTilt.visible = false;
			controlTitleTouch.visible = true;
			
			horiSensSlider.curValue = touchSensiHori;
			vertSensSlider.curValue = touchSensiVert;
			
			SaveConfig();
		}
	}
	
	/// <summary>
	/// Mirrors SettingCallbackControlByTouch for tilt control, and does nothing if tilt is already
	/// active.
	/// </summary>
	private void SettingCallbackControlByAccel(KWWidget widget)
	{
		if(controlByAcceleration == false)
		{
			if(soundOn)
			{
				buttonAudioSource.Play();
			}
			controlByAcceleration = true;
			controlTitleTilt.visible = true;
			controlTitleTouch.visible = false;
			
			horiSensSlider.curValue = accelSensiHori;
			vertSensSlider.curValue = accelSensiVert;

			SaveConfig();
		}
	}
	
	/// <summary>
	/// One handler serves both sliders. The widget identifies the axis, and the control mode picks
	/// whether the tilt or the touch value is stored.
	/// </summary>
	private void SensitivityChanged(KWWidget widget)
	{
		if(horiSensSlider == widget)
		{
			if(controlByAcceleration)
				accelSensiHori = horiSensSlider.curValue;
			else 
				touchSensiHori = horiSensSlider.curValue;
		}
		else if(vertSensSlider == widget)
		{
			if(controlByAcceleration)
				accelSensiVert = vertSensSlider.curValue;
			else 
				touchSensiVert = vertSensSlider.curValue;
		}
		
		// Saves after each slider change event.
		SaveConfig();
	}
	
	/// <summary>
	/// Hides the pop-up and restores the time scale captured when it was shown. The panel object
	/// stays cached for the next ShowSettingPanel.
	/// </summary>
	private void SettingCallbackClose(KWWidget widget)
	{
		if(soundOn)
		{
			buttonAudioSource.Play();
		}
		settingPanel.container.RemoveWidget(settingPanel);
		Time.timeScale = timeScale;
	}
	
	#endregion
	#region Achievement
	/// <summary>
	/// Builds a slide-in banner for one achievement with its icon and description. It returns null
	/// while a banner is still showing, so only one exists at a time. The caller adds it to the
	/// GUI, and UpdateAchievementPanel moves it and removes it when done.
	/// </summary>
	public KWPanel GetAchievementPanel(MyAchievement achieve, KWFont descFont)
	{
		// A banner is in progress. The new achievement is not queued here, and the caller just
		// gets null.
		if(achievementPanel != null)
		{
			return null;
		}
	
		Texture imgAchievement = null;
		achievementPanel = new KWPanel();
		// This scales with each axis separately from 960×640, unlike the settings panel's uniform
		// scale.
		achievementPanel.localScaleX = (float)Screen.width / 960f;
		achievementPanel.localScaleY = (float)Screen.height / 640f;
		// The banner starts 70 design pixels above the top edge, scaled to the screen height. It
		// is -70 at a height of 640.
		achievementPanel.localPosition = new Vector2(Screen.width / 2, -70 * Screen.height / 640f);
		
		// Several achievement tiers share one icon. An enum value not listed leaves imgAchievement
		// null.
		switch(achieve)
		{
			case MyAchievement.AllTaskCompleted:	imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-将官任务完成", typeof(Texture2D)); 	break;
			case MyAchievement.TopSecretTaskCompleted:	imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-TOP任务完成", typeof(Texture2D));	break;
			case MyAchievement.RankUp1:				imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-少尉", typeof(Texture2D)); 	break;
			case MyAchievement.RankUp2:				imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-少校", typeof(Texture2D)); 	break;
			case MyAchievement.RankUp3:				imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-准将", typeof(Texture2D)); 	break;
			case MyAchievement.RankUp4:				imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-五星上将", typeof(Texture2D)); 	break;
			case MyAchievement.EndlessKill1:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-endless击落架数", typeof(Texture2D));	break;
			case MyAchievement.EndlessKill2:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-endless击落架数", typeof(Texture2D));	break;
			case MyAchievement.EndlessKill3:		
			case MyAchievement.EndlessKill4:
			case MyAchievement.EndlessKill5:
			case MyAchievement.EndlessKill6:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-endless击落架数", typeof(Texture2D));	break;
			case MyAchievement.EndlessSurvive1:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-存活时间", typeof(Texture2D));	break;
			case MyAchievement.EndlessSurvive2:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-存活时间", typeof(Texture2D));	break;
			case MyAchievement.EndlessSurvive3:
			case MyAchievement.EndlessSurvive4:
			case MyAchievement.EndlessSurvive5:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-存活时间", typeof(Texture2D));	break;
			case MyAchievement.TotalKill1:			imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-总击落架数", typeof(Texture2D));	break;
			case MyAchievement.TotalKill2:			imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-总击落架数", typeof(Texture2D));	break;
			case MyAchievement.TotalKill3:
			case MyAchievement.TotalKill4:
			case MyAchievement.TotalKill5:
			case MyAchievement.TotalKill6:
			case MyAchievement.TotalKill7:			imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-总击落架数", typeof(Texture2D));	break;
			case MyAchievement.TimeKill1:			imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-XX时间击落架数", typeof(Texture2D));	break;
			case MyAchievement.TimeKill2:			imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-XX时间击落架数", typeof(Texture2D));	break;
			case MyAchievement.UseMissileTimes1:	imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-使用导弹次数", typeof(Texture2D));	break;
			case MyAchievement.UseMissileTimes2:	imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-使用导弹次数", typeof(Texture2D));	break;
			case MyAchievement.UseMissileTimes3:	
			case MyAchievement.UseMissileTimes4:	imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-使用导弹次数", typeof(Texture2D));	break;
			case MyAchievement.RepairTimes1:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-补血次数", typeof(Texture2D));	break;
			case MyAchievement.RepairTimes2:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-补血次数", typeof(Texture2D));	break;
			case MyAchievement.RepairTimes3:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-补血次数", typeof(Texture2D));	break;	
			case MyAchievement.FullUpgradeGun1:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-轻机枪升级", typeof(Texture2D));	break;
			case MyAchievement.FullUpgradeGun2:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-重机枪升级", typeof(Texture2D));	break;
			case MyAchievement.FullUpgradeGun3:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-加特林升级", typeof(Texture2D));	break;
			case MyAchievement.FullUpgradeGun4:		imgAchievement = (Texture2D)Resources.Load("Image960/Achievement/成就-太空枪升级", typeof(Texture2D));	break;
		}
		
		KWSprite imgBG = new KWSprite(imgAchievementBG);
		imgBG.SetAnchorInRatio(new Vector2(0.5f, 0f));
		imgBG.localPosition = new Vector2(0, 5);
		
		achievementPanel.AddWidget(imgBG, 1);
		
		KWSprite imgIcon = new KWSprite(imgAchievement);
		imgIcon.MakeCenterAsAnchor();
		imgIcon.localPosition = new Vector2(-225, 37);
		
		achievementPanel.AddWidget(imgIcon, 2);
		
		KWLabel lblDesc = new KWLabel(700, 45, descFont, false);
		lblDesc.localPosition = new Vector2(-189, 20);
		lblDesc.localScaleX = 0.6f;
		lblDesc.localScaleY = 0.6f;
		// The description comes from the social system by achievement index, so InitSocialSystem
		// must have been called first.
		lblDesc.text = social.achieveInfo[(int)achieve].achieveDesc;
		achievementPanel.AddWidget(lblDesc, 2);
		
		// These three fields drive the animation in UpdateAchievementPanel: move direction,
		// whether the banner is holding, and how long it has held.
		achievementPanelMoveDir = 1;	// Down
		achievementPanelStatic = false;
		achievementPanelStaticTime = 0.0f;
		
		return achievementPanel;
	}
	
	/// <summary>
	/// Call this once per frame with the frame time. The banner moves down until its y reaches 0,
	/// holds for one second, then moves up. Once above its start position it is removed and unused
	/// assets are unloaded.
	/// </summary>
	public void UpdateAchievementPanel(float deltaTime)
	{
		if(achievementPanel == null)
			return;
		
		// While holding, only time builds up. Once more than 1.0 s has passed, movement resumes in
		// the direction set on arrival, which is up.
		if(achievementPanelStatic)
		{
			achievementPanelStaticTime += deltaTime;
			if(achievementPanelStaticTime > 1.0f)
			{
				achievementPanelStatic = false;
			}
		}
		else
		{
			// The speed is 100 design pixels per second scaled to screen height. On a 640-pixel
			// screen the banner goes from -70 to 0 in 0.7 s, holds for 1 s, and returns in 0.7 s.
			float newY = achievementPanel.localPosition.y + deltaTime * 100 * achievementPanelMoveDir * Screen.height / 640;
			// On passing 0 the banner is clamped to exactly 0, and the direction flips to up for
			// after the hold.
			if(newY > 0)
			{
				achievementPanel.localPosition = new Vector2(Screen.width / 2, 0);
				achievementPanelMoveDir = -1;	// Up
				achievementPanelStatic = true;
			}
			else if(newY < -70 * Screen.height / 640f)
			{
				// The banner is cleared only when it has a container. After that,
				// GetAchievementPanel can build the next banner.
				if(achievementPanel.container != null)
				{
					achievementPanel.container.RemoveWidget(achievementPanel);
					achievementPanel = null;
					
					// Frees the icon texture loaded for this banner, now that nothing refers to
					// it.
					Resources.UnloadUnusedAssets();
				}
			}
			else
			{
				achievementPanel.localPosition = new Vector2(Screen.width / 2, newY);
			}	
		}
	}

	// private

	private Texture imgAchievementBG;
	/// <summary>
	/// The banner currently showing, or null. Being non-null is what blocks GetAchievementPanel
	/// from making another.
	/// </summary>
	private KWPanel achievementPanel;
	/// <summary>
	/// 1 moves the banner down (y increasing), and -1 moves it up.
	/// </summary>
	private int achievementPanelMoveDir;
	private bool achievementPanelStatic;
	private float achievementPanelStaticTime;
	#endregion
	
	#region Records
	
	/// <summary>
	/// Appends a timestamped line to a test statistics file in the temporary cache path. It runs
	/// only with developmentTest set and only if the file already exists. It never creates the
	/// file.
	/// </summary>
	public void LogTestEvent(string logEvent)
	{
		// Returns early when the debug flag is off, so normal play does no file work here.
		if(!developmentTest)
			return;
		
		string filePath;
		filePath = Application.temporaryCachePath;
		filePath += "/InternalTestStat.csv";
		FileStream fileStreamForWrite;
		TextWriter tw;
		// The file is opened in append mode, so earlier records are kept.
		if(File.Exists(filePath))
		{
			fileStreamForWrite = File.Open(filePath, FileMode.Append);
			tw = new StreamWriter(fileStreamForWrite);	
		}
		else
		{	
			// Without an existing file nothing is written and no stream is opened.
			return;
		}
		
		DateTime t = DateTime.Now;
		string rec;
		// The record is "day.HH:MM:SS," plus the event. The day is not zero-padded, so the 5th at
		// 9:03:07 gives "5.09:03:07,event".
		rec = t.Day.ToString() + "." + 
			   t.Hour.ToString("D2") + ":" + t.Minute.ToString("D2") + ":" + t.Second.ToString("D2") + "," ;
		rec += logEvent;
		
		tw.WriteLine(rec);
		
		// Closing the writer flushes the line to the file.
		tw.Close();
	}
	
	#endregion
}
