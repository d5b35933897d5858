/*
 * Runs the room where the player picks the next mission, or in endless mode the next scene. The
 * player spins a six-faced 3D wall by touch, and a 2D overlay built from KW widgets shows rank,
 * XP, coins, the gun choice, an equipment upgrade screen, a coin store and several popups. Start
 * reads progress from the Config singleton, works out how many selectable slots exist (maxSelect),
 * builds the overlay and starts the door-opening animation. Update lays the overlay out for the
 * current resolution, runs the door animations, sends touches to whichever layer is on top, and
 * spins and snaps the wall. Selections are virtual indices that wrap at maxSelect and are painted
 * onto the six physical faces, so UpdateWallTexture repaints the current face and its two
 * neighbours every frame. Leaving closes the doors, frees the equipment and store assets, destroys
 * the wall and, on the following frame, loads the Play or Start level.
 */
using System;
using UnityEngine;
using System.Collections;

public class WarRoom : MonoBehaviour
{
	public Transform wall;
	/// <summary>
	/// The wall model has six faces, and these arrays are indexed by face number (curSide and its
	/// two neighbours), not by selection index. UpdateWallTexture wraps face numbers with % 6, so
	/// each array needs one entry per face. Start walks sideTitleShadow, sideDescriptionShadow and
	/// sideCompleted by their Length.
	/// </summary>
	public GameObject[] side = new GameObject[6];
	public GameObject[] sideCover = new GameObject[6];
	/// <summary>
	/// Backing shadows for the title and description text on each face. Start switches them off in
	/// endless mode, and UpdateWallTexture toggles them in mission mode together with the text.
	/// </summary>
	public GameObject[] sideTitleShadow = new GameObject[6];
	public GameObject[] sideDescriptionShadow = new GameObject[6];
	/// <summary>
	/// Per-face marker that is switched on when config.missionCompleted is 1 for the mission shown
	/// on that face. It is only driven in mission mode; endless mode hides it once in Start.
	/// </summary>
	public GameObject[] sideCompleted = new GameObject[6];
	
	/// <summary>
	/// Text meshes on each face. They carry mission titles and descriptions in mission mode and are
	/// cleared to String.Empty for every face in endless mode.
	/// </summary>
	public TextMesh[] title = new TextMesh[6];
	public TextMesh[] description = new TextMesh[6];
	/// <summary>
	/// Face textures are looked up by casting a SkyboxType value to an int index. Only one of these
	/// two arrays is loaded, chosen by config.endlessMode in Start, and both are nulled by
	/// PreUnloadResource.
	/// </summary>
	Texture2D[] sceneTextures;
	Texture2D[] missionTextures;
	
	/// <summary>
	/// Values written to the "_SelfIllumination" material property. An unlocked current face or the
	/// top-secret slot gets selectedIllum; neighbouring faces and a locked current face get
	/// unselectedIllum.
	/// </summary>
	public float selectedIllum = 1.0f;
	public float unselectedIllum = 0.5f;
	
	/// <summary>
	/// Degrees of wall turn per full screen width of horizontal drag. With 180, a swipe across the
	/// whole screen turns the wall 180 degrees, which is three 60-degree faces.
	/// </summary>
	public float rotationRatio = 180.0f;
	/// <summary>
	/// Used two ways, in degrees per second. While the fling speed is above it the wall coasts and
	/// decays; once the speed is below it, the wall moves toward the nearest face at exactly this
	/// speed.
	/// </summary>
	public float autoRotateSpeed = 90.0f;
	/// <summary>
	/// Width of the sliding time window for fling detection. Samples older than this are dropped
	/// from touchMoveList, so the release speed reflects only the last 0.2 s of the swipe.
	/// </summary>
	float speedDetectTime = 0.2f;
	float[] wallTouchX = new float[3];
	/// <summary>
	/// Fling speed of the wall in degrees per second. It is set when a drag ends and multiplied by
	/// 0.85 every frame while coasting.
	/// </summary>
	float curRotateSpeed;
	
	public AudioSource music;
	public AudioSource buttonSound;
	public AudioSource wallMovingSound;
	public AudioSource sceneSelectedSound;
	public AudioSource gunSelPanelOpenSound;
	public AudioSource doorOpenSound;
	
	/// <summary>
	/// Set while one finger is rotating the wall. moveWallFingerId pins the rotation to that finger
	/// so a second touch cannot take it over.
	/// </summary>
	bool wallMoving = false;
	int moveWallFingerId;
	/// <summary>
	/// Holds TouchPoint samples (position and Time.time) of the rotating finger, oldest first, for
	/// computing fling speed on release.
	/// </summary>
	ArrayList touchMoveList;
	Vector2 moveWallTouchBeginPos;
	/// <summary>
	/// True while a touch that began near the screen centre has not yet moved more than 5 px on
	/// either axis. If it ends in that state it counts as pressing Start instead of dragging.
	/// </summary>
	bool playButtonCheckStarted = false;
	
	/// <summary>
	/// The selection from the previous frame. Comparing it with curSelect makes wallMovingSound
	/// play once per change rather than every frame.
	/// </summary>
	int lastSelect = 0;
	/// <summary>
	/// curSelect is the virtual slot 0..maxSelect-1 that is facing the player. maxSelect counts the
	/// unlocked earth entries, at most one locked earth slot, and either every space entry or a
	/// single top-secret placeholder.
	/// </summary>
	int curSelect,maxSelect;
	/// <summary>
	/// Physical face (0..5) that currently shows curSelect. It is derived from curRotation as
	/// round(-curRotation/60)+1 wrapped into 0..5.
	/// </summary>
	int curSide;
	/// <summary>
	/// The wall's rotation as placed in the scene. The wall is rebuilt each frame as this rotation
	/// times a Y-axis turn of curRotation, so turns never accumulate drift.
	/// </summary>
	Quaternion initRotation;	
	float curRotation;
	/// <summary>
	/// The nearest multiple of 60 degrees that the wall snaps to once a fling has slowed down.
	/// </summary>
	float targetRotation;
	bool autoRotate=false;
	
	/// <summary>
	/// Set by ShowLoadingPanel once the doors are shut. On the next Update it triggers the level
	/// load, choosing "Play" or "Start" from nextSceneIsPlay.
	/// </summary>
	bool loadingNewScene = false;
	bool nextSceneIsPlay = false;
	
	Config config;
	
	/// <summary>
	/// Last resolution the overlay was laid out for. Both values start at 0, so the first Update
	/// always runs the layout that Start leaves undone.
	/// </summary>
	int screenWidth,screenHeight;
	
	public Texture2D kwFontArialbdWhite;
	public Texture2D kwFontArialbdYellow;
	KWFontarialbd fontWhite;
	KWFontarialbd fontYellow;
	
	KWGui2D gui2D;
	
	KWPopupPanel freeCoinsPanel = null;
	KWPopupPanel supportGooglePlayPanel = null;
	/// <summary>
	/// True while the free-coins or Google Play notice popup is shown. Update skips every
	/// touch-driven action while it is set.
	/// </summary>
	bool popupShow = false;
	
	Texture imgDoorLeft;
	Texture imgDoorRight;
	
	KWPopupPanel doorPanel;
	KWSprite doorLeft,doorRight;
	bool doorOpening = false,doorClosing = false;
	/// <summary>
	/// Door values are in doorPanel's 1024-unit-wide space. Each half slides 600 units at 800 per
	/// second, so opening takes 0.75 s after the 0.5 s doorOpenDelay.
	/// </summary>
	float doorMoveLength = 600.0f,doorMoveSpeed = 800.0f;
	float doorOpeningTime;
	float doorOpenDelay = 0.5f;
	Texture imgTopMidBoard;
	Texture imgBottomBoard;
	Texture imgBtnMenu1,imgBtnMenu2;
	Texture imgBtnStart1,imgBtnStart2;
	Texture imgBtnEquip1,imgBtnEquip2;
	Texture imgUpgradeableItemsBG;
	Texture imgBtnAchieveLeader1,imgBtnAchieve2,imgBtnLeader2;
	Texture imgXPBar;
	Texture imgGunBGTop,imgGunBGMiddle,imgGunBGBottom;
	/// <summary>
	/// Two icon variants per gun type. The "-1" image is the normal look and the "-2" image marks
	/// the gun while the selector is open or just picked.
	/// </summary>
	Texture[] imgGunIcon1,imgGunIcon2,imgGunBase,imgGunArm;

	KWPanel topLeftPanel;
	KWButton btnAchieve,btnLeader;
	
	KWPanel topRightPanel;
	KWPanel spaceGunSelPanel;
	
	/// <summary>
	/// One sliding panel per gun type, indexed by gun type. The entry at config.spaceGunType stays
	/// null because that gun uses spaceGunSelPanel instead.
	/// </summary>
	KWPanel[] gunSelPanel;
	/// <summary>
	/// Time in seconds for every gun panel to slide fully open or closed. Panel speeds are scaled
	/// by their distance so that all of them finish together.
	/// </summary>
	float gunSelectPanelOpenTime = 0.3f;

	KWSprite[] gunSelBG;
	KWSprite[] gunSelIcon;
	
	KWPanel gunSelBottomPanel;
	Texture imgTutorialArrow;
	KWPanel gunSelectArrowPanel;
	KWSprite gunSelectArrow;
	/// <summary>
	/// Direction (+1 or -1) of the tutorial arrow's bob. It is only set to 1 when the tutorial
	/// arrow is created.
	/// </summary>
	int gunSelectArrowMoveDir = 0;
	
	KWPanel topPanel;
	KWSprite topBoard;
	KWSprite rankIcon,rankTitle;
	KWProgressBar xpProgress;
	KWLabel xpNumber,coinsNumber;
	
	KWPanel bottomPanel;
	KWSprite bottomBoard;
	KWButton btnMenu,btnStart,btnEquip;
	KWPanel upgradeableItemPanel;
	KWLabel upgradeableItems;
	KWPopupPanel equipPanel = null;
	KWPanel equipCoinsPanel;
	KWLabel equipTotalCoins;
	KWSprite equipCoinsBoard;
	KWPanel equipBottomPanel;
	KWSprite equipLeftBoard,equipRightBoard;
	KWPanel equipDragPanel;
	Texture imgEquipCoinsBoard;
	Texture imgEquipButtonBoard;
	Texture imgEquipLeftBoard;
	KWSprite[] armorLevel;
	KWButton armorLevelUpgrade;
	KWSprite armorLevelUpgradeCoinIcon;
	KWLabel armorLevelUpgradeCoins;
	KWSprite[] missileLoadingTimeLevel;
	KWButton missileLoadingTimeLevelUpgrade;
	KWSprite missileLoadingTimeLevelUpgradeCoinIcon;
	KWLabel missileLoadingTimeLevelUpgradeCoins;
	KWSprite[] missileStationLevel;
	KWButton missileStationLevelUpgrade;
	KWSprite missileStationLevelUpgradeCoinIcon;
	KWLabel missileStationLevelUpgradeCoins;
	KWLabel toolboxNumber;
	KWButton toolboxBuy;
	KWSprite toolboxBuyCoinIcon;
	KWLabel toolboxBuyCoins;
	KWSprite[] toolboxStationLevel;
	KWButton toolboxStationUpgrade;
	KWSprite toolboxStationUpgradeCoinIcon;
	KWLabel toolboxStationUpgradeCoins;
	KWButton doubleBountyBuy;
	KWLabel doubleBountyTime;
	Texture imgEquipCommBG;
	Texture imgEquipGunBG;
	Texture imgEquipBottomBG;
	Texture imgEquipSpaceGunChargerBG;
	Texture imgEquipTopSecretBG;
	Texture imgEquipBtnStore1,imgEquipBtnStore2;
	Texture imgEquipBtnBack1,imgEquipBtnBack2;
	Texture imgEquipBtnBuy1,imgEquipBtnBuy2,imgEquipBtnBuy3;
	Texture imgEquipBtnUpgrade1,imgEquipBtnUpgrade2,imgEquipBtnUpgrade3;
	Texture imgEquipBtnRelease1,imgEquipBtnRelease2;
	Texture imgEquipDoubleBounty;
	KWButton helpArmorLevel,helpMissileLoadingTime,helpMissileSlots,helpToolNumber,helpToolSlots,helpDoubleBounty;
	KWButton[] helpBulletDamage,helpBulletSpeed,helpGunCooler;
	KWPopupPanel helpPanel = null;
	Texture imgEquipHelpPanel;
	
	KWButton[] gunBuy;
	KWLabel[] gunPrice;
	KWSprite[] gunCoinIcon;
	Texture imgEquipCoinIcon;
	
	KWButton[] gunBulletDamageLevelUpgrade;
	KWLabel[] gunBulletDamageLevelUpgradeCoins;
	KWSprite[] gunBulletDamageLevelUpgradeCoinIcon;
	
	KWButton[] gunCoolerLevelUpgrade;
	KWLabel[] gunCoolerLevelUpgradeCoins;
	KWSprite[] gunCoolerLevelUpgradeCoinIcon;
	
	KWButton[] gunBulletSpeedLevelUpgrade;
	KWLabel[] gunBulletSpeedLevelUpgradeCoins;
	KWSprite[] gunBulletSpeedLevelUpgradeCoinIcon;
	
	KWButton[] gunStabilityLevelUpgrade;
	KWLabel[] gunStabilityLevelUpgradeCoins;
	KWSprite[] gunStabilityLevelUpgradeCoinIcon;
	
	KWSprite[][] gunBulletDamageLevel;
	KWSprite[][] gunCoolerLevel;
	KWSprite[][] gunBulletSpeedLevel;
	KWSprite[][] gunStabilityLevel;
	
	Texture imgEquipUpgradedBar;
	Texture imgEquipQuestionMark;
	
	
	KWPanel spaceGunPanel;	
	KWPanel topSecretPanel;
	KWButton topSecretUnlock;
	
	KWSprite equipBottomBG;
	KWButton equipBuyCoin;
	KWButton equipBack;
	
	KWPopupPanel coinNotEnoughPanel = null;
	KWButton coinNotEnoughBtnYes,coinNotEnoughBtnNo;
	
	KWPopupPanel lockedScenePanel = null;
	KWLabel lockedSceneLabel;
	KWButton lockedSceneBtnOK;
	
	KWPopupPanel lockedMissionPanel = null;
	KWLabel lockedMissionLabel;
	KWButton lockedMissionBtnOK;
	
	KWPopupPanel lockedTopSecretPanel = null;
	KWButton lockedTopSecretBtnYes,lockedTopSecretBtnNo;
	
	KWPopupPanel storePanel = null;
	KWLabel storeTotalCoins;
	Texture imgStoreBG1,imgStoreBG2,imgStoreBG3;
	KWButton storeBtnBack;
	KWButton storeBtnFreeCoins;
	Texture imgStoreBtnBuy1,imgStoreBtnBuy2;
	Texture imgStoreFreeCoins1,imgStoreFreeCoins2;
	KWPanel storeDragPanel;
	KWButton[] storeBtnBuy;
	
	KWPopupPanel storeBuyWaitingPanel = null;
	Texture imgStoreBuyWaiting;
	KWSprite storeBuyWaitingIcon;
	float lastBuyWaitingTime;
	
	/// <summary>
	/// gunSelectPanelOpening and gunSelectPanelClosing mark an animation in progress, and
	/// gunSelectPanelOpened means the list is fully open and waiting for a pick.
	/// </summary>
	bool gunSelectPanelOpened = false;
	bool gunSelectPanelOpening = false,gunSelectPanelClosing = false;
	/// <summary>
	/// Resting y of every gun panel and of the bottom cap when the list is collapsed. Opened panels
	/// stack above this by whole panel heights.
	/// </summary>
	float gunSelectPanelStartY;
	
	/// <summary>
	/// A single drag state is shared by the equipment screen and the store, and Update picks which
	/// panel to move by which one is visible.
	/// </summary>
	bool equipPanelDragging = false;
	int equipPanelDraggingFingerId;
	/// <summary>
	/// equipDragPanelMaxY_SpaceGun and equipDragPanelMaxY_TopSecret are content bottoms in design
	/// units. equipDragPanelMaxY and storeDragPanelMaxY are in screen pixels and bound the scroll
	/// to -max..0.
	/// </summary>
	float equipDragPanelY,equipDragPanelMaxY_TopSecret,equipDragPanelMaxY_SpaceGun,equipDragPanelMaxY;
	float storeDragPanelY,storeDragPanelMaxY;
	float equipDragPanelTouchBeginY;
	/// <summary>
	/// Finger travel in pixels beyond which a touch counts as a drag rather than a tap. Once it is
	/// exceeded, button callbacks swallow the release through equipDragPanelMoved.
	/// </summary>
	float equipDragPanelMoveLimit;
	bool equipDragPanelMoved;
	int equipDragPanelTouchPoints;
	/// <summary>
	/// Ring buffer of the last three y samples of the dragging finger, written at
	/// equipDragPanelTouchPoints % 3, used to estimate release speed.
	/// </summary>
	float[] equipDragPanelTouchY = new float[3];
	bool equipDragPanelAutoMoving;
	float equipDragPanelMoveSpeed;
	
	/// <summary>
	/// Cached copy of config.m_coins. Coin labels are rewritten only when the config value differs
	/// from it.
	/// </summary>
	int totalCoins;
	
	/// <summary>
	/// One-shot request, set from the top-secret popup, to scroll the equipment screen to its
	/// bottom the next time it is shown.
	/// </summary>
	bool equipGotoTopSecret;
	
	/// <summary>
	/// Scale factors against a 960x640 design resolution. scale is the smaller of the two so that
	/// uniformly scaled widgets always fit.
	/// </summary>
	float scaleX,scaleY,scale;
	int priceDigitWidth = 22;
	
	// Use this for initialization
	void Awake()
	{
		// Music starts in Awake, before Start builds the overlay, and only when the saved setting
		// allows it.
		if(Config.GetInstance().musicOn)
		{
			music.Play();
		}
	}
	
	void Start()
	{
		KWChartBoost.ShowInterstitial(null);
		// Example: on 1136x640, scaleX = 1.183, scaleY = 1.0 and scale = 1.0.
		scaleX = Screen.width/960.0f;
		scaleY = Screen.height/640.0f;
		scale = Mathf.Min(scaleX,scaleY);
		
		config = Config.GetInstance();
		config.InitSocialSystem();
		
		// The drag threshold is 0.02 inch when the DPI is known; at 326 dpi that is about 6.5 px.
		// Otherwise it falls back to 6 design pixels scaled by scale.
		if(Screen.dpi > 0.0f)
		{
			equipDragPanelMoveLimit = 0.02f*Screen.dpi;
		}
		else
		{
			equipDragPanelMoveLimit = 6.0f*scale;
		}
		
		if(config.endlessMode)
		{
			curSelect = config.m_scene;
			
			// One locked earth slot is appended only while earth unlocking is unfinished. Example:
			// with spaceSceneStartIndex 5 and the last unlocked scene 2, maxSelect = 4 (slots 0..2
			// open, slot 3 locked).
			if(config.m_lastEarthScenesUnlocked < config.spaceSceneStartIndex-1)
			{
				maxSelect = config.m_lastEarthScenesUnlocked+2;
			}
			else
			{
				maxSelect = config.m_lastEarthScenesUnlocked+1;
			}
			
			if(config.m_topSecretUnlocked)
			{
				// Once top secret is unlocked, every space entry is appended after the earth
				// slots. With 7 scenes and space starting at 5, that adds 2.
				maxSelect += config.endlessSceneInfo.Length - config.spaceSceneStartIndex;
			}
			else
			{
				// While top secret is locked, the last slot is a single placeholder that
				// IsTopSecret detects as maxSelect-1.
				maxSelect += 1; //topsecret
			}
			
			// Endless scenes show no text, so the text shadows and completion markers are hidden
			// once here. UpdateWallTexture's endless branch never turns them back on.
			for(int i = 0;i < sideDescriptionShadow.Length;i++)
			{
				sideDescriptionShadow[i].active = false;
			}
			
			for(int i = 0;i < sideTitleShadow.Length;i++)
			{
				sideTitleShadow[i].active = false;
			}
			
			for(int i = 0;i < sideCompleted.Length;i++)
			{
				sideCompleted[i].active = false;
			}
		}
		else
		{
			curSelect = config.m_level;
			
			if(config.m_lastEarthMissionUnlocked < config.spaceMissionStartIndex-1)
			{
				maxSelect = config.m_lastEarthMissionUnlocked+2;
			}
			else
			{
				maxSelect = config.m_lastEarthMissionUnlocked+1;
			}
			
			if(config.m_topSecretUnlocked)
			{
				maxSelect += config.missionInfo.Length - config.spaceMissionStartIndex;
			}
			else
			{
				maxSelect += 1; //topsecret
			}
			
		}
		
		// The saved selection can exceed the current slot count, so it is clamped to the last
		// slot.
		if(curSelect >= maxSelect)
		{
			curSelect = maxSelect-1;
		}
		
		lastSelect = curSelect;
		// Face numbering is offset by one from selection. Selection 0 sits on face 1 when
		// curRotation is 0, and each selection step turns the wall -60 degrees.
		curSide = (curSelect+1)%6;

		// Example: curSelect 2 gives curRotation -120 and curSide 3.
		curRotation = -curSelect*60;

		initRotation = wall.rotation;	
		
		wall.rotation = initRotation*Quaternion.AngleAxis(curRotation,Vector3.up); 

		// Only the texture set for the active mode is loaded, and UpdateWallTexture below reads
		// it, so this load must come first.
		if(config.endlessMode)
		{
			LoadSceneTexture();	
		}
		else
		{
			LoadMissionTexture();
		}
		
		UpdateWallTexture();
		
		touchMoveList = new ArrayList();
		
		// All overlay textures must be loaded before the sprites below are created from them.
		LoadImages();
		
		fontWhite = new KWFontarialbd(kwFontArialbdWhite);
		fontYellow = new KWFontarialbd(kwFontArialbdYellow);
		
		gui2D = new KWGui2D();
		
		doorPanel = new KWPopupPanel();
		// The door panel is stretched from a 1024x768 layout to the full screen, so the door
		// halves' positions and speeds are in 1024-wide units.
		doorPanel.localScaleX = Screen.width/1024.0f;
		doorPanel.localScaleY = Screen.height/768.0f;
		gui2D.AddWidget(doorPanel,100);
		
		doorLeft = new KWSprite(imgDoorLeft);
		doorLeft.localScaleX = 2;
		doorLeft.localScaleY = 2;
		doorPanel.AddWidget(doorLeft,1);
		
		doorRight = new KWSprite(imgDoorRight);
		// The right door half is anchored by its right edge at x = 1024, so it covers the right
		// side, and opening moves it past 1024.
		doorRight.SetAnchorInRatio(new Vector2(1,0));
		doorRight.localScaleX = 2;
		doorRight.localScaleY = 2;
		doorRight.localPosition = new Vector2(1024,0);
		doorPanel.AddWidget(doorRight,1);
		
		// The room opens with the doors shut. Update spends its first frames only on the opening
		// animation and ignores input until it ends.
		doorOpening = true;
		
		// topLeftPanel, topPanel, topRightPanel and bottomPanel get no position or scale here.
		// Update's resolution check places them on its first frame.
		topLeftPanel = new KWPanel();
		gui2D.AddWidget(topLeftPanel,1);
			
		KWSprite temp = new KWSprite(imgBtnAchieveLeader1);
		temp.localPosition = new Vector2(-40,-20);
		topLeftPanel.AddWidget(temp,1);
		
		// These buttons have no normal image and only a pressed image, so the shared sprite added
		// above provides the resting look for both.
		btnAchieve = new KWButton(null,imgBtnAchieve2,null);
		btnAchieve.MakeCenterAsAnchor();
		btnAchieve.localPosition = new Vector2(112,72);
		btnAchieve.action = new KWWidget.WidgetActionDelegate(CallBack);
		topLeftPanel.AddWidget(btnAchieve,2);
		
		btnLeader = new KWButton(null,imgBtnLeader2,null);
		btnLeader.MakeCenterAsAnchor();
		btnLeader.localPosition = new Vector2(232,72);
		btnLeader.action = new KWWidget.WidgetActionDelegate(CallBack);
		topLeftPanel.AddWidget(btnLeader,2);
		
		
		
		topPanel = new KWPanel();
		gui2D.AddWidget(topPanel,1);
		
		float topPanelY = -14;
		
		topBoard = new KWSprite(imgTopMidBoard);
		topBoard.SetAnchorInRatio(new Vector2(0.5f,0));
		topBoard.localPosition = new Vector2(0,topPanelY);
		topPanel.AddWidget(topBoard,1);
		
		xpNumber = new KWLabel(262,45,fontYellow,false);
		xpNumber.localPosition = new Vector2(-36,68+topPanelY);
		xpNumber.localScaleX = 0.65f;
		xpNumber.localScaleY = 0.65f;
		xpNumber.alignment = TextAlignment.Right;
		topPanel.AddWidget(xpNumber,2);
		
		xpProgress = new KWProgressBar(null,imgXPBar,Vector2.zero,ProgressBarIndent.Right);
		xpProgress.localPosition = new Vector2(-38,69+topPanelY);
		xpProgress.localScaleX = 1.02f;
		xpProgress.localScaleY = 1.05f;
		topPanel.AddWidget(xpProgress,1);
		
		// XP is shown against the threshold for the current rank. Example: 150 XP toward 600 gives
		// progress 0.25 and the text "150/600". At max rank the bar is hidden and the raw XP is
		// shown.
		if(config.m_rank < config.maxRanks)
		{
			xpProgress.progress = 1.0f*config.m_experience/config.rankUpExp[config.m_rank];
			xpNumber.text = config.m_experience.ToString() + "/" + config.rankUpExp[config.m_rank];
		}
		else
		{
			xpProgress.visible = false;
			xpNumber.text = config.m_experience.ToString();
		}
		
		coinsNumber = new KWLabel(160,90,fontYellow,false);
		coinsNumber.localPosition = new Vector2(-40,106+topPanelY);
		coinsNumber.localScaleX = 0.65f;
		coinsNumber.localScaleY = 0.65f;
		coinsNumber.alignment = TextAlignment.Right;
		topPanel.AddWidget(coinsNumber,2);
		
		
		// Rank 0 gets no rank icon or title sprite, so rankIcon and rankTitle stay null in that
		// case.
		if(config.m_rank > 0)
		{
			rankIcon = new KWSprite(config.GetRankIconImage(config.m_rank));
			rankIcon.SetAnchorInRatio(new Vector2(0.5f,0));
			rankIcon.localScaleX = 1.3f;
			rankIcon.localScaleY = 1.3f;
			rankIcon.localPosition = new Vector2(-120,32+topPanelY);
			topPanel.AddWidget(rankIcon,1);
			
			rankTitle = new KWSprite(config.GetRankTitleImage(config.m_rank));
			rankTitle.localPosition = new Vector2(-80,32+topPanelY);
			topPanel.AddWidget(rankTitle,1);
		}
		
		topRightPanel = new KWPanel();
		gui2D.AddWidget(topRightPanel,1);
		
		KWSprite gunBGTop = new KWSprite(imgGunBGTop);
		gunBGTop.SetAnchorInRatio(new Vector2(0.5f,0));
		gunBGTop.localScaleX = 1.03f;
		gunBGTop.localScaleY = 1.03f;
		gunBGTop.localPosition = new Vector2(-145,-10);
		topRightPanel.AddWidget(gunBGTop,100);
		
		// All gun panels and the bottom cap start stacked at this y. OpenGunSelectPanel raises
		// them from here.
		gunSelectPanelStartY = 14;	//14
		spaceGunSelPanel = new KWPanel();
		spaceGunSelPanel.localPosition = new Vector2(0,gunSelectPanelStartY);
		// The space-gun panel's z-order of maxGunTypes+1 puts it above every gun panel, so when
		// visible it hides the normal gun selector.
		topRightPanel.AddWidget(spaceGunSelPanel,config.maxGunTypes+1);
		
		temp = new KWSprite(imgGunBGMiddle);
		temp.SetAnchorInRatio(new Vector2(0.5f,0));
		temp.localPosition = new Vector2(-145,0);
		spaceGunSelPanel.AddWidget(temp,1);
		
		temp = new KWSprite(imgGunIcon1[config.spaceGunType]);
		temp.SetAnchorInRatio(new Vector2(0.5f,0));
		temp.localPosition = new Vector2(-145,10);
		spaceGunSelPanel.AddWidget(temp,1);
		
		if(!config.CurrentSceneUseSpaceSkybox())
		{
			spaceGunSelPanel.visible = false;
		}
		
		gunSelPanel = new KWPanel[config.maxGunTypes];
		gunSelBG = new KWSprite[config.maxGunTypes];
		gunSelIcon = new KWSprite[config.maxGunTypes];
		int[] gunSelectOrder = new int[config.maxGunTypes];
		// Creates one slide-out panel per gun type except the space gun. Gun 0's panel never
		// moves, and its background is the touch area that opens the list.
		for(int i = 0;i < config.maxGunTypes;i++)
		{
			if(i == config.spaceGunType)
			{
				continue;
			}
			
			gunSelPanel[i] = new KWPanel();
			gunSelPanel[i].localPosition = new Vector2(0,gunSelectPanelStartY);
			topRightPanel.AddWidget(gunSelPanel[i],i);
			
			gunSelBG[i] = new KWSprite(imgGunBGMiddle);
			gunSelBG[i].SetAnchorInRatio(new Vector2(0.5f,0));
			gunSelBG[i].localPosition = new Vector2(-145,0);
			gunSelPanel[i].AddWidget(gunSelBG[i],1);
			
			gunSelIcon[i] = new KWSprite(imgGunIcon1[i]);
			gunSelIcon[i].SetAnchorInRatio(new Vector2(0.5f,0));
			gunSelIcon[i].localPosition = new Vector2(-145,10);
			gunSelPanel[i].AddWidget(gunSelIcon[i],2);
			
			// Guns not yet bought keep a panel but stay hidden. OpenGunSelectPanel only raises and
			// shows panels of guns marked bought.
			if(config.m_gunTypesBought[i] == 0)
			{
				gunSelPanel[i].visible = false;
			}
		}
		// The selected gun's panel is raised above the others, so it is the one seen when the list
		// is collapsed.
		gunSelPanel[config.m_gunType].zOrder = config.maxGunTypes;
		
		gunSelBottomPanel = new KWPanel();
		gunSelBottomPanel.localPosition = new Vector2(0,gunSelectPanelStartY);
		topRightPanel.AddWidget(gunSelBottomPanel,100);
		
		temp = new KWSprite(imgGunBGBottom);
		temp.SetAnchorInRatio(new Vector2(0.5f,0));
		temp.localScaleX = 1.03f;
		temp.localScaleY = 1.03f;
		temp.localPosition = new Vector2(-145,42);
		gunSelBottomPanel.AddWidget(temp,1);
		
		// Tutorial arrow for the gun selector. It is created only if the selector has never been
		// opened, and it is shown only when more than one gun is owned.
		if(!config.m_gunSelectPanelOpenedOnce)
		{
			Vector2 tempPos = gunBGTop.localPosition;
			gunSelectArrowPanel = new KWPanel();
			gunSelectArrowPanel.localPosition = new Vector2(tempPos.x,tempPos.y+160);
			topRightPanel.AddWidget(gunSelectArrowPanel,100);
			
			gunSelectArrow = new KWSprite(imgTutorialArrow);
			gunSelectArrow.MakeCenterAsAnchor();
			gunSelectArrowPanel.AddWidget(gunSelectArrow,1);
			
			if(config.BoughtGuns() <= 1)
			{
				gunSelectArrowPanel.visible = false;
			}
			gunSelectArrowMoveDir = 1;
		}
		
		bottomPanel = new KWPanel();
		gui2D.AddWidget(bottomPanel,1);
		
		bottomBoard = new KWSprite(imgBottomBoard);
		bottomBoard.SetAnchorInRatio(new Vector2(0.5f,1));
		bottomBoard.localScaleX = 1.85f;
		bottomBoard.localScaleY = 1.85f;
		bottomBoard.localPosition = new Vector2(-2,0);
		bottomPanel.AddWidget(bottomBoard,1);
		
		btnMenu = new KWButton(imgBtnMenu1,imgBtnMenu2,null);
		btnMenu.MakeCenterAsAnchor();
		btnMenu.localPosition = new Vector2(-298,-80);
		btnMenu.action = new KWWidget.WidgetActionDelegate(CallBack);
		bottomPanel.AddWidget(btnMenu,2);
		
		btnEquip = new KWButton(imgBtnEquip1,imgBtnEquip2,null);
		btnEquip.MakeCenterAsAnchor();
		btnEquip.localPosition = new Vector2(298,-80);
		btnEquip.action = new KWWidget.WidgetActionDelegate(CallBack);
		bottomPanel.AddWidget(btnEquip,2);
		
		upgradeableItemPanel = new KWPanel();
		upgradeableItemPanel.localPosition = new Vector2(410,-130);
		bottomPanel.AddWidget(upgradeableItemPanel,3);
		
		temp = new KWSprite(imgUpgradeableItemsBG);
		temp.MakeCenterAsAnchor();
		temp.localScaleX = 0.9f;
		temp.localScaleY = 0.9f;
		upgradeableItemPanel.AddWidget(temp,1);
		
		upgradeableItems = new KWLabel(40,44,fontWhite,false);
		upgradeableItems.MakeCenterAsAnchor();
		upgradeableItems.alignment = TextAlignment.Center;
		upgradeableItemPanel.AddWidget(upgradeableItems,2);
		
		// The badge shows how many items can be upgraded right now, and the whole badge panel is
		// hidden when that count is 0.
		int itemNum = config.GetUpgradeableItems();
		if(itemNum > 0)
		{
			upgradeableItems.text = itemNum.ToString();
		}
		else
		{
			upgradeableItemPanel.visible = false;
		}
		
		btnStart = new KWButton(imgBtnStart1,imgBtnStart2,null);
		btnStart.MakeCenterAsAnchor();
		btnStart.localPosition = new Vector2(0,-80);
		btnStart.action = new KWWidget.WidgetActionDelegate(CallBack);
		bottomPanel.AddWidget(btnStart,2);
		
		// One-shot flag from Config: it is cleared before opening the equipment screen, so it does
		// not reopen on the next visit.
		if(config.showEquipPanelAtStart)
		{
			config.showEquipPanelAtStart = false;
			ShowEquipPanel();
		}
	}

	
	/// <summary>
	/// Recomputes maxSelect with the same rules as Start after top secret is bought. Example: 4
	/// earth slots plus the placeholder make 5; after unlocking with 2 space missions it becomes 6.
	/// curSelect is left unchanged.
	/// </summary>
	void ReleaseTopSecret()
	{
		if(config.endlessMode)
		{
			if(config.m_lastEarthScenesUnlocked < config.spaceSceneStartIndex-1)
			{
				maxSelect = config.m_lastEarthScenesUnlocked+2;
			}
			else
			{
				maxSelect = config.m_lastEarthScenesUnlocked+1;
			}
			
			
			if(config.m_topSecretUnlocked)
			{
				maxSelect += config.endlessSceneInfo.Length - config.spaceSceneStartIndex;
			}
			else
			{
				maxSelect += 1; //topsecret
			}
		}
		else
		{
			if(config.m_lastEarthMissionUnlocked < config.spaceMissionStartIndex-1)
			{
				maxSelect = config.m_lastEarthMissionUnlocked+2;
			}
			else
			{
				maxSelect = config.m_lastEarthMissionUnlocked+1;
			}
			
			
			if(config.m_topSecretUnlocked)
			{
				maxSelect += config.missionInfo.Length - config.spaceMissionStartIndex;
			}
			else
			{
				maxSelect += 1; //topsecret
			}
		}
	}
	
	/// <summary>
	/// Called every frame while gunSelectPanelOpening is set. It moves each owned gun panel (index
	/// 1 and up, skipping the space gun) toward its stacked slot.
	/// </summary>
	void OpenGunSelectPanel()
	{
		int step = 1;
		bool notReachTop = false;
		int lastIndex = 0;
		for(int i = 1;i < config.maxGunTypes;i++)
		{
			if(i == config.spaceGunType)
			{
				continue;
			}
			
			if(config.m_gunTypesBought[i] == 1)
			{
				gunSelPanel[i].visible = true;
				// Target y is startY plus step panel heights, where step counts owned guns in
				// order. Speed is that distance over gunSelectPanelOpenTime, so all panels arrive
				// together. Example: height 80, guns 1 and 3 owned, so gun 1 aims at 94 at about
				// 267/s and gun 3 at 174 at about 533/s.
				float tempY2 = gunSelectPanelStartY + step*imgGunBGMiddle.height;
				float tempX2 = gunSelPanel[i].localPosition.x;
				float tempY1 = gunSelPanel[i].localPosition.y + Time.deltaTime*step*imgGunBGMiddle.height/gunSelectPanelOpenTime;
				// Overshooting this frame clamps to the target. Any panel still short of its
				// target keeps the animation running.
				if(tempY1 > tempY2)
				{
					gunSelPanel[i].localPosition = new Vector2(tempX2,tempY2);
				}
				else
				{
					gunSelPanel[i].localPosition = new Vector2(tempX2,tempY1);
					notReachTop = true;
				}
				lastIndex = i;
				step++;
			}
		}
		
		// The bottom cap follows the highest panel this frame. With no extra guns owned, lastIndex
		// stays 0 and the cap sits on gun 0's panel.
		gunSelBottomPanel.localPosition = gunSelPanel[lastIndex].localPosition;
		
		// If no extra guns are owned, step stays 1, so the list never counts as opened: the
		// highlight is removed and the animation just stops.
		if(!notReachTop)
		{
			if(step > 1)
			{
				gunSelectPanelOpened = true;
			}
			else
			{
				gunSelIcon[config.m_gunType].SetImage(imgGunIcon1[config.m_gunType]);
			}
			gunSelectPanelOpening = false;
		}
	}
	
	/// <summary>
	/// Reverse of OpenGunSelectPanel. Each owned panel moves down at the same distance-scaled speed
	/// until all rest at gunSelectPanelStartY; then the list is marked closed and the selected
	/// gun's icon returns to normal.
	/// </summary>
	void CloseGunSelectPanel()
	{
		int step = 1;
		bool notReachBottom = false;
		int lastIndex = 0;
		for(int i = 1;i < config.maxGunTypes;i++)
		{
			if(i == config.spaceGunType)
			{
				continue;
			}
			
			if(config.m_gunTypesBought[i] == 1)
			{
				float tempX = gunSelPanel[i].localPosition.x;
				float tempY = gunSelPanel[i].localPosition.y - Time.deltaTime*step*imgGunBGMiddle.height/gunSelectPanelOpenTime;
				if(tempY < gunSelectPanelStartY)
				{
					gunSelPanel[i].localPosition = new Vector2(tempX,gunSelectPanelStartY);
				}
				else
				{
					gunSelPanel[i].localPosition = new Vector2(tempX,tempY);
					notReachBottom = true;
				}
				
				lastIndex = i;
				step++;
			}
		}
		
		gunSelBottomPanel.localPosition = gunSelPanel[lastIndex].localPosition;
		
		if(!notReachBottom)
		{
			gunSelectPanelOpened = false;
			gunSelectPanelClosing = false;
			gunSelIcon[config.m_gunType].SetImage(imgGunIcon1[config.m_gunType]);
		}
	}
	
	/// <summary>
	/// Builds the equipment screen the first time it is needed, or after UnloadEquipStoreImages has
	/// cleared it, and on later calls only shows it again. The scrolling content is stacked top to
	/// bottom by a running yOffset in 960-wide design units.
	/// </summary>
	void ShowEquipPanel()
	{
		if(equipPanel == null)
		{
			LoadEquipImages();
		
			equipPanel = new KWPopupPanel();
			equipPanel.localPosition = new Vector2(0,0);
			gui2D.AddWidget(equipPanel,1);
			
			equipLeftBoard = new KWSprite(imgEquipLeftBoard);
			equipLeftBoard.localPosition = new Vector2(0,0);
			equipLeftBoard.localScaleX = scaleX*1.25f;
			equipLeftBoard.localScaleY = scaleY*1.25f;
			equipPanel.AddWidget(equipLeftBoard,1);
			
			// The right side board reuses the left texture with a negative X scale from the
			// screen's right edge, so it appears mirrored.
			equipRightBoard = new KWSprite(imgEquipLeftBoard);
			equipRightBoard.localPosition = new Vector2(Screen.width,0);
			equipRightBoard.localScaleX = -scaleX*1.25f;
			equipRightBoard.localScaleY = scaleY*1.25f;
			equipPanel.AddWidget(equipRightBoard,1);
			
			equipCoinsPanel = new KWPanel();
			// The coin counter is pinned to the top-right corner with the uniform scale, so it
			// keeps its shape on any aspect ratio.
			equipCoinsPanel.localPosition = new Vector2(Screen.width,0);
			equipCoinsPanel.localScaleX = scale;
			equipCoinsPanel.localScaleY = scale;
			equipPanel.AddWidget(equipCoinsPanel,3);
			
			equipCoinsBoard = new KWSprite(imgEquipCoinsBoard);
			equipCoinsBoard.SetAnchorInRatio(new Vector2(1,0));
			equipCoinsBoard.localPosition = new Vector2(40,0);
			equipCoinsPanel.AddWidget(equipCoinsBoard,1);
			
			equipTotalCoins = new KWLabel(180,45,fontWhite,true);
			equipTotalCoins.localPosition = new Vector2(-196,15);
			equipTotalCoins.alignment = TextAlignment.Right;
			equipCoinsPanel.AddWidget(equipTotalCoins,2);
			
			equipBottomPanel = new KWPanel();
			// The Back and Store buttons sit on a panel anchored at the bottom centre of the
			// screen, outside the scrolling content.
			equipBottomPanel.localPosition = new Vector2(Screen.width/2,Screen.height);
			equipBottomPanel.localScaleX = 0.8f*scale;
			equipBottomPanel.localScaleY = 0.8f*scale;
			equipPanel.AddWidget(equipBottomPanel,3);
			
			KWSprite temp = new KWSprite(imgEquipButtonBoard);
			temp.SetAnchorInRatio(new Vector2(0.5f,1));
			temp.localPosition = new Vector2(-300,0);
			equipBottomPanel.AddWidget(temp,1);
			
			equipBuyCoin = new KWButton(imgEquipBtnStore1,imgEquipBtnStore2,null);
			equipBuyCoin.MakeCenterAsAnchor();
			equipBuyCoin.localPosition = new Vector2(300,-70);
			equipBuyCoin.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
			equipBottomPanel.AddWidget(equipBuyCoin,2);
			
			temp = new KWSprite(imgEquipButtonBoard);
			temp.SetAnchorInRatio(new Vector2(0.5f,1));
			temp.localPosition = new Vector2(300,0);
			equipBottomPanel.AddWidget(temp,1);
			
			equipBack = new KWButton(imgEquipBtnBack1,imgEquipBtnBack2,null);
			equipBack.MakeCenterAsAnchor();
			equipBack.localPosition = new Vector2(-300,-70);
			equipBack.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
			equipBottomPanel.AddWidget(equipBack,2);
			
			equipDragPanelY = 0;
			equipDragPanel = new KWPanel();
			// The scrolling content is scaled by scaleX on both axes. This keeps the 960-wide
			// layout filling the width, and its height in pixels is later its design height times
			// scaleX.
			equipDragPanel.localPosition = new Vector2(Screen.width/2,0);
			equipDragPanel.localScaleX = scaleX;
			equipDragPanel.localScaleY = scaleX;
			equipPanel.AddWidget(equipDragPanel,2);
			
			KWPanel tempPanel = new KWPanel();
			tempPanel.localPosition = new Vector2(0,0);
			equipDragPanel.AddWidget(tempPanel,1);
			
			temp = new KWSprite(imgEquipCommBG);
			temp.SetAnchorInRatio(new Vector2(0.5f,0));
			tempPanel.AddWidget(temp,1);
			
			//armor
			int priceX = -95;
			// Armor row. There are three level bars, and one more becomes visible per armor level.
			int priceY = 230;
			int priceWidth = 160;
			float coinIconWidth = imgEquipCoinIcon.width;
			float iconYOffset = 2.0f;
			armorLevel = new KWSprite[3];
			for(int i = 0;i < 3;i++)
			{
				armorLevel[i] = new KWSprite(imgEquipUpgradedBar);
				armorLevel[i].localPosition = new Vector2(-90+i*80,200);
				armorLevel[i].visible = false;
				tempPanel.AddWidget(armorLevel[i],2);
			}
			
			armorLevelUpgrade = new KWButton(imgEquipBtnUpgrade1,imgEquipBtnUpgrade2,imgEquipBtnUpgrade3);
			armorLevelUpgrade.localPosition = new Vector2(175,175);
			armorLevelUpgrade.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
			tempPanel.AddWidget(armorLevelUpgrade,2);
			
			// The price icon and label are created only if an upgrade is still possible. That is
			// why the Refresh methods null-check them before hiding.
			if(config.m_armorLevel < 3)
			{
				priceX = -95;
				priceY = 230;
				armorLevelUpgradeCoinIcon = new KWSprite(imgEquipCoinIcon);
				armorLevelUpgradeCoinIcon.localPosition = new Vector2(priceX,priceY);
				tempPanel.AddWidget(armorLevelUpgradeCoinIcon,2);
				armorLevelUpgradeCoins = new KWLabel(priceWidth,45,fontWhite,true);
				armorLevelUpgradeCoins.localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
				armorLevelUpgradeCoins.localScaleX = 0.8f;
				armorLevelUpgradeCoins.localScaleY = 0.8f;
				armorLevelUpgradeCoins.alignment = TextAlignment.Left;
				tempPanel.AddWidget(armorLevelUpgradeCoins,2);
			}
			
			// Sets bar visibility, button state and price text from the saved level, right after
			// the widgets exist.
			RefreshArmorLevelWidgets();
			
			helpArmorLevel = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
			helpArmorLevel.MakeCenterAsAnchor();
			helpArmorLevel.localPosition = new Vector2(-192,166);
			helpArmorLevel.action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
			tempPanel.AddWidget(helpArmorLevel,3);
			
			missileLoadingTimeLevel = new KWSprite[3];
			for(int i = 0;i < 3;i++)
			{
				missileLoadingTimeLevel[i] = new KWSprite(imgEquipUpgradedBar);
				missileLoadingTimeLevel[i].localPosition = new Vector2(-90+i*80,368);
				missileLoadingTimeLevel[i].visible = false;
				tempPanel.AddWidget(missileLoadingTimeLevel[i],2);
			}
			
			missileLoadingTimeLevelUpgrade = new KWButton(imgEquipBtnUpgrade1,imgEquipBtnUpgrade2,imgEquipBtnUpgrade3);
			missileLoadingTimeLevelUpgrade.localPosition = new Vector2(175,340);
			missileLoadingTimeLevelUpgrade.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
			tempPanel.AddWidget(missileLoadingTimeLevelUpgrade,4);
			
			if(config.m_missileLoadLevel < 3)
			{
				priceX = -95;
				priceY = 396;
				missileLoadingTimeLevelUpgradeCoinIcon = new KWSprite(imgEquipCoinIcon);
				missileLoadingTimeLevelUpgradeCoinIcon.localPosition = new Vector2(priceX,priceY);
				tempPanel.AddWidget(missileLoadingTimeLevelUpgradeCoinIcon,2);
				missileLoadingTimeLevelUpgradeCoins = new KWLabel(priceWidth,45,fontWhite,true);
				missileLoadingTimeLevelUpgradeCoins.localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
				missileLoadingTimeLevelUpgradeCoins.localScaleX = 0.8f;
				missileLoadingTimeLevelUpgradeCoins.localScaleY = 0.8f;
				missileLoadingTimeLevelUpgradeCoins.alignment = TextAlignment.Left;
				tempPanel.AddWidget(missileLoadingTimeLevelUpgradeCoins,2);
			}
			
			RefreshMissileLoadingTimeWidgets();
			
			helpMissileLoadingTime = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
			helpMissileLoadingTime.MakeCenterAsAnchor();
			helpMissileLoadingTime.localPosition = new Vector2(-192,330);
			helpMissileLoadingTime.action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
			tempPanel.AddWidget(helpMissileLoadingTime,3);
			
			
			missileStationLevel = new KWSprite[3];
			for(int i = 0;i < 3;i++)
			{
				missileStationLevel[i] = new KWSprite(imgEquipUpgradedBar);
				missileStationLevel[i].localPosition = new Vector2(-88+i*80,503);
				missileStationLevel[i].visible = false;
				tempPanel.AddWidget(missileStationLevel[i],2);
			}
			
			missileStationLevelUpgrade = new KWButton(imgEquipBtnUpgrade1,imgEquipBtnUpgrade2,imgEquipBtnUpgrade3);
			missileStationLevelUpgrade.localPosition = new Vector2(175,475);
			missileStationLevelUpgrade.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
			tempPanel.AddWidget(missileStationLevelUpgrade,4);
			
			if(config.m_missileSlots < 3)
			{
				priceX = -95;
				priceY = 530;
				missileStationLevelUpgradeCoinIcon = new KWSprite(imgEquipCoinIcon);
				missileStationLevelUpgradeCoinIcon.localPosition = new Vector2(priceX,priceY);
				tempPanel.AddWidget(missileStationLevelUpgradeCoinIcon,3);
				missileStationLevelUpgradeCoins = new KWLabel(priceWidth,45,fontWhite,true);
				missileStationLevelUpgradeCoins.localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
				missileStationLevelUpgradeCoins.localScaleX = 0.8f;
				missileStationLevelUpgradeCoins.localScaleY = 0.8f;
				missileStationLevelUpgradeCoins.alignment = TextAlignment.Left;
				tempPanel.AddWidget(missileStationLevelUpgradeCoins,2);
			}
			
			RefreshMissileStationWidgets();
			
			helpMissileSlots = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
			helpMissileSlots.MakeCenterAsAnchor();
			helpMissileSlots.localPosition = new Vector2(-192,466);
			helpMissileSlots.action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
			tempPanel.AddWidget(helpMissileSlots,3);
			
			// Toolbox row. This row shows a count instead of level bars, and buying is allowed up
			// to 999 tools.
			toolboxNumber = new KWLabel(70,45,fontWhite,true);
			toolboxNumber.localPosition = new Vector2(80,638);
			toolboxNumber.localScaleX = 0.9f;
			toolboxNumber.localScaleY = 0.9f;
			toolboxNumber.alignment = TextAlignment.Right;
			tempPanel.AddWidget(toolboxNumber,2);
			
			toolboxBuy = new KWButton(imgEquipBtnBuy1,imgEquipBtnBuy2,imgEquipBtnBuy3);
			toolboxBuy.localPosition = new Vector2(175,640);
			toolboxBuy.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
			tempPanel.AddWidget(toolboxBuy,4);
			
			priceX = -95;
			priceY = 692;
			toolboxBuyCoinIcon = new KWSprite(imgEquipCoinIcon);
			toolboxBuyCoinIcon.localPosition = new Vector2(priceX,priceY);
			tempPanel.AddWidget(toolboxBuyCoinIcon,3);
			toolboxBuyCoins = new KWLabel(priceWidth,45,fontWhite,true);
			toolboxBuyCoins.localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
			toolboxBuyCoins.localScaleX = 0.8f;
			toolboxBuyCoins.localScaleY = 0.8f;
			toolboxBuyCoins.alignment = TextAlignment.Left;
			tempPanel.AddWidget(toolboxBuyCoins,2);
			
			RefreshToolBoxNumberWidgets();
			
			helpToolNumber = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
			helpToolNumber.MakeCenterAsAnchor();
			helpToolNumber.localPosition = new Vector2(-192,630);
			helpToolNumber.action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
			tempPanel.AddWidget(helpToolNumber,3);
			
			toolboxStationLevel = new KWSprite[3];
			for(int i = 0;i < 3;i++)
			{
				toolboxStationLevel[i] = new KWSprite(imgEquipUpgradedBar);
				toolboxStationLevel[i].localPosition = new Vector2(-90+i*80,810);
				toolboxStationLevel[i].visible = false;
				tempPanel.AddWidget(toolboxStationLevel[i],2);
			}
			
			toolboxStationUpgrade = new KWButton(imgEquipBtnUpgrade1,imgEquipBtnUpgrade2,imgEquipBtnUpgrade3);
			toolboxStationUpgrade.localPosition = new Vector2(175,780);
			toolboxStationUpgrade.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
			tempPanel.AddWidget(toolboxStationUpgrade,4);
			
			if(config.m_toolSlots < 3)
			{
				priceX = -95;
				priceY = 836;
				toolboxStationUpgradeCoinIcon = new KWSprite(imgEquipCoinIcon);
				toolboxStationUpgradeCoinIcon.localPosition = new Vector2(priceX,priceY);
				tempPanel.AddWidget(toolboxStationUpgradeCoinIcon,3);
				toolboxStationUpgradeCoins = new KWLabel(priceWidth,45,fontWhite,true);
				toolboxStationUpgradeCoins.localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
				toolboxStationUpgradeCoins.localScaleX = 0.8f;
				toolboxStationUpgradeCoins.localScaleY = 0.8f;
				toolboxStationUpgradeCoins.alignment = TextAlignment.Left;
				tempPanel.AddWidget(toolboxStationUpgradeCoins,2);
			}
			
			RefreshToolBoxStationWidgets();
			
			helpToolSlots = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
			helpToolSlots.MakeCenterAsAnchor();
			helpToolSlots.localPosition = new Vector2(-192,770);
			helpToolSlots.action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
			tempPanel.AddWidget(helpToolSlots,3);
			
			
			// The double-bounty strip is placed directly under the common background, whose height
			// starts the running yOffset.
			float yOffset = imgEquipCommBG.height;
			temp = new KWSprite(imgEquipDoubleBounty);
			temp.SetAnchorInRatio(new Vector2(0.5f,0));
			temp.localPosition = new Vector2(0,yOffset);
			tempPanel.AddWidget(temp,1);
			
			doubleBountyTime = new KWLabel(180,45,fontWhite,false);
			doubleBountyTime.localPosition = new Vector2(-14,yOffset+40);
			doubleBountyTime.localScaleX = 0.8f;
			doubleBountyTime.localScaleY = 0.8f;
			doubleBountyTime.alignment = TextAlignment.Left;
			tempPanel.AddWidget(doubleBountyTime,2);
			doubleBountyTime.text = "00:00:00";
			
			priceX = -180;
			priceY = (int)yOffset+80;
			temp = new KWSprite(imgEquipCoinIcon);
			temp.localPosition = new Vector2(priceX,priceY);
			tempPanel.AddWidget(temp,3);
			KWLabel price = new KWLabel(priceWidth,45,fontWhite,true);
			price.localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
			price.localScaleX = 0.8f;
			price.localScaleY = 0.8f;
			price.alignment = TextAlignment.Left;
			price.text = config.doubleBountyPrice.ToString();
			tempPanel.AddWidget(price,2);
			
			doubleBountyBuy = new KWButton(imgEquipBtnBuy1,imgEquipBtnBuy2,imgEquipBtnBuy3);
			doubleBountyBuy.localPosition = new Vector2(175,yOffset+40);
			doubleBountyBuy.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
			tempPanel.AddWidget(doubleBountyBuy,2);
			// Buying is disabled while a double bounty is running. Update re-enables it when the
			// timer runs out.
			doubleBountyBuy.enable = !config.doubleBountyStarted;
			
			helpDoubleBounty = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
			helpDoubleBounty.MakeCenterAsAnchor();
			helpDoubleBounty.localPosition = new Vector2(-320,yOffset+32);
			helpDoubleBounty.action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
			tempPanel.AddWidget(helpDoubleBounty,3);
			
			yOffset += imgEquipDoubleBounty.height;
			
			gunBuy = new KWButton[config.maxGunTypes];
			gunPrice = new KWLabel[config.maxGunTypes];
			gunCoinIcon = new KWSprite[config.maxGunTypes];
			
			gunBulletDamageLevelUpgrade = new KWButton[config.maxGunTypes];
			gunBulletDamageLevelUpgradeCoins = new KWLabel[config.maxGunTypes];
			gunBulletDamageLevelUpgradeCoinIcon = new KWSprite[config.maxGunTypes];
		
			gunCoolerLevelUpgrade = new KWButton[config.maxGunTypes];
			gunCoolerLevelUpgradeCoins = new KWLabel[config.maxGunTypes];
			gunCoolerLevelUpgradeCoinIcon = new KWSprite[config.maxGunTypes];
		
			gunBulletSpeedLevelUpgrade = new KWButton[config.maxGunTypes];
			gunBulletSpeedLevelUpgradeCoins = new KWLabel[config.maxGunTypes];
			gunBulletSpeedLevelUpgradeCoinIcon = new KWSprite[config.maxGunTypes];
		
			gunBulletDamageLevel = new KWSprite[config.maxGunTypes][];
			gunCoolerLevel = new KWSprite[config.maxGunTypes][];
			gunBulletSpeedLevel = new KWSprite[config.maxGunTypes][];
			
			helpBulletDamage = new KWButton[config.maxGunTypes];
			helpBulletSpeed = new KWButton[config.maxGunTypes];
			helpGunCooler = new KWButton[config.maxGunTypes];
			// One gun panel per gun index below spaceGunType, stacked downward by the gun
			// background height. The space gun is placed separately after them.
			for(int i = 0;i < config.spaceGunType;i++)
			{
				KWPanel tempGunPanel = CreateGunPanel(i);
				tempGunPanel.localPosition = new Vector2(0,yOffset);
				equipDragPanel.AddWidget(tempGunPanel,1);
				yOffset += imgEquipGunBG.height;
			}
			//space gun
			
			spaceGunPanel = CreateGunPanel(config.spaceGunType);
			spaceGunPanel.localPosition = new Vector2(0,yOffset);
			equipDragPanel.AddWidget(spaceGunPanel,1);
			// Content bottom when the space-gun panel is the last block. RefreshTopSecretWidgets
			// uses it after top secret is bought.
			equipDragPanelMaxY_SpaceGun = yOffset + imgEquipGunBG.height;
			//topsecret
			if(!config.m_topSecretUnlocked)
			{
				// The space-gun panel is hidden while locked, and the top-secret panel below is
				// placed at the same y to take its place.
				spaceGunPanel.visible = false;
				
				topSecretPanel = new KWPanel();
				topSecretPanel.localPosition = new Vector2(0,yOffset);
				equipDragPanel.AddWidget(topSecretPanel,1);
				
				temp = new KWSprite(imgEquipTopSecretBG);
				temp.SetAnchorInRatio(new Vector2(0.5f,0));
				topSecretPanel.AddWidget(temp,1);
				
				priceX = -100;
				priceY = 110;
				temp = new KWSprite(imgEquipCoinIcon);
				temp.localPosition = new Vector2(priceX,priceY);
				topSecretPanel.AddWidget(temp,2);
				
				KWLabel topSecretPrice = new KWLabel(priceWidth,45,fontWhite,true);
				topSecretPrice.localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
				topSecretPrice.alignment = TextAlignment.Left;
				topSecretPanel.AddWidget(topSecretPrice,2);
				topSecretPrice.text = config.topSecretPrice.ToString();
				
				
				topSecretUnlock = new KWButton(imgEquipBtnRelease1,imgEquipBtnRelease2,null);
				topSecretUnlock.localPosition = new Vector2(190,60);
				topSecretUnlock.action = new KWWidget.WidgetActionDelegate(EquipCallBack);
				topSecretPanel.AddWidget(topSecretUnlock,4);
				
				// When top secret is locked, the bottom background follows the top-secret block
				// instead of the space-gun block.
				equipDragPanelMaxY_TopSecret = yOffset + imgEquipTopSecretBG.height;
				
				yOffset = equipDragPanelMaxY_TopSecret;
			}
			else
			{
				yOffset = equipDragPanelMaxY_SpaceGun;
			}
			
			equipBottomBG = new KWSprite(imgEquipBottomBG);
			equipBottomBG.SetAnchorInRatio(new Vector2(0.5f,0));
			equipBottomBG.localScaleX = 1.59f;
			equipBottomBG.localScaleY = 1.59f;
			equipBottomBG.localPosition = new Vector2(-3,yOffset);
			equipDragPanel.AddWidget(equipBottomBG,1);
			yOffset += 1.00f*imgEquipBottomBG.height;
			// Scroll limit in screen pixels: content height times scaleX minus the screen height.
			// Example: 2400 design units on a 960x640 screen gives 1760, so the content's y ranges
			// from -1760 to 0.
			equipDragPanelMaxY = yOffset*scaleX - Screen.height;
		}
		
		equipPanel.visible = true;
		equipTotalCoins.text = config.m_coins.ToString();
		// Coming from the top-secret popup, the content jumps to its most negative scroll, which
		// shows the bottom of the list where the top-secret block is.
		if(equipGotoTopSecret)
		{
			equipDragPanelY = -equipDragPanelMaxY;
			equipDragPanel.localPosition = new Vector2(Screen.width/2,equipDragPanelY);
			equipGotoTopSecret = false;
		}
	}
	
	/// <summary>
	/// Shows a speech-bubble hint next to the pressed question-mark button. A press that ended a
	/// drag is ignored, and the moved flag is cleared so the next tap works.
	/// </summary>
	void EquipHelpCallback(KWWidget widget)
	{
		if(equipDragPanelMoved)
		{
			equipDragPanelMoved = false;
			return;
		}
		
		helpPanel = new KWPopupPanel();
		helpPanel.localScaleX = scale;
		helpPanel.localScaleY = scale;
		gui2D.AddWidget(helpPanel,500);
		
		// The bubble texture is loaded on first use only and dropped again by
		// UnloadEquipStoreImages.
		if(imgEquipHelpPanel == null)
		{
			imgEquipHelpPanel = (Texture2D)Resources.Load("Image960/Equip/对话框",typeof(Texture2D));
		}
		KWSprite temp = new KWSprite(imgEquipHelpPanel);
		temp.localScaleX = 2.0f;
		temp.localScaleY = 2.0f;
		helpPanel.AddWidget(temp,1);
		
		KWLabel helpText = new KWLabel(700,150,fontWhite,false);
		helpText.localScaleX = 0.7f;
		helpText.localScaleY = 0.7f;
		helpPanel.AddWidget(helpText,2);
		
		// The bubble is placed from the button's world position. For buttons with y below half the
		// screen height, the bubble sprite is mirrored vertically and the panel is offset by
		// +20*scaleX in y; otherwise the offset is -20*scaleX.
		Vector2 pos = widget.worldPosition;
		if(pos.y < Screen.height/2)
		{
			temp.SetAnchorInRatio(new Vector2(0,1));
			temp.localScaleY = -2.0f;
			helpText.localPosition = new Vector2(20,54);
			helpPanel.localPosition = new Vector2(pos.x-128*scaleX,pos.y+20*scaleX);
		}
		else
		{
			temp.SetAnchorInRatio(new Vector2(0,1));
			helpText.SetAnchorInRatio(new Vector2(0,1));
			helpText.localPosition = new Vector2(20,-54);
			helpPanel.localPosition = new Vector2(pos.x-128*scaleX,pos.y-20*scaleX);
		}
		
		if(widget == helpArmorLevel)
		{
			helpText.text = "Upgrade armor level to reduce the \nhealth loss when attacked by enemy";
		}
		else if(widget == helpMissileLoadingTime)
		{
			helpText.text = "Upgrade missile loading time to \nreload missile faster. \n-5 seconds for each upgrade.";
		}
		else if(widget == helpMissileSlots)
		{
			helpText.text = "Upgrade missile slots to launch \nmore missiles each time. \n+1 for each upgrade.";
		}
		else if(widget == helpToolNumber)
		{
			helpText.text = "Number of repair tools you have.";
		}
		else if(widget == helpToolSlots)
		{
			helpText.text = "Upgrade repair tool slots to carry \nmore repair tools for each fight. \n+1 for each upgrade.";
		}
		else if(widget == helpDoubleBounty)
		{
			helpText.text = "Buy 'Double Bounty' to earn \ndouble coins and experiences\nin 2 hours.";
		}
		else
		{
			// The per-gun help buttons are found by scanning each gun's three arrays. The cooler
			// hint is worded differently for the space gun.
			for(int i = 0;i < config.maxGunTypes;i++)
			{
				if(widget == helpBulletDamage[i])
				{
					helpText.text = "Upgrade bullet destructive force \nto bring more damage to enemy";
				}
				if(widget == helpBulletSpeed[i])
				{
					helpText.text = "Upgrade bullet speed to shot down \nenemy aircraft faster";
				}
				if(widget == helpGunCooler[i])
				{
					if(i == config.spaceGunType)
					{
						helpText.text = "Upgrade charging system to \ncharge space gun faster";
					}
					else
					{
						helpText.text = "Upgrade cooling system to cool \nthe gun down faster";
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Removes the hint bubble. Update's help-panel branch calls it on any new touch.
	/// </summary>
	void HideHelpPanel()
	{
		gui2D.RemoveWidget(helpPanel);
		helpPanel = null;
	}
	
	/// <summary>
	/// Builds one gun's block of the equipment screen: icon, name, Buy button, and three upgrade
	/// rows (damage, speed, cooler). The new widgets are stored into the per-gun arrays at
	/// gunIndex, so those arrays must be allocated with maxGunTypes entries first.
	/// </summary>
	KWPanel CreateGunPanel(int gunIndex)
	{
		KWPanel gunPanel = new KWPanel();
		
		KWSprite temp = new KWSprite(imgEquipGunBG);
		temp.SetAnchorInRatio(new Vector2(0.5f,0));
		gunPanel.AddWidget(temp,1);
		
		KWSprite gunIcon = new KWSprite(imgGunIcon1[gunIndex]);
		gunIcon.localPosition = new Vector2(-288,50);
		gunPanel.AddWidget(gunIcon,2);
		
		KWLabel gunName = new KWLabel(400,45,fontYellow,false);
		gunName.localScaleX = 0.7f;
		gunName.localScaleY = 0.7f;
		gunName.localPosition = new Vector2(-80,40);
		gunName.text = config.gunName[gunIndex];
		gunPanel.AddWidget(gunName,2);
		
		gunBuy[gunIndex] = new KWButton(imgEquipBtnBuy1,imgEquipBtnBuy2,imgEquipBtnBuy3);
		gunBuy[gunIndex].localPosition = new Vector2(210,40);
		gunBuy[gunIndex].action = new KWWidget.WidgetActionDelegate(EquipCallBack);
		gunPanel.AddWidget(gunBuy[gunIndex],3);
		
		
		int priceX = -95,priceY;
		int priceWidth = 160;
		float coinIconWidth = imgEquipCoinIcon.width;
		float iconYOffset = 2.0f;
		// Price widgets for the gun itself exist only while it is unbought, so gunCoinIcon and
		// gunPrice can be null for owned guns.
		if(config.m_gunTypesBought[gunIndex] == 0)
		{
			priceX = -20;
			priceY = 90;
			
			gunCoinIcon[gunIndex] = new KWSprite(imgEquipCoinIcon);
			gunCoinIcon[gunIndex].localPosition = new Vector2(priceX,priceY);
			gunPanel.AddWidget(gunCoinIcon[gunIndex],2);
			
			gunPrice[gunIndex] = new KWLabel(priceWidth,45,fontWhite,true);
			gunPrice[gunIndex].localPosition = new Vector2(priceX+coinIconWidth,priceY);
			gunPrice[gunIndex].alignment = TextAlignment.Left;
			gunPrice[gunIndex].text = config.gunPrice[gunIndex].ToString();
			gunPanel.AddWidget(gunPrice[gunIndex],2);
		}
		
		
		// Each upgrade row has three bars centred on their anchors, 79 units apart. Bars start
		// hidden and are revealed up to the current level.
		gunBulletDamageLevel[gunIndex] = new KWSprite[3];
		gunBulletSpeedLevel[gunIndex] = new KWSprite[3];
		gunCoolerLevel[gunIndex] = new KWSprite[3];
		for(int i = 0;i < 3;i++)
		{
			gunBulletDamageLevel[gunIndex][i] = new KWSprite(imgEquipUpgradedBar);
			gunBulletDamageLevel[gunIndex][i].MakeCenterAsAnchor();
			gunBulletDamageLevel[gunIndex][i].localPosition = new Vector2(-50+i*79,222);
			gunBulletDamageLevel[gunIndex][i].visible = false;
			gunPanel.AddWidget(gunBulletDamageLevel[gunIndex][i],3);
			
			gunBulletSpeedLevel[gunIndex][i] = new KWSprite(imgEquipUpgradedBar);
			gunBulletSpeedLevel[gunIndex][i].MakeCenterAsAnchor();
			gunBulletSpeedLevel[gunIndex][i].localPosition = new Vector2(-50+i*79,360);
			gunBulletSpeedLevel[gunIndex][i].visible = false;
			gunPanel.AddWidget(gunBulletSpeedLevel[gunIndex][i],3);
			
			gunCoolerLevel[gunIndex][i] = new KWSprite(imgEquipUpgradedBar);
			gunCoolerLevel[gunIndex][i].MakeCenterAsAnchor();
			gunCoolerLevel[gunIndex][i].localPosition = new Vector2(-50+i*79,500);
			gunCoolerLevel[gunIndex][i].visible = false;
			gunPanel.AddWidget(gunCoolerLevel[gunIndex][i],3);
		}
		
		gunBulletDamageLevelUpgrade[gunIndex] = new KWButton(imgEquipBtnUpgrade1,imgEquipBtnUpgrade2,imgEquipBtnUpgrade3);
		gunBulletDamageLevelUpgrade[gunIndex].localPosition = new Vector2(180,180);
		gunBulletDamageLevelUpgrade[gunIndex].action = new KWWidget.WidgetActionDelegate(EquipCallBack);
		gunPanel.AddWidget(gunBulletDamageLevelUpgrade[gunIndex],2);
		
		int tempLevel = config.m_bulletDamageLevels[gunIndex];
		if(tempLevel < 3)
		{
			priceX = -95;
			priceY = 240;
			
			gunBulletDamageLevelUpgradeCoinIcon[gunIndex] = new KWSprite(imgEquipCoinIcon);
			gunBulletDamageLevelUpgradeCoinIcon[gunIndex].localPosition = new Vector2(priceX,priceY);
			gunPanel.AddWidget(gunBulletDamageLevelUpgradeCoinIcon[gunIndex],2);
			
			gunBulletDamageLevelUpgradeCoins[gunIndex] = new KWLabel(priceWidth,45,fontWhite,true);
			gunBulletDamageLevelUpgradeCoins[gunIndex].localScaleX = 0.8f;
			gunBulletDamageLevelUpgradeCoins[gunIndex].localScaleY = 0.8f;
			gunBulletDamageLevelUpgradeCoins[gunIndex].localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
			gunBulletDamageLevelUpgradeCoins[gunIndex].alignment = TextAlignment.Left;
			gunPanel.AddWidget(gunBulletDamageLevelUpgradeCoins[gunIndex],2);
		}
		
		RefreshGunBulletDamageWidgets(gunIndex);
		
		helpBulletDamage[gunIndex] = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
		helpBulletDamage[gunIndex].MakeCenterAsAnchor();
		helpBulletDamage[gunIndex].localPosition = new Vector2(-192,170);
		helpBulletDamage[gunIndex].action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
		gunPanel.AddWidget(helpBulletDamage[gunIndex],3);
		
		gunBulletSpeedLevelUpgrade[gunIndex] = new KWButton(imgEquipBtnUpgrade1,imgEquipBtnUpgrade2,imgEquipBtnUpgrade3);
		gunBulletSpeedLevelUpgrade[gunIndex].localPosition = new Vector2(180,320);
		gunBulletSpeedLevelUpgrade[gunIndex].action = new KWWidget.WidgetActionDelegate(EquipCallBack);
		gunPanel.AddWidget(gunBulletSpeedLevelUpgrade[gunIndex],2);
		
		tempLevel = config.m_bulletSpeedLevels[gunIndex];
		if(tempLevel < 3)
		{
			priceX = -95;
			priceY = 380;
			
			gunBulletSpeedLevelUpgradeCoinIcon[gunIndex] = new KWSprite(imgEquipCoinIcon);
			gunBulletSpeedLevelUpgradeCoinIcon[gunIndex].localPosition = new Vector2(priceX,priceY);
			gunPanel.AddWidget(gunBulletSpeedLevelUpgradeCoinIcon[gunIndex],2);
			
			gunBulletSpeedLevelUpgradeCoins[gunIndex] = new KWLabel(priceWidth,45,fontWhite,true);
			gunBulletSpeedLevelUpgradeCoins[gunIndex].localScaleX = 0.8f;
			gunBulletSpeedLevelUpgradeCoins[gunIndex].localScaleY = 0.8f;
			gunBulletSpeedLevelUpgradeCoins[gunIndex].localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
			gunBulletSpeedLevelUpgradeCoins[gunIndex].alignment = TextAlignment.Left;
			gunPanel.AddWidget(gunBulletSpeedLevelUpgradeCoins[gunIndex],2);
		}
		
		RefreshGunBulletSpeedWidgets(gunIndex);
		
		helpBulletSpeed[gunIndex] = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
		helpBulletSpeed[gunIndex].MakeCenterAsAnchor();
		helpBulletSpeed[gunIndex].localPosition = new Vector2(-192,310);
		helpBulletSpeed[gunIndex].action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
		gunPanel.AddWidget(helpBulletSpeed[gunIndex],3);
		
		// The space gun's third row gets an extra background sprite, and its help text speaks of
		// charging rather than cooling.
		if(gunIndex == config.spaceGunType)
		{
			KWSprite tempCartridge = new KWSprite(imgEquipSpaceGunChargerBG);
			tempCartridge.localPosition = new Vector2(-196,438);
			gunPanel.AddWidget(tempCartridge,2);
		}
		
		gunCoolerLevelUpgrade[gunIndex] = new KWButton(imgEquipBtnUpgrade1,imgEquipBtnUpgrade2,imgEquipBtnUpgrade3);
		gunCoolerLevelUpgrade[gunIndex].localPosition = new Vector2(180,460);
		gunCoolerLevelUpgrade[gunIndex].action = new KWWidget.WidgetActionDelegate(EquipCallBack);
		gunPanel.AddWidget(gunCoolerLevelUpgrade[gunIndex],3);
		
		tempLevel = config.m_gunBarrelCoolerLevels[gunIndex];
		if(tempLevel < 3)
		{
			priceX = -95;
			priceY = 520;
			
			gunCoolerLevelUpgradeCoinIcon[gunIndex] = new KWSprite(imgEquipCoinIcon);
			gunCoolerLevelUpgradeCoinIcon[gunIndex].localPosition = new Vector2(priceX,priceY);
			gunPanel.AddWidget(gunCoolerLevelUpgradeCoinIcon[gunIndex],3);
			
			gunCoolerLevelUpgradeCoins[gunIndex] = new KWLabel(priceWidth,45,fontWhite,true);
			gunCoolerLevelUpgradeCoins[gunIndex].localScaleX = 0.8f;
			gunCoolerLevelUpgradeCoins[gunIndex].localScaleY = 0.8f;
			gunCoolerLevelUpgradeCoins[gunIndex].localPosition = new Vector2(priceX+coinIconWidth,priceY+iconYOffset);
			gunCoolerLevelUpgradeCoins[gunIndex].alignment = TextAlignment.Left;
			gunPanel.AddWidget(gunCoolerLevelUpgradeCoins[gunIndex],3);
		}
		
		RefreshGunCoolerWidgets(gunIndex);
		
		helpGunCooler[gunIndex] = new KWButton(new Vector2(80,80),imgEquipQuestionMark,imgEquipQuestionMark,null);
		helpGunCooler[gunIndex].MakeCenterAsAnchor();
		helpGunCooler[gunIndex].localPosition = new Vector2(-192,450);
		helpGunCooler[gunIndex].action = new KWWidget.WidgetActionDelegate(EquipHelpCallback);
		gunPanel.AddWidget(helpGunCooler[gunIndex],3);
		
		// This must run after the three row refreshes. It overrides their button states, disabling
		// upgrades for guns not yet unlocked or bought.
		RefreshGunBuyWidgets(gunIndex);
		
		return gunPanel;
	}
	
	/// <summary>
	/// Syncs the armor row with config.m_armorLevel. Below 3, the button is on and the price shown
	/// is armorPrice[level]; at 3, the button is off and the price is hidden. Bars are only ever
	/// revealed, which is enough because levels only rise. Example: level 1 shows bar 0 and
	/// armorPrice[1].
	/// </summary>
	void RefreshArmorLevelWidgets()
	{
		if(config.m_armorLevel < 3)
		{
			armorLevelUpgrade.enable = true;
			armorLevelUpgradeCoins.text = config.armorPrice[config.m_armorLevel].ToString();
		}
		else
		{
			armorLevelUpgrade.enable = false;
			if(armorLevelUpgradeCoinIcon != null)
			{
				armorLevelUpgradeCoinIcon.visible = false;
			}
			if(armorLevelUpgradeCoins != null)
			{
				armorLevelUpgradeCoins.visible = false;
			}
		}
		
		for(int i = 0;i < config.m_armorLevel;i++)
		{
			armorLevel[i].visible = true;
		}
	}
	/// <summary>
	/// Same scheme as the armor row, using m_missileLoadLevel and missileLoadTimePrice.
	/// </summary>
	void RefreshMissileLoadingTimeWidgets()
	{
		if(config.m_missileLoadLevel < 3)
		{
			missileLoadingTimeLevelUpgrade.enable = true;
			missileLoadingTimeLevelUpgradeCoins.text = config.missileLoadTimePrice[config.m_missileLoadLevel].ToString();
		}
		else
		{
			missileLoadingTimeLevelUpgrade.enable = false;
			if(missileLoadingTimeLevelUpgradeCoinIcon != null)
			{
				missileLoadingTimeLevelUpgradeCoinIcon.visible = false;
			}
			if(missileLoadingTimeLevelUpgradeCoins != null)
			{
				missileLoadingTimeLevelUpgradeCoins.visible = false;
			}
		}
		
		for(int i = 0;i < config.m_missileLoadLevel;i++)
		{
			missileLoadingTimeLevel[i].visible = true;
		}
	}
	
	/// <summary>
	/// Same scheme, using m_missileSlots and missileStationPrice.
	/// </summary>
	void RefreshMissileStationWidgets()
	{
		if(config.m_missileSlots < 3)
		{
			missileStationLevelUpgrade.enable = true;
			missileStationLevelUpgradeCoins.text = config.missileStationPrice[config.m_missileSlots].ToString();
		}
		else
		{
			missileStationLevelUpgrade.enable = false;
			if(missileStationLevelUpgradeCoinIcon != null)
			{
				missileStationLevelUpgradeCoinIcon.visible = false;
			}
			if(missileStationLevelUpgradeCoins != null)
			{
				missileStationLevelUpgradeCoins.visible = false;
			}
		}
		
		for(int i = 0;i < config.m_missileSlots;i++)
		{
			missileStationLevel[i].visible = true;
		}
	}
	/// <summary>
	/// Shows the tool count. Buying stays enabled at the flat toolPrice until the count reaches
	/// 999, and then the button and price are turned off.
	/// </summary>
	void RefreshToolBoxNumberWidgets()
	{
		
		toolboxNumber.text = config.m_toolNumber.ToString();
		
		if(config.m_toolNumber < 999)
		{
			toolboxBuy.enable = true;
			toolboxBuyCoins.text = config.toolPrice.ToString();
		}
		else
		{
			toolboxBuy.enable = false;
			if(toolboxBuyCoinIcon != null)
			{
				toolboxBuyCoinIcon.visible = false;
			}
			if(toolboxBuyCoins != null)
			{
				toolboxBuyCoins.visible = false;
			}
		}
	}
	
	/// <summary>
	/// Same scheme as the armor row, using m_toolSlots and toolStationPrice.
	/// </summary>
	void RefreshToolBoxStationWidgets()
	{
		if(config.m_toolSlots < 3)
		{
			toolboxStationUpgrade.enable = true;
			toolboxStationUpgradeCoins.text = config.toolStationPrice[config.m_toolSlots].ToString();
		}
		else
		{
			toolboxStationUpgrade.enable = false;
			if(toolboxStationUpgradeCoinIcon != null)
			{
				toolboxStationUpgradeCoinIcon.visible = false;
			}
			if(toolboxStationUpgradeCoins != null)
			{
				toolboxStationUpgradeCoins.visible = false;
			}
		}
		
		for(int i = 0;i < config.m_toolSlots;i++)
		{
			toolboxStationLevel[i].visible = true;
		}
	}
	
	/// <summary>
	/// After top secret is bought, the scroll limit is recomputed to end after the space-gun block
	/// plus 0.7 of the bottom background. When the top-secret block exists it is hidden and the
	/// bottom background is moved up to take its place.
	/// </summary>
	void RefreshTopSecretWidgets()
	{
		if(config.m_topSecretUnlocked)
		{
			equipDragPanelMaxY = (equipDragPanelMaxY_SpaceGun + 0.7f*imgEquipBottomBG.height)*scaleX - Screen.height;
			if(topSecretPanel != null)
			{
				topSecretPanel.visible = false;
				equipBottomBG.localPosition = new Vector2(0,equipDragPanelMaxY_SpaceGun);
				RefreshGunBuyWidgets(config.spaceGunType);
			}
			spaceGunPanel.visible = true;
			
		}
	}
	
	/// <summary>
	/// Sets a gun block's buttons from its unlock and purchase state. Above m_gunTypeUnlocked,
	/// everything is disabled and the price hidden. Unlocked but unbought, only Buy works. Once
	/// bought, Buy is off, the price is hidden and each upgrade row is refreshed.
	/// </summary>
	void RefreshGunBuyWidgets(int gunType)
	{
		if(gunType > config.m_gunTypeUnlocked)
		{
			gunBuy[gunType].enable = false;
			gunBulletDamageLevelUpgrade[gunType].enable = false;
			gunBulletSpeedLevelUpgrade[gunType].enable = false;
			gunCoolerLevelUpgrade[gunType].enable = false;
			
			if(gunCoinIcon[gunType] != null)
			{
				gunCoinIcon[gunType].visible = false;
			}
			if(gunPrice[gunType] != null)
			{
				gunPrice[gunType].visible = false;
			}
		}
		else
		{
			if(config.m_gunTypesBought[gunType] == 0)
			{
				gunBuy[gunType].enable = true;
				gunBulletDamageLevelUpgrade[gunType].enable = false;
				gunBulletSpeedLevelUpgrade[gunType].enable = false;
				gunCoolerLevelUpgrade[gunType].enable = false;
			}
			else
			{	
				gunBuy[gunType].enable = false;
				if(gunCoinIcon[gunType] != null)
				{
					gunCoinIcon[gunType].visible = false;
				}
				if(gunPrice[gunType] != null)
				{
					gunPrice[gunType].visible = false;
				}
				
				RefreshGunBulletDamageWidgets(gunType);
				RefreshGunBulletSpeedWidgets(gunType);
				RefreshGunCoolerWidgets(gunType);
			}
		}
	}
	
	/// <summary>
	/// Damage row for one gun. Prices come from the 2D table bulletDamagePrice[gun, currentLevel],
	/// and at level 3 the button and price are turned off.
	/// </summary>
	void RefreshGunBulletDamageWidgets(int gunType)
	{
		if(config.m_bulletDamageLevels[gunType] < 3)
		{
			gunBulletDamageLevelUpgrade[gunType].enable = true;
			gunBulletDamageLevelUpgradeCoins[gunType].text = config.bulletDamagePrice[gunType,config.m_bulletDamageLevels[gunType]].ToString();
		}
		else
		{
			gunBulletDamageLevelUpgrade[gunType].enable = false;
			if(gunBulletDamageLevelUpgradeCoinIcon[gunType] != null)
			{
				gunBulletDamageLevelUpgradeCoinIcon[gunType].visible = false;
			}
			if(gunBulletDamageLevelUpgradeCoins[gunType] != null)
			{
				gunBulletDamageLevelUpgradeCoins[gunType].visible = false;
			}
		}
		
		for(int i = 0;i < config.m_bulletDamageLevels[gunType];i++)
		{
			gunBulletDamageLevel[gunType][i].visible = true;
		}
	}
	
	/// <summary>
	/// Speed row, using bulletSpeedPrice[gun, level] in the same way.
	/// </summary>
	void RefreshGunBulletSpeedWidgets(int gunType)
	{
		if(config.m_bulletSpeedLevels[gunType] < 3)
		{
			gunBulletSpeedLevelUpgrade[gunType].enable = true;
			gunBulletSpeedLevelUpgradeCoins[gunType].text = config.bulletSpeedPrice[gunType,config.m_bulletSpeedLevels[gunType]].ToString();
		}
		else
		{
			gunBulletSpeedLevelUpgrade[gunType].enable = false;
			if(gunBulletSpeedLevelUpgradeCoinIcon[gunType] != null)
			{
				gunBulletSpeedLevelUpgradeCoinIcon[gunType].visible = false;
			}
			if(gunBulletSpeedLevelUpgradeCoins[gunType] != null)
			{
				gunBulletSpeedLevelUpgradeCoins[gunType].visible = false;
			}
		}
		
		for(int i = 0;i < config.m_bulletSpeedLevels[gunType];i++)
		{
			gunBulletSpeedLevel[gunType][i].visible = true;
		}
	}
	
	/// <summary>
	/// Cooler row, using gunCoolerPrice[gun, level] in the same way.
	/// </summary>
	void RefreshGunCoolerWidgets(int gunType)
	{
		if(config.m_gunBarrelCoolerLevels[gunType] < 3)
		{
			gunCoolerLevelUpgrade[gunType].enable = true;
			gunCoolerLevelUpgradeCoins[gunType].text = config.gunCoolerPrice[gunType,config.m_gunBarrelCoolerLevels[gunType]].ToString();
		}
		else
		{
			gunCoolerLevelUpgrade[gunType].enable = false;
			if(gunCoolerLevelUpgradeCoinIcon[gunType] != null)
			{
				gunCoolerLevelUpgradeCoinIcon[gunType].visible = false;
			}
			if(gunCoolerLevelUpgradeCoins[gunType] != null)
			{
				gunCoolerLevelUpgradeCoins[gunType].visible = false;
			}
		}
		
		for(int i = 0;i < config.m_gunBarrelCoolerLevels[gunType];i++)
		{
			gunCoolerLevel[gunType][i].visible = true;
		}
	}
	
	/// <summary>
	/// Hides the equipment screen and refreshes the upgradeable-items badge, because purchases may
	/// have changed the count. A count of 0 hides the badge panel.
	/// </summary>
	void HideEquipPanel()
	{
		equipPanel.visible = false;
		
		int itemNum = config.GetUpgradeableItems();
		if(itemNum > 0)
		{
			upgradeableItems.text = itemNum.ToString();
		}
		else
		{
			upgradeableItemPanel.visible = false;
		}
	}
	
	/// <summary>
	/// Places the shared loading panel from Config at 75% of the screen height, above everything (z
	/// 200). It sets the flag that makes the next Update load the level.
	/// </summary>
	void ShowLoadingPanel()
	{
		KWPopupPanel loadingPanel = config.GetLoadingPanel();
		loadingPanel.localPosition = new Vector2(Screen.width/2,0.75f*Screen.height);
		gui2D.AddWidget(loadingPanel,200);
		loadingNewScene = true;
	}
	
	/// <summary>
	/// Handler for the buttons of the main room overlay. Menu and Start save progress and free the
	/// equipment and store assets before starting to close the doors, and nextSceneIsPlay picks the
	/// level that loads afterwards.
	/// </summary>
	void CallBack(KWWidget widget)
	{
		if(config.soundOn)
		{
			buttonSound.Play();
		}
		
		if(btnAchieve == widget)
		{
			MySocial.GetInstance().ShowAchievementsUI();
		}
		else if(btnLeader == widget)
		{
			MySocial.GetInstance().ShowLeaderboardUI();
		}
		else if(btnMenu == widget)
		{
			config.SaveConfig();
			UnloadEquipStoreImages();
			
			doorClosing = true;
			
			nextSceneIsPlay = false;
		}
		else if(btnEquip == widget)
		{
			ShowEquipPanel();
		}
		else if(btnStart == widget)
		{
			TryStartCurSelect();
		}
	}
	
	/// <summary>
	/// Starts the selected slot, also reached by tapping the wall's centre. Locked slots show a
	/// locked popup, and the top-secret placeholder offers to buy it. Otherwise the virtual slot is
	/// mapped to a real mission or scene index, stored in config and saved before the doors close.
	/// </summary>
	void TryStartCurSelect()
	{
		if(IsLocked(curSelect))
		{
			if(config.endlessMode)
			{
				ShowLockedScenePanel(curSelect);
			}
			else
			{
				ShowLockedMissionPanel(curSelect);
			}
			
		}
		else
		{
			if(IsTopSecret(curSelect))
			{
				ShowLockedTopSecretPanel();
			}
			else
			{
				if(config.endlessMode)
				{
					config.m_scene = GetSceneFromSelect(curSelect);
				}
				else
				{
					config.m_level = GetMissionFromSelect(curSelect);
					
				}
				
				config.SaveConfig();
				UnloadEquipStoreImages();
				doorClosing = true;
				nextSceneIsPlay = true;
				
			}
		}
	}
	
	/// <summary>
	/// Handler for every button on the equipment screen. Back and Store act even after a drag. Any
	/// other button is ignored once if the press ended a drag. Each purchase calls a Config method
	/// whose false result shows the not-enough-coins popup, and after any purchase attempt the coin
	/// label is refreshed and config saved.
	/// </summary>
	void EquipCallBack(KWWidget widget)
	{
		
		if(equipBack == widget)	//equip panel
		{
			if(config.soundOn)
			{
				buttonSound.Play();
			}
			
			HideEquipPanel();
		}
		else if(equipBuyCoin == widget)
		{
			if(config.soundOn)
			{
				buttonSound.Play();
			}
			
			ShowStorePanel();
		}
		else if(equipDragPanelMoved)
		{
			// The drag flag is consumed here so the next real tap is not swallowed.
			equipDragPanelMoved = false;
		}
		else
		{
			if(config.soundOn)
			{
				buttonSound.Play();
			}
			
			if(armorLevelUpgrade == widget)
			{
				if(config.UpgradeArmorLevel())
				{
					RefreshArmorLevelWidgets();
				}
				else
				{
					ShowCoinNotEnoughPanel();
				}
			}
			else if(missileLoadingTimeLevelUpgrade == widget)
			{
				if(config.UpgradeMissileLoadLevel())
				{
					RefreshMissileLoadingTimeWidgets();
				}
				else
				{
					ShowCoinNotEnoughPanel();
				}
			}
			else if(missileStationLevelUpgrade == widget)
			{
				if(config.UpgradeMissileSlots())
				{
					RefreshMissileStationWidgets();
				}
				else
				{
					ShowCoinNotEnoughPanel();
				}
			}
			else if(toolboxBuy == widget)
			{
				if(config.BuyOneToolBox())
				{
					RefreshToolBoxNumberWidgets();
				}
				else
				{
					ShowCoinNotEnoughPanel();
				}
			}
			else if(toolboxStationUpgrade == widget)
			{
				if(config.UpgradeToolSlots())
				{
					RefreshToolBoxStationWidgets();
				}
				else
				{
					ShowCoinNotEnoughPanel();
				}
			}
			else if(topSecretUnlock == widget)
			{
				if(config.ReleaseTopSecret())
				{
					ReleaseTopSecret();
					RefreshTopSecretWidgets();
				}
				else
				{
					ShowCoinNotEnoughPanel();
				}
			}
			else if(doubleBountyBuy == widget)
			{
				if(config.BuyDoubleBounty())
				{
					doubleBountyBuy.enable = false;
				}
				else
				{
					ShowCoinNotEnoughPanel();
				}
			}
			else
			{
				// Gun buttons are found by scanning the per-gun arrays, and the loop stops at the
				// first match.
				for(int i = 0;i < config.maxGunTypes;i++)
				{
					if(gunBuy[i] == widget)
					{
						if(config.BuyGun(i))
						{
							RefreshGunBuyWidgets(i);
						}
						else
						{
							ShowCoinNotEnoughPanel();
						}
						break;
					}
					
					if(gunBulletDamageLevelUpgrade[i] == widget)
					{
						if(config.UpgradeBulletDamageLevel(i))
						{
							RefreshGunBulletDamageWidgets(i);
						}
						else
						{
							ShowCoinNotEnoughPanel();
						}
						break;
					}
					
					if(gunCoolerLevelUpgrade[i] == widget)
					{
						if(config.UpgradeGunCoolerLevel(i))
						{
							RefreshGunCoolerWidgets(i);
						}
						else
						{
							ShowCoinNotEnoughPanel();
						}
						break;
					}
					
					if(gunBulletSpeedLevelUpgrade[i] == widget)
					{
						if(config.UpgradeBulletSpeedLevel(i))
						{
							RefreshGunBulletSpeedWidgets(i);
						}
						else
						{
							ShowCoinNotEnoughPanel();
						}
						break;
					}
				}
				
				// After a gun button, each of guns 0..3 is checked for all three rows at level 3.
				// The achievement is reported and a banner shown only while m_achievementAchieved
				// for it is not 1.
				if(config.m_achievementAchieved[(int)MyAchievement.FullUpgradeGun1] != 1)
				{
					if(config.m_bulletDamageLevels[0] == 3 
					&& config.m_bulletSpeedLevels[0] == 3
					&& config.m_gunBarrelCoolerLevels[0] == 3)
					{
						MySocial.GetInstance().ReportAchievementCompleted(MyAchievement.FullUpgradeGun1);
						ShowAchievementPanel(MyAchievement.FullUpgradeGun1);
					}
				}
				
				if(config.m_achievementAchieved[(int)MyAchievement.FullUpgradeGun2] != 1)
				{
					if(config.m_bulletDamageLevels[1] == 3 
					&& config.m_bulletSpeedLevels[1] == 3
					&& config.m_gunBarrelCoolerLevels[1] == 3)
					{
						MySocial.GetInstance().ReportAchievementCompleted(MyAchievement.FullUpgradeGun2);
						ShowAchievementPanel(MyAchievement.FullUpgradeGun2);
					}
				}
				
				if(config.m_achievementAchieved[(int)MyAchievement.FullUpgradeGun3] != 1)
				{
					if(config.m_bulletDamageLevels[2] == 3 
					&& config.m_bulletSpeedLevels[2] == 3
					&& config.m_gunBarrelCoolerLevels[2] == 3)
					{
						MySocial.GetInstance().ReportAchievementCompleted(MyAchievement.FullUpgradeGun3);
						ShowAchievementPanel(MyAchievement.FullUpgradeGun3);
					}
				}
				
				if(config.m_achievementAchieved[(int)MyAchievement.FullUpgradeGun4] != 1)
				{
					if(config.m_bulletDamageLevels[3] == 3 
					&& config.m_bulletSpeedLevels[3] == 3
					&& config.m_gunBarrelCoolerLevels[3] == 3)
					{
						MySocial.GetInstance().ReportAchievementCompleted(MyAchievement.FullUpgradeGun4);
						ShowAchievementPanel(MyAchievement.FullUpgradeGun4);
					}
				}
			}
			
			equipTotalCoins.text = config.m_coins.ToString();
			config.SaveConfig();
		}
	}
	
	/// <summary>
	/// Config builds the achievement banner. A null result adds nothing; otherwise it is shown
	/// above the equipment screen at z 300.
	/// </summary>
	void ShowAchievementPanel(MyAchievement achieve)
	{
		KWPanel achievePanel = config.GetAchievementPanel(achieve,fontWhite);
		if(achievePanel != null)
		{
			equipPanel.AddWidget(achievePanel,300);
		}
	}
	
	/// <summary>
	/// Builds the coin store once and then only reshows it. The store reuses the equipment screen's
	/// board textures, so LoadEquipImages must already have run; that happens in ShowEquipPanel,
	/// which is the only path to the store.
	/// </summary>
	void ShowStorePanel()
	{
		if(storePanel == null)
		{
			storePanel = new KWPopupPanel();
			gui2D.AddWidget(storePanel,2);
		
		
			KWSprite temp = new KWSprite(imgEquipLeftBoard);
			temp.localPosition = new Vector2(0,0);
			temp.localScaleX = scaleX*1.25f;
			temp.localScaleY = scaleY*1.25f;
			storePanel.AddWidget(temp,1);
			
			temp = new KWSprite(imgEquipLeftBoard);
			temp.localPosition = new Vector2(Screen.width,0);
			temp.localScaleX = -scaleX*1.25f;
			temp.localScaleY = scaleY*1.25f;
			storePanel.AddWidget(temp,1);
			
			KWPanel tempCoinPanel = new KWPanel();
			tempCoinPanel.localPosition = new Vector2(Screen.width,0);
			tempCoinPanel.localScaleX = scale;
			tempCoinPanel.localScaleY = scale;
			storePanel.AddWidget(tempCoinPanel,5);
			
			temp = new KWSprite(imgEquipCoinsBoard);
			temp.SetAnchorInRatio(new Vector2(1,0));
			temp.localPosition = new Vector2(40,0);
			tempCoinPanel.AddWidget(temp,1);
			
			storeBtnFreeCoins = new KWButton(imgStoreFreeCoins1,imgStoreFreeCoins2,null);
			storeBtnFreeCoins.SetAnchorInRatio(new Vector2(1,0));
			storeBtnFreeCoins.localPosition = new Vector2(15,70);
			storeBtnFreeCoins.action = new KWWidget.WidgetActionDelegate(StoreCallBack);
			tempCoinPanel.AddWidget(storeBtnFreeCoins,1);
			
			storeTotalCoins = new KWLabel(180,45,fontWhite,true);
			storeTotalCoins.localPosition = new Vector2(-196,15);
			storeTotalCoins.alignment = TextAlignment.Right;
			tempCoinPanel.AddWidget(storeTotalCoins,2);
			
			KWPanel tempBottomPanel = new KWPanel();
			tempBottomPanel.localPosition = new Vector2(Screen.width/2,Screen.height);
			tempBottomPanel.localScaleX = 0.8f*scale;
			tempBottomPanel.localScaleY = 0.8f*scale;
			storePanel.AddWidget(tempBottomPanel,3);
			
			temp = new KWSprite(imgEquipButtonBoard);
			temp.SetAnchorInRatio(new Vector2(0.5f,1));
			temp.localPosition = new Vector2(0,0);
			tempBottomPanel.AddWidget(temp,1);
			
			storeBtnBack = new KWButton(imgEquipBtnBack1,imgEquipBtnBack2,null);
			storeBtnBack.MakeCenterAsAnchor();
			storeBtnBack.localPosition = new Vector2(0,-70);
			storeBtnBack.action = new KWWidget.WidgetActionDelegate(StoreCallBack);
			tempBottomPanel.AddWidget(storeBtnBack,2);
			
			
			storeDragPanelY = 0;
			storeDragPanel = new KWPanel();
			storeDragPanel.localPosition = new Vector2(Screen.width/2,0);
			storeDragPanel.localScaleX = scaleX;
			storeDragPanel.localScaleY = scaleX;
			storePanel.AddWidget(storeDragPanel,2);
			
			temp = new KWSprite(imgStoreBG1);
			temp.SetAnchorInRatio(new Vector2(0.5f,0));
			storeDragPanel.AddWidget(temp,1);
			
			
			// Android and the Windows editor list coinPrice_Android; other platforms list
			// coinPrice. Each package row is one imgStoreBG2 tall below the header.
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
			{
				storeBtnBuy = new KWButton[config.coinPrice_Android.Length];
				for(int i = 0;i < storeBtnBuy.Length;i++)
				{
					
					
					temp = new KWSprite(imgStoreBG2);
					temp.SetAnchorInRatio(new Vector2(0.5f,0));
					temp.localPosition = new Vector2(0,imgStoreBG1.height+i*imgStoreBG2.height);
					storeDragPanel.AddWidget(temp,1);
					
					storeBtnBuy[i] = new KWButton(imgStoreBtnBuy1,imgStoreBtnBuy2,null);
					storeBtnBuy[i].localPosition = new Vector2(191,imgStoreBG1.height+i*imgStoreBG2.height+19);
					storeBtnBuy[i].action = new KWWidget.WidgetActionDelegate(StoreCallBack);
					storeDragPanel.AddWidget(storeBtnBuy[i],2);
					
					KWLabel temp2 = new KWLabel(280,45,fontWhite,true);
					temp2.localPosition = new Vector2(-210,imgStoreBG1.height+i*imgStoreBG2.height+12);
					temp2.localScaleX = 0.7f;
					temp2.localScaleY = 0.7f;
					storeDragPanel.AddWidget(temp2,2);
					temp2.text = config.coinPrice_Android[i].m_packageName;
					
					temp2 = new KWLabel(600,45,fontWhite,true);
					temp2.localPosition = new Vector2(-210,imgStoreBG1.height+i*imgStoreBG2.height+45);
					temp2.localScaleX = 0.5f;
					temp2.localScaleY = 0.5f;
					storeDragPanel.AddWidget(temp2,2);
					temp2.text = "This package cost " + config.coinPrice_Android[i].m_priceUSD + " USD.";
				}
			}
			else
			{
				storeBtnBuy = new KWButton[config.coinPrice.Length];
				for(int i = 0;i < storeBtnBuy.Length;i++)
				{
					
					
					temp = new KWSprite(imgStoreBG2);
					temp.SetAnchorInRatio(new Vector2(0.5f,0));
					temp.localPosition = new Vector2(0,imgStoreBG1.height+i*imgStoreBG2.height);
					storeDragPanel.AddWidget(temp,1);
					
					storeBtnBuy[i] = new KWButton(imgStoreBtnBuy1,imgStoreBtnBuy2,null);
					storeBtnBuy[i].localPosition = new Vector2(191,imgStoreBG1.height+i*imgStoreBG2.height+19);
					storeBtnBuy[i].action = new KWWidget.WidgetActionDelegate(StoreCallBack);
					storeDragPanel.AddWidget(storeBtnBuy[i],2);
					
					KWLabel temp2 = new KWLabel(280,45,fontWhite,true);
					temp2.localPosition = new Vector2(-210,imgStoreBG1.height+i*imgStoreBG2.height+12);
					temp2.localScaleX = 0.7f;
					temp2.localScaleY = 0.7f;
					storeDragPanel.AddWidget(temp2,2);
					temp2.text = config.coinPrice[i].m_packageName;
					
					temp2 = new KWLabel(600,45,fontWhite,true);
					temp2.localPosition = new Vector2(-210,imgStoreBG1.height+i*imgStoreBG2.height+45);
					temp2.localScaleX = 0.5f;
					temp2.localScaleY = 0.5f;
					storeDragPanel.AddWidget(temp2,2);
					temp2.text = "This package cost " + config.coinPrice[i].m_priceUSD + " USD.";
				}
				
			}
			
			temp = new KWSprite(imgStoreBG3);
			temp.SetAnchorInRatio(new Vector2(0.5f,0));
			temp.localScaleX = 1.584f;
			temp.localScaleY = 1.584f;
			temp.localPosition = new Vector2(0,imgStoreBG1.height+storeBtnBuy.Length*imgStoreBG2.height);
			storeDragPanel.AddWidget(temp,1);
			
			// Store scroll limit in screen pixels: header plus rows plus 1.4 times the footer
			// height, times scaleX, minus the screen height.
			storeDragPanelMaxY = (imgStoreBG1.height+storeBtnBuy.Length*imgStoreBG2.height+imgStoreBG3.height*1.4f)*scaleX - Screen.height;
		}
		
		storePanel.visible = true;
		storeTotalCoins.text = config.m_coins.ToString();
	}
	
	/// <summary>
	/// Handler for the store's buttons. Back and Free Coins are handled before the drag check, so
	/// they always work. A buy press that ended a drag is swallowed.
	/// </summary>
	void StoreCallBack(KWWidget widget)
	{
		if(config.soundOn)
		{
			buttonSound.Play();
		}
		
		if(storeBtnBack == widget)
		{
			equipDragPanelAutoMoving = false;
			storePanel.visible = false;
		}
		if(storeBtnFreeCoins == widget)
		{
			KWTapJoy.ShowOffers();
		}
		
		if(equipDragPanelMoved)
		{
			equipDragPanelMoved = false;
			return;
		}
		
		for(int i = 0;i < storeBtnBuy.Length;i++)
		{
			if(storeBtnBuy[i] == widget)
			{
				// When KWAppleIAP.supportGooglePlay is set, the spinner is shown and the purchase
				// starts. Otherwise a notice popup is shown instead.
				if(KWAppleIAP.supportGooglePlay)
				{
					ShowBuyWaitingPanel();
					config.BuyCoinPackage(i);
				}
				else
				{
					ShowSupportGooglePLayPanel();
				}
				break;
			}
		}
		storeTotalCoins.text = config.m_coins.ToString();
	}
	
	
	/// <summary>
	/// Every overlay widget is drawn through the single KWGui2D root during the GUI pass.
	/// </summary>
	void OnGUI()
	{
		gui2D.Draw();
	}
	
	/// <summary>
	/// Handles the Android Escape key by closing the topmost layer. The store closes first, then
	/// the equipment screen; with neither open, it leaves for the Start level like the Menu button.
	/// </summary>
	void AndroidBackButtonCheck()
	{
		if(Application.platform == RuntimePlatform.Android
			&& Input.GetKeyDown(KeyCode.Escape))
		{
			if(storePanel != null && storePanel.visible)
			{
				equipDragPanelAutoMoving = false;
				storePanel.visible = false;
			}
			else if(equipPanel != null && equipPanel.visible)
			{
				HideEquipPanel();
			}
			else
			{
				config.SaveConfig();
				UnloadEquipStoreImages();
				
				doorClosing = true;
				
				nextSceneIsPlay = false;
			}
			
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Re-lays out the four main overlay panels whenever the resolution changes, including the
		// first frame. Each panel is anchored to a screen edge and scaled by the uniform scale
		// factor.
		if(Screen.width != screenWidth || Screen.height != screenHeight)
		{
			scaleX = Screen.width/960.0f;
			scaleY = Screen.height/640.0f;
			scale = Mathf.Min(scaleX,scaleY);
			
			topLeftPanel.localScaleX = 0.8f*scale;
			topLeftPanel.localScaleY = 0.8f*scale;
			topPanel.localPosition = new Vector2(Screen.width/2,0);
			topPanel.localScaleX = scale;
			topPanel.localScaleY = scale;
			topRightPanel.localPosition = new Vector2(Screen.width,0);
			topRightPanel.localScaleX = 0.95f*scale;
			topRightPanel.localScaleY = 0.95f*scale;
			bottomPanel.localPosition = new Vector2(Screen.width/2,Screen.height);
			bottomPanel.localScaleX = 0.8f*scale;
			bottomPanel.localScaleY = 0.8f*scale;
			
			screenWidth = Screen.width;
			screenHeight = Screen.height;
		}
		
		gui2D.Update();
		
		config.UpdateAchievementPanel(Time.deltaTime);
		
		// The purchase spinner turns 45 degrees every 0.15 s, a stepped rotation, until Config
		// reports that a purchase result has arrived.
		if(storeBuyWaitingPanel != null && storeBuyWaitingPanel.visible)
		{
			if(config.iapBuyResultReceived)
			{
				storeBuyWaitingPanel.visible = false;
			}
			else
			{
				if(Time.time - lastBuyWaitingTime > 0.15f)
				{
					lastBuyWaitingTime = Time.time;
					storeBuyWaitingIcon.localRotation += 45;
				}
			}
		}
		
		// Door opening: after doorOpenDelay, both halves slide apart. When the left half would
		// pass -doorMoveLength, both are set exactly to their end positions and the door panel is
		// hidden.
		if(doorOpening)
		{
			doorOpeningTime += Time.deltaTime;
			
			
			if(doorOpeningTime > doorOpenDelay)
			{
				if(config.soundOn && !doorOpenSound.isPlaying)
				{
					doorOpenSound.Play();
				}
				if(doorLeft.localPosition.x - doorMoveSpeed*Time.deltaTime < -doorMoveLength)
				{
					doorLeft.localPosition = new Vector2(-doorMoveLength,doorLeft.localPosition.y);
					doorRight.localPosition = new Vector2(1024+doorMoveLength,doorRight.localPosition.y);
					doorOpening = false;
					doorPanel.visible = false;
					if(doorOpenSound.isPlaying)
					{
						doorOpenSound.Stop();
					}
				}
				else
				{
					doorLeft.localPosition = new Vector2(doorLeft.localPosition.x - doorMoveSpeed*Time.deltaTime,doorLeft.localPosition.y);
					doorRight.localPosition = new Vector2(doorRight.localPosition.x + doorMoveSpeed*Time.deltaTime,doorRight.localPosition.y);
				}
			}
			// Nothing else runs during a door animation, so touches, wall motion and coin labels
			// wait until it finishes.
			return;
		}
		else if(doorClosing)
		{
			if(config.soundOn && !doorOpenSound.isPlaying)
			{
				doorOpenSound.Play();
			}
			
			doorPanel.visible = true;
			// Door closing: the halves slide back until the left one would pass x = 0. Then they
			// are set exactly shut, the loading panel appears and the wall and its textures are
			// released.
			if(doorLeft.localPosition.x + doorMoveSpeed*Time.deltaTime > 0)
			{
				doorLeft.localPosition = new Vector2(0,doorLeft.localPosition.y);
				doorRight.localPosition = new Vector2(1024,doorRight.localPosition.y);
				doorClosing = false;
				if(doorOpenSound.isPlaying)
				{
					doorOpenSound.Stop();
				}
				
				// These two calls order the exit. The loading flag makes the next frame load a
				// level, and PreUnloadResource has already destroyed the wall, which the wall code
				// further down would otherwise touch.
				ShowLoadingPanel();
				
				PreUnloadResource();
			}
			else
			{
				doorLeft.localPosition = new Vector2(doorLeft.localPosition.x + doorMoveSpeed*Time.deltaTime,doorLeft.localPosition.y);
				doorRight.localPosition = new Vector2(doorRight.localPosition.x - doorMoveSpeed*Time.deltaTime,doorRight.localPosition.y);
			}
			return;
		}
		else
		{
			AndroidBackButtonCheck();
			
			// Keeps the main, equipment and store coin labels in step with config.m_coins, which
			// popups and purchases can change. The labels are written only on a change.
			if(totalCoins != config.m_coins)
			{
				coinsNumber.text = config.m_coins.ToString();
				if(equipTotalCoins != null)
				{
					equipTotalCoins.text = config.m_coins.ToString();
				}
				if(storeTotalCoins != null)
				{
					storeTotalCoins.text = config.m_coins.ToString();
				}
				totalCoins = config.m_coins;
			}
			// The level load happens here, one frame after the doors shut, and the return keeps
			// the released wall from being used again.
			if(loadingNewScene)
			{
				if(nextSceneIsPlay)
				{
					Application.LoadLevel("Play");
				}
				else
				{
					Application.LoadLevel("Start");
				}
				return;
			}
			// While any locked-slot popup is open, the room freezes: there is no tutorial arrow,
			// no scrolling and no wall movement.
			if(lockedMissionPanel != null && lockedMissionPanel.visible)
			{
				return;
			}
			
			if(lockedScenePanel != null && lockedScenePanel.visible)
			{
				return;
			}
			
			if(lockedTopSecretPanel != null && lockedTopSecretPanel.visible)
			{
				return;
			}
			
			if(gunSelectArrowPanel != null && gunSelectArrowPanel.visible)
			{
				// The tutorial arrow bobs at 60 units per second between -10 and +10, reversing at
				// the ends, which is about a third of a second per direction.
				float arrowY = gunSelectArrow.localPosition.y + 60.0f*Time.deltaTime*gunSelectArrowMoveDir;
				if(Mathf.Abs(arrowY) >= 9.99)
				{
					gunSelectArrowMoveDir *= -1;
				}
				arrowY = Mathf.Clamp(arrowY,-10,10);
				gunSelectArrow.localPosition = new Vector2(0,arrowY);
			}
			
			bool equipPanelOpened = (equipPanel != null && equipPanel.visible);
			bool storePanelOpened = (storePanel != null && storePanel.visible);
			// The countdown runs only while the equipment screen is open. When the end time has
			// passed, the bounty is cleared and Buy is enabled again; otherwise the time left is
			// shown. Example: 1 h 5 min 9 s shows "01:05:09".
			if(equipPanelOpened && config.doubleBountyStarted)
			{
				DateTime tempEndTime = config.m_doubleBountyStartTime.AddSeconds(config.doubleBountyTime);
				if(DateTime.Now.CompareTo(tempEndTime) > 0)
				{
					config.doubleBountyStarted = false;
					config.m_doubleBountyStartTime = DateTime.MinValue;
					doubleBountyTime.text = "00:00:00";
					doubleBountyBuy.enable = true;
				}
				else
				{
					TimeSpan tempSpan = tempEndTime.Subtract(DateTime.Now);
					doubleBountyTime.text = tempSpan.Hours.ToString("D2") + ":"
											+ tempSpan.Minutes.ToString("D2") + ":" 
											+ tempSpan.Seconds.ToString("D2");
				}
			}
			
			// While a hint bubble is shown, any new touch closes it and cancels a drag in
			// progress. Nothing else is processed that frame.
			if(helpPanel != null)
			{
				if(KWGui2D.touchCount > 0 && !popupShow)
				{
					foreach(KWTouch touch in KWGui2D.touches)
					{
						if(touch.phase == TouchPhase.Began)
						{
							HideHelpPanel();
							equipPanelDragging = false;
						}
					}
				}
				return;
			}
			else if(equipPanelOpened || storePanelOpened)
			{
				if(KWGui2D.touchCount > 0 && !popupShow)
				{
					// Only the finger that started the drag moves the content. Its offset from the
					// start y is divided by the panel's world scale to convert pixels into design
					// units.
					if(equipPanelDragging)
					{
						foreach(KWTouch touch in KWGui2D.touches)
						{
							if(touch.fingerId == equipPanelDraggingFingerId)
							{
								if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended)
								{
									float tempY = touch.position.y - equipDragPanelTouchBeginY;
									
									float newTempY;
									if(storePanelOpened)
									{
										newTempY = Mathf.Clamp(storeDragPanelY + tempY/storePanel.worldScaleY,-storeDragPanelMaxY,0);
										storeDragPanel.localPosition = new Vector2(Screen.width/2,newTempY);
									}
									else
									{
										newTempY = Mathf.Clamp(equipDragPanelY + tempY/equipPanel.worldScaleY,-equipDragPanelMaxY,0);
										equipDragPanel.localPosition = new Vector2(Screen.width/2,newTempY);
									}
									
									
									
									// On release the clamped position becomes the new resting
									// offset. A fling is checked only when at least three samples
									// were recorded.
									if(touch.phase == TouchPhase.Ended)
									{
										equipPanelDragging = false;
										if(storePanelOpened)
										{
											storeDragPanelY = newTempY;
										}
										else
										{
											equipDragPanelY = newTempY;
										}
										//auto move
										if(equipDragPanelTouchPoints >= equipDragPanelTouchY.Length)
										{
											// Release speed is the travel since the oldest of the
											// last three samples, which sits at index points % 3,
											// divided by three frame times. Example: 60 px in 3
											// frames at 1/60 s gives 1200 px/s.
											tempY = touch.position.y - equipDragPanelTouchY[equipDragPanelTouchPoints%equipDragPanelTouchY.Length];
											float tempTime = Time.deltaTime*equipDragPanelTouchY.Length;
											equipDragPanelMoveSpeed = tempY/tempTime;
											
											// Coasting starts only above half the screen height
											// per second. On a 640-high screen that is 320 px/s.
											if(Mathf.Abs(equipDragPanelMoveSpeed) > Screen.height/2)
											{
												equipDragPanelAutoMoving = true;
											}
										}
									}
									else
									{
										// Samples are recorded only once the finger has passed the
										// drag threshold, and from then on button presses are
										// swallowed.
										if(Mathf.Abs(tempY) > equipDragPanelMoveLimit)
										{
											equipDragPanelMoved = true;
											equipDragPanelTouchY[equipDragPanelTouchPoints%equipDragPanelTouchY.Length] = touch.position.y;
											equipDragPanelTouchPoints++;
										}
									}
								}
								break;
							}
						}
					}
					else
					{
						equipDragPanelMoved = false;
						
						if(storeBuyWaitingPanel == null || !storeBuyWaitingPanel.visible)
						{
							foreach(KWTouch touch in KWGui2D.touches)
							{
								// A new drag can start only from a touch with y below 0.85 of the
								// screen height. The band nearest y = Screen.height, where the
								// Back and Store buttons sit, is left to them, and no drag starts
								// while the purchase spinner is up.
								if(touch.phase == TouchPhase.Began && touch.position.y < 0.85f*Screen.height)
								{
									equipPanelDragging = true;
									equipPanelDraggingFingerId = touch.fingerId;
									equipDragPanelTouchBeginY = touch.position.y;
									equipDragPanelTouchY[0] = touch.position.y;
									equipDragPanelTouchPoints = 1;
									
									equipDragPanelAutoMoving = false;
									equipDragPanelMoveSpeed = 0;
								}
							}
						}
					}
				}
				else if(equipDragPanelAutoMoving)
				{
					// Coasting applies speed times frame time, clamped to the scroll range, and
					// stops once the speed falls below a fifth of the screen height per second.
					if(Mathf.Abs(equipDragPanelMoveSpeed) > Screen.height/5)
					{
						if(storePanelOpened)
						{
							storeDragPanelY = Mathf.Clamp(storeDragPanelY + Time.deltaTime*equipDragPanelMoveSpeed/storePanel.worldScaleY,-storeDragPanelMaxY,0);
							storeDragPanel.localPosition = new Vector2(Screen.width/2,storeDragPanelY);
							
						}
						else
						{
							equipDragPanelY = Mathf.Clamp(equipDragPanelY + Time.deltaTime*equipDragPanelMoveSpeed/equipPanel.worldScaleY,-equipDragPanelMaxY,0);
							equipDragPanel.localPosition = new Vector2(Screen.width/2,equipDragPanelY);
						}
						
						
						// Subtracting speed times deltaTime each frame is a frame-rate-scaled
						// decay. From 1200 px/s it takes about 2.2 s to fall under 128 px/s on a
						// 640-high screen.
						equipDragPanelMoveSpeed -= Time.deltaTime*equipDragPanelMoveSpeed;
					}
					else
					{
						equipDragPanelAutoMoving = false;
						equipDragPanelMoveSpeed = 0;
					}
				}
				
			}
			else
			{
				// The gun list animation blocks wall input until it finishes.
				if(gunSelectPanelOpening)
				{
					OpenGunSelectPanel();
				}
				else if(gunSelectPanelClosing)
				{
					CloseGunSelectPanel();
				}
				else if(KWGui2D.touchCount > 0 && !popupShow)
				{
					if(gunSelectPanelOpened)
					{
						// With the gun list open, only the first touch in the list is examined
						// each frame, and a touch that began anywhere picks a gun or simply closes
						// the list.
						foreach(KWTouch touch in KWGui2D.touches)
						{
							if(touch.phase == TouchPhase.Began)
							{
								// Z-orders are reset to the gun index first, so only the newly
								// selected gun ends up on top after the list collapses.
								for(int i = 1;i < config.maxGunTypes;i++)
								{
									if(i == config.spaceGunType)
									{
										continue;
									}
									
									gunSelPanel[i].zOrder = i;
								}
								for(int i = 0;i < config.maxGunTypes;i++)
								{
									if(i == config.spaceGunType)
									{
										continue;
									}
									
									// The touch is tested against each visible gun's background.
									// Choosing a different gun swaps the highlight icons and saves
									// the choice immediately.
									if(gunSelPanel[i].visible && gunSelBG[i].TouchPointInRect(touch.position))
									{
										if(config.m_gunType != i)
										{
											gunSelIcon[config.m_gunType].SetImage(imgGunIcon1[config.m_gunType]);
											config.m_gunType = i;
											gunSelIcon[config.m_gunType].SetImage(imgGunIcon2[config.m_gunType]);
											config.SaveConfig();
										}
										
										break;
									}
								}
								
								gunSelPanel[config.m_gunType].zOrder = config.maxGunTypes;
								
								gunSelectPanelClosing = true;
								if(config.soundOn)
								{
									gunSelPanelOpenSound.Play();
								}
							}
							break;
						}
					}
					else
					{
						if(wallMoving)
						{
							foreach(KWTouch touch in KWGui2D.touches)
							{
								// Samples older than speedDetectTime are pruned before the
								// rotating finger is handled, so the first entry is always the
								// oldest within the window.
								while(touchMoveList.Count > 0 && Time.time - ((TouchPoint)touchMoveList[0]).time > speedDetectTime)
								{
									touchMoveList.RemoveAt(0);
								}
								if(touch.fingerId == moveWallFingerId)
								{
									if(touch.phase == TouchPhase.Moved)
									{
										// Each frame's horizontal finger delta turns the wall.
										// Dragging right increases curRotation, which lowers the
										// selection.
										curRotation += rotationRatio*touch.deltaPosition.x/Screen.width;
										curSide = (Mathf.RoundToInt(-curRotation/60)+1)%6;
										if(curSide < 0)
										{
											curSide += 6;
										}
										// The selection wraps into 0..maxSelect-1. Example:
										// maxSelect 5 and curRotation +60 gives round(-1) = -1,
										// which wraps to 4, and face (−1+1)%6 = 0.
										curSelect = Mathf.RoundToInt(-curRotation/60)%maxSelect;
										while(curSelect < 0)
										{
											curSelect += maxSelect;
										}
										
										TouchPoint tempTouchPoint = new TouchPoint();
										tempTouchPoint.pos = new Vector2(touch.position.x,touch.position.y);
										tempTouchPoint.time = Time.time;
										touchMoveList.Add(tempTouchPoint);
										
										// Moving more than 5 px on either axis turns a possible
										// centre tap into a drag.
										if(playButtonCheckStarted)
										{
											if(Mathf.Abs(touch.position.x - moveWallTouchBeginPos.x) > 5
											|| Mathf.Abs(touch.position.y - moveWallTouchBeginPos.y) > 5)
											{
												playButtonCheckStarted = false;
											}
										}
									
									}
									else if(touch.phase == TouchPhase.Ended)
									{
										// A tap that never moved starts the selected slot. The
										// wall is not adjusted or snapped in that case.
										if(playButtonCheckStarted)
										{
											playButtonCheckStarted = false;
											TryStartCurSelect();
										}
										else
										{
											curRotation += rotationRatio*touch.deltaPosition.x/Screen.width;
											curSide = (Mathf.RoundToInt(-curRotation/60)+1)%6;
											if(curSide < 0)
											{
												curSide += 6;
											}
											curSelect = Mathf.RoundToInt(-curRotation/60)%maxSelect;
											while(curSelect < 0)
											{
												curSelect += maxSelect;
											}
											
											if(touchMoveList.Count > 0)
											{
												// Fling speed in degrees per second comes from the
												// travel since the oldest sample in the window.
												// Example: 240 px left in 0.1 s on a 960-wide screen
												// gives 180*(−240)/960/0.1 = −450.
												float deltaX = touch.position.x-((TouchPoint)touchMoveList[0]).pos.x;
												float timeInterval = Time.time - ((TouchPoint)touchMoveList[0]).time;
												if(timeInterval > 0.001f)
												{
													curRotateSpeed = rotationRatio*deltaX/Screen.width/timeInterval;
												}
												else
												{
													curRotateSpeed = 0;
												}
											}
											else
											{
												
												curRotateSpeed = 0;
											}
											
											
											
											
											// The snap target is the nearest whole face; it is
											// recomputed while coasting and used once the speed
											// has decayed.
											targetRotation = Mathf.RoundToInt(curRotation/60)*60;
											autoRotate = true;
											
											wallMoving = false;
										}
										touchMoveList.Clear();
									}
									break;
								}
							}
							
						}
						else
						{
							foreach(KWTouch touch in KWGui2D.touches)
							{
								if(touch.phase == TouchPhase.Began)
								{
									// Touching gun 0's background opens the gun list, but not
									// while the space-gun panel covers it. The first opening also
									// retires the tutorial arrow for good.
									if(!spaceGunSelPanel.visible && gunSelBG[0].TouchPointInRect(touch.position))
									{	//gun select begin
										gunSelectPanelOpening = true;
										if(config.soundOn)
										{
											gunSelPanelOpenSound.Play();
										}
										
										gunSelIcon[config.m_gunType].SetImage(imgGunIcon2[config.m_gunType]);
										
										if(gunSelectArrowPanel != null && gunSelectArrowPanel.visible)
										{
											config.m_gunSelectPanelOpenedOnce = true;
											gunSelectArrowPanel.visible = false;
										}
									}
									else if(touch.position.y > 0.25f*Screen.height && touch.position.y < 0.75f*Screen.height) 
									{	//wall begin
										// Only touches in the middle half of the screen height
										// grab the wall.
										wallMoving = true;
										print("Wall moving");
										moveWallFingerId = touch.fingerId;
										TouchPoint tempTouchPoint = new TouchPoint();
										tempTouchPoint.pos = new Vector2(touch.position.x,touch.position.y);
										tempTouchPoint.time = Time.time;
										touchMoveList.Add(tempTouchPoint);
										
										// The tap-to-start check arms only when the wall is not
										// coasting and the touch lies within 0.4 screen heights of
										// the horizontal centre.
										if(!autoRotate && touch.position.x > Screen.width/2-0.4f*Screen.height && touch.position.x < Screen.width/2+0.4f*Screen.height)
										{
											moveWallTouchBeginPos = touch.position;
											playButtonCheckStarted = true;
										}
									}
								}
							}
						}
						
					}
				}
				
				// Coasting and snapping run every frame, even without touches, while autoRotate is
				// set.
				if(autoRotate)
				{
					// Above autoRotateSpeed, the wall coasts and the speed drops by 15% per frame.
					// Example: from 450 deg/s it takes 10 frames to fall below 90.
					if(Mathf.Abs(curRotateSpeed) > autoRotateSpeed)
					{
						curRotation += curRotateSpeed*Time.deltaTime;
						curSide = (Mathf.RoundToInt(-curRotation/60)+1)%6;
						if(curSide < 0)
						{
							curSide += 6;
						}
						curSelect = Mathf.RoundToInt(-curRotation/60)%maxSelect;
						while(curSelect < 0)
						{
							curSelect += maxSelect;
						}
						
						curRotateSpeed*=0.85f;
						
						targetRotation = Mathf.RoundToInt(curRotation/60)*60;
					}
					else if(Mathf.Abs(targetRotation-curRotation) < Time.deltaTime*autoRotateSpeed)
					{
						// The wall snaps exactly onto the target once it is within one frame's
						// step, and the selection sound plays.
						curRotation = targetRotation;
						autoRotate = false;
						if(config.soundOn)
						{
							sceneSelectedSound.Play();
						}
					}
					else if(targetRotation > curRotation)
					{
						curRotation += Time.deltaTime*autoRotateSpeed;
					}
					else
					{
						curRotation -= Time.deltaTime*autoRotateSpeed;
					}
				}
				
				
				// Rebuilding the rotation from initRotation each frame keeps the wall in step with
				// curRotation.
				wall.rotation = initRotation*Quaternion.AngleAxis(curRotation,Vector3.up);
				if(curSelect != lastSelect)
				{
					lastSelect = curSelect;
					if(config.soundOn)
					{
						wallMovingSound.Play();
					}
				}
				// Faces are repainted every frame because the six faces are reused as the virtual
				// selection wraps, so a face's content depends on the current selection.
				UpdateWallTexture();
				// The space-gun panel follows the selected slot: it covers the gun selector for
				// slots with a space skybox and hides the tutorial arrow. On other slots the arrow
				// can come back while the selector has never been opened and more than one gun is
				// owned.
				if(config.endlessMode && config.EndlessSceneUseSpaceSkybox(GetSceneFromSelect(curSelect)))
				{
					
					spaceGunSelPanel.visible = true;
					if(gunSelectArrowPanel != null)
					{
						gunSelectArrowPanel.visible = false;
					}
				}
				else if(!config.endlessMode && config.MissionUseSpaceSkybox(GetMissionFromSelect(curSelect)))
				{
					spaceGunSelPanel.visible = true;
					if(gunSelectArrowPanel != null)
					{
						gunSelectArrowPanel.visible = false;
					}
				}
				else
				{
					
					
					spaceGunSelPanel.visible = false;
					if(!config.m_gunSelectPanelOpenedOnce && config.BoughtGuns() > 1)
					{
						gunSelectArrowPanel.visible = true;
					}
				}
			}
		}
		
		// Pending m_coins_tapjoy coins are checked every frame in which Update reaches this point;
		// the early returns above skip it.
		if(Config.GetInstance().m_coins_tapjoy > 0)
		{
			ShowFreeCoinsPanel();
		}
	}
	
	/// <summary>
	/// Moves any pending m_coins_tapjoy coins into m_coins, saves, and shows a popup with the
	/// amount. The guard keeps a second popup from stacking while one is open.
	/// </summary>
	void ShowFreeCoinsPanel()
	{
		if(Config.GetInstance().m_coins_tapjoy <= 0 || freeCoinsPanel != null)
		{
			return;
		}
		
		popupShow = true;
		
		int tempCoins = Config.GetInstance().m_coins_tapjoy;
		
		Config.GetInstance().m_coins += tempCoins;
		Config.GetInstance().m_coins_tapjoy = 0;
		Config.GetInstance().SaveConfig();
		
		freeCoinsPanel = new KWPopupPanel();
		freeCoinsPanel.localPosition = new Vector2(Screen.width/2,Screen.height/2);
		freeCoinsPanel.localScaleX = scaleX;
		freeCoinsPanel.localScaleY = scaleY;
		gui2D.AddWidget(freeCoinsPanel,10);
		
		KWSprite temp = new KWSprite(config.imgBlackCover);
		temp.MakeCenterAsAnchor();
		// The dimming cover is scaled to twice the screen size around the panel's centre, so it
		// covers the whole screen from the middle.
		temp.localScaleX = Screen.width*2.0f/config.imgBlackCover.width;
		temp.localScaleY = Screen.height*2.0f/config.imgBlackCover.height;
		temp.alpha = 0.5f;
		freeCoinsPanel.AddWidget(temp,0);
		
		temp = new KWSprite(config.imgMsgBox);
		temp.MakeCenterAsAnchor();
		temp.localScaleX = 1.1f;
		temp.localScaleY = 1.0f;
		freeCoinsPanel.AddWidget(temp,1);
		
		KWLabel label = new KWLabel(720,250,fontYellow,false);
		label.localScaleX = 0.8f;
		label.localScaleY = 0.8f;
		label.localPosition = new Vector2(-130,-45);
		label.text = "got " + tempCoins + " free coins";
		freeCoinsPanel.AddWidget(label,2);
		
		KWButton tempButton = new KWButton(config.imgMsgBoxOK1,config.imgMsgBoxOK2,null);
		tempButton.MakeCenterAsAnchor();
		tempButton.localPosition = new Vector2(0,60);
		tempButton.action = new KWWidget.WidgetActionDelegate(FreeCoinsPanelCallbackOK);
		freeCoinsPanel.AddWidget(tempButton,2);
	}

	void FreeCoinsPanelCallbackOK(KWWidget widget)
	{
		gui2D.RemoveWidget(freeCoinsPanel);
		freeCoinsPanel = null;
		popupShow = false;
	}

	/// <summary>
	/// Modal notice shown when a coin purchase is tried and KWAppleIAP.supportGooglePlay is false.
	/// Like the free-coins popup it sets popupShow, and its OK button clears it.
	/// </summary>
	void ShowSupportGooglePLayPanel()
	{
		if(supportGooglePlayPanel != null)
		{
			return;
		}
		
		popupShow = true;
		
		supportGooglePlayPanel = new KWPopupPanel();
		supportGooglePlayPanel.localPosition = new Vector2(Screen.width/2,Screen.height/2);
		supportGooglePlayPanel.localScaleX = scaleX;
		supportGooglePlayPanel.localScaleY = scaleY;
		gui2D.AddWidget(supportGooglePlayPanel,10);
		
		KWSprite temp = new KWSprite(config.imgBlackCover);
		temp.MakeCenterAsAnchor();
		temp.localScaleX = Screen.width*2.0f/config.imgBlackCover.width;
		temp.localScaleY = Screen.height*2.0f/config.imgBlackCover.height;
		temp.alpha = 0.5f;
		supportGooglePlayPanel.AddWidget(temp,0);
		
		temp = new KWSprite(config.imgMsgBox);
		temp.MakeCenterAsAnchor();
		temp.localScaleX = 1.6f;
		temp.localScaleY = 1.4f;
		supportGooglePlayPanel.AddWidget(temp,1);
		
		KWLabel label = new KWLabel(720,250,fontYellow,false);
		label.localScaleX = 0.8f;
		label.localScaleY = 0.8f;
		label.localPosition = new Vector2(-250,-100);
		label.text = "GooglePlay is not available on this \ndevice. You can get free coins to \nplay.";
		supportGooglePlayPanel.AddWidget(label,2);
		
		KWButton tempButton = new KWButton(config.imgMsgBoxOK1,config.imgMsgBoxOK2,null);
		tempButton.MakeCenterAsAnchor();
		tempButton.localPosition = new Vector2(0,80);
		tempButton.action = new KWWidget.WidgetActionDelegate(SupportGooglePlayCallBack);
		supportGooglePlayPanel.AddWidget(tempButton,2);
	}
	
	void SupportGooglePlayCallBack(KWWidget widget)
	{
		gui2D.RemoveWidget(supportGooglePlayPanel);
		supportGooglePlayPanel = null;
		popupShow = false;
	}

	/// <summary>
	/// The top-secret placeholder exists only while top secret is locked, and it is always the last
	/// slot, maxSelect-1.
	/// </summary>
	bool IsTopSecret(int select)
	{
		if(!config.m_topSecretUnlocked && select == maxSelect-1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// At most one slot is locked: the one right after the last unlocked earth entry, and only if
	/// it is still before the space entries. Example: last unlocked 2 and space start 5 lock only
	/// slot 3.
	/// </summary>
	bool IsLocked(int select)
	{
		if(config.endlessMode)
		{
			if(select == config.m_lastEarthScenesUnlocked+1 && select < config.spaceSceneStartIndex)
			{
				return true;
			}
		}
		else
		{
			if(select == config.m_lastEarthMissionUnlocked+1 && select < config.spaceMissionStartIndex)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Counts occurrences of c in str. It is used to count newlines in a description and size its
	/// shadow by line count.
	/// </summary>
	int CharsInString(string str, char c)
	{
		int ans = 0;
		for(int i = 0;i < str.Length;i++)
		{
			if(str[i] == c)
			{
				ans++;
			}
		}
		return ans;
	}
	
	/// <summary>
	/// Maps a virtual slot to a mission index. While earth unlocking is unfinished, slots after the
	/// locked one jump to the space missions. Example: last unlocked 2 and space start 5 make slot
	/// 4 map to 4−2−2+5 = 5. Otherwise the slot equals the mission index.
	/// </summary>
	int GetMissionFromSelect(int select)
	{
		int ans;
		if(config.m_lastEarthMissionUnlocked < config.spaceMissionStartIndex-1 
			&& select > config.m_lastEarthMissionUnlocked+1)
		{
			ans = select - config.m_lastEarthMissionUnlocked - 2 + config.spaceMissionStartIndex;
		}	
		else
		{
			ans = select;
		}
		return ans;
	}
	
	/// <summary>
	/// Same mapping as GetMissionFromSelect, for endless scenes, using m_lastEarthScenesUnlocked
	/// and spaceSceneStartIndex.
	/// </summary>
	int GetSceneFromSelect(int select)
	{
		if(config.m_lastEarthScenesUnlocked < config.spaceSceneStartIndex-1 
			&& select > config.m_lastEarthScenesUnlocked+1)
		{
			return select - config.m_lastEarthScenesUnlocked - 2 + config.spaceSceneStartIndex;
		}	
		else
		{
			return select;
		}
	}
	
	/// <summary>
	/// Paints the three faces visible around the current one: curSide gets curSelect, and the faces
	/// either side get the neighbouring selections wrapped at maxSelect. Endless mode sets only
	/// texture, brightness and lock cover. Mission mode also fills title, description, shadows and
	/// completion marker.
	/// </summary>
	void UpdateWallTexture()
	{
		if(config.endlessMode)
		{
			if(IsTopSecret(curSelect))
			{
				side[curSide].renderer.material.mainTexture = sceneTextures[(int)SkyboxType.TopSecret];
				side[curSide].renderer.material.SetFloat("_SelfIllumination",selectedIllum);
				title[curSide].text = String.Empty;
				description[curSide].text = String.Empty;
				sideCover[curSide].active = false;
			}
			else
			{
				int tempIndex = GetSceneFromSelect(curSelect);
				side[curSide].renderer.material.mainTexture = sceneTextures[(int)config.endlessSceneInfo[tempIndex].skyboxType];
				title[curSide].text = String.Empty;
				description[curSide].text = String.Empty;
				if(IsLocked(tempIndex))
				{
					side[curSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);
					sideCover[curSide].active = true;
				}
				else
				{
					side[curSide].renderer.material.SetFloat("_SelfIllumination",selectedIllum);
					sideCover[curSide].active = false;
				}
			}
			
			// The previous face and selection wrap backwards. Adding 6 and maxSelect before the
			// modulo keeps both results non-negative.
			int tempSide = (6+curSide-1)%6;
			int tempSelect = (maxSelect+curSelect-1)%maxSelect;
			if(IsTopSecret(tempSelect))
			{
				side[tempSide].renderer.material.mainTexture = sceneTextures[(int)SkyboxType.TopSecret];
				side[tempSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);
				title[tempSide].text = String.Empty;
				description[tempSide].text = String.Empty;
			}
			else
			{
				int tempIndex = GetSceneFromSelect(tempSelect);
				side[tempSide].renderer.material.mainTexture = sceneTextures[(int)config.endlessSceneInfo[tempIndex].skyboxType];
				side[tempSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);
				title[tempSide].text = String.Empty;
				description[tempSide].text = String.Empty;
				if(IsLocked(tempIndex))
				{
					sideCover[tempSide].active = true;
				}
				else
				{
					sideCover[tempSide].active = false;
				}
			}
			
			tempSide = (curSide+1)%6;
			tempSelect = (curSelect+1)%maxSelect;
			if(IsTopSecret(tempSelect))
			{
				side[tempSide].renderer.material.mainTexture = sceneTextures[(int)SkyboxType.TopSecret];
				side[tempSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);
				title[tempSide].text = String.Empty;
				description[tempSide].text = String.Empty;
			}
			else
			{
				int tempIndex = GetSceneFromSelect(tempSelect);
				side[tempSide].renderer.material.mainTexture = sceneTextures[(int)config.endlessSceneInfo[tempIndex].skyboxType];
				side[tempSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);	
				title[tempSide].text = String.Empty;
				description[tempSide].text = String.Empty;
				if(IsLocked(tempSelect))
				{
					sideCover[tempSide].active = true;
				}
				else
				{
					sideCover[tempSide].active = false;
				}
			}
		}
		else
		{
			if(IsTopSecret(curSelect))
			{
				side[curSide].renderer.material.mainTexture = missionTextures[(int)SkyboxType.TopSecret];
				side[curSide].renderer.material.SetFloat("_SelfIllumination",selectedIllum);
				title[curSide].text = String.Empty;
				description[curSide].text = String.Empty;
				sideCover[curSide].active = false;
				
				sideTitleShadow[curSide].active = false;
				sideDescriptionShadow[curSide].active = false;
			}
			else
			{
				int tempIndex = GetMissionFromSelect(curSelect);
				side[curSide].renderer.material.mainTexture = missionTextures[(int)config.missionInfo[tempIndex].skyboxType];
				if(IsLocked(curSelect))
				{
					title[curSide].text = String.Empty;
					description[curSide].text = String.Empty;
					side[curSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);
					sideCover[curSide].active = true;
					sideTitleShadow[curSide].active = false;
					sideDescriptionShadow[curSide].active = false;
				}
				else
				{
					title[curSide].text = config.missionInfo[tempIndex].title;
					description[curSide].text = config.missionInfo[tempIndex].description;
					side[curSide].renderer.material.SetFloat("_SelfIllumination",selectedIllum);
					sideCover[curSide].active = false;
					sideTitleShadow[curSide].active = true;
					sideDescriptionShadow[curSide].active = true;
					// The description shadow's depth scale grows by 0.004 per text line. Example:
					// two newlines give 3 lines and a z scale of 0.012.
					int line = CharsInString(config.missionInfo[tempIndex].description,'\n') + 1;
					sideDescriptionShadow[curSide].transform.localScale = new Vector3(0.13f,0.1f,0.004f*line);
				}
			}
			
			// The completed marker is driven by the mapped mission index, not the virtual slot.
			if(config.missionCompleted[GetMissionFromSelect(curSelect)] == 1)
			{
				sideCompleted[curSide].active = true;
			}
			else
			{
				sideCompleted[curSide].active = false;
			}
			
			
			int tempSide = (6+curSide-1)%6;
			int tempSelect = (maxSelect+curSelect-1)%maxSelect;
			if(IsTopSecret(tempSelect))
			{
				side[tempSide].renderer.material.mainTexture = missionTextures[(int)SkyboxType.TopSecret];
				side[tempSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);
				title[tempSide].text = String.Empty;
				description[tempSide].text = String.Empty;
				
				sideCover[tempSide].active = false;
				sideTitleShadow[tempSide].active = false;
				sideDescriptionShadow[tempSide].active = false;
			}
			else
			{
				int tempIndex = GetMissionFromSelect(tempSelect);
				side[tempSide].renderer.material.mainTexture = missionTextures[(int)config.missionInfo[tempIndex].skyboxType];
				side[tempSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);	
				if(IsLocked(tempSelect))
				{
					title[tempSide].text = String.Empty;
					description[tempSide].text = String.Empty;
					sideCover[tempSide].active = true;
					sideTitleShadow[tempSide].active = false;
					sideDescriptionShadow[tempSide].active = false;
				}
				else
				{
					title[tempSide].text = config.missionInfo[tempIndex].title;
					description[tempSide].text = config.missionInfo[tempIndex].description;
					sideCover[tempSide].active = false;
					sideTitleShadow[tempSide].active = true;
					sideDescriptionShadow[tempSide].active = true;
					
					int line = CharsInString(config.missionInfo[tempIndex].description,'\n') + 1;
					sideDescriptionShadow[tempSide].transform.localScale = new Vector3(0.13f,0.1f,0.004f*line);
				}
			}
			
			if(config.missionCompleted[GetMissionFromSelect(tempSelect)] == 1)
			{
				sideCompleted[tempSide].active = true;
			}
			else
			{
				sideCompleted[tempSide].active = false;
			}
			
			tempSide = (curSide+1)%6;
			tempSelect = (curSelect+1)%maxSelect;
			if(IsTopSecret(tempSelect))
			{
				side[tempSide].renderer.material.mainTexture = missionTextures[(int)SkyboxType.TopSecret];
				side[tempSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);
				title[tempSide].text = String.Empty;
				description[tempSide].text = String.Empty;
				
				sideCover[tempSide].active = false;
				sideTitleShadow[tempSide].active = false;
				sideDescriptionShadow[tempSide].active = false;
			}
			else
			{
				int tempIndex = GetMissionFromSelect(tempSelect);
				side[tempSide].renderer.material.mainTexture = missionTextures[(int)config.missionInfo[tempIndex].skyboxType];
				side[tempSide].renderer.material.SetFloat("_SelfIllumination",unselectedIllum);	
				if(IsLocked(tempSelect))
				{
					title[tempSide].text = String.Empty;
					description[tempSide].text = String.Empty;
					sideCover[tempSide].active = true;
					sideTitleShadow[tempSide].active = false;
					sideDescriptionShadow[tempSide].active = false;
				}
				else
				{
					title[tempSide].text = config.missionInfo[tempIndex].title;
					description[tempSide].text = config.missionInfo[tempIndex].description;
					sideCover[tempSide].active = false;
					sideTitleShadow[tempSide].active = true;
					sideDescriptionShadow[tempSide].active = true;
					
					int line = CharsInString(config.missionInfo[tempIndex].description,'\n') + 1;
					sideDescriptionShadow[tempSide].transform.localScale = new Vector3(0.13f,0.1f,0.004f*line);
				}
			}
			
			if(config.missionCompleted[GetMissionFromSelect(tempSelect)] == 1)
			{
				sideCompleted[tempSide].active = true;
			}
			else
			{
				sideCompleted[tempSide].active = false;
			}
		}
	}
	
	/// <summary>
	/// Builds the purchase spinner once and then only reshows it. Update hides it when the purchase
	/// result arrives.
	/// </summary>
	void ShowBuyWaitingPanel()
	{
		if(storeBuyWaitingPanel == null)
		{
			storeBuyWaitingPanel = new KWPopupPanel();
			storeBuyWaitingPanel.localScaleX = scale;
			storeBuyWaitingPanel.localScaleY = scale;
			storeBuyWaitingPanel.localPosition = new Vector2(Screen.width/2,Screen.height/2);
			gui2D.AddWidget(storeBuyWaitingPanel,22);
			
			KWSprite temp = new KWSprite(config.imgBlackCover);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = Screen.width*2.0f/config.imgBlackCover.width;
			temp.localScaleY = Screen.height*2.0f/config.imgBlackCover.height;
			temp.alpha = 0.4f;
			storeBuyWaitingPanel.AddWidget(temp,0);
			
			storeBuyWaitingIcon = new KWSprite(imgStoreBuyWaiting);
			storeBuyWaitingIcon.MakeCenterAsAnchor();
			storeBuyWaitingPanel.AddWidget(storeBuyWaitingIcon,1);
		}
		
		storeBuyWaitingPanel.visible = true;
		// Resetting the timer makes the first 45-degree step come 0.15 s after the spinner
		// appears.
		lastBuyWaitingTime = Time.time;
	}
	
	/// <summary>
	/// Builds the not-enough-coins popup once and reuses it. Yes opens the store on top of the
	/// equipment screen, and No just closes it.
	/// </summary>
	void ShowCoinNotEnoughPanel()
	{
		if(coinNotEnoughPanel == null)
		{
			coinNotEnoughPanel = new KWPopupPanel();
			coinNotEnoughPanel.localScaleX = scale;
			coinNotEnoughPanel.localScaleY = scale;
			coinNotEnoughPanel.localPosition = new Vector2(Screen.width/2,Screen.height/2);
			gui2D.AddWidget(coinNotEnoughPanel,21);
			
			KWSprite temp = new KWSprite(config.imgBlackCover);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = Screen.width*2.0f/config.imgBlackCover.width;
			temp.localScaleY = Screen.height*2.0f/config.imgBlackCover.height;
			coinNotEnoughPanel.AddWidget(temp,0);
			
			temp = new KWSprite(config.imgMsgBox);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = 1.4f;
			temp.localScaleY = 1.4f;
			coinNotEnoughPanel.AddWidget(temp,1);
			
			KWLabel label = new KWLabel(540,180,fontYellow,false);
			label.localScaleX = 0.8f;
			label.localScaleY = 0.8f;
			label.localPosition = new Vector2(-220,-110);
			label.text = "You don't have enough coins\nto do this. Do you want to \nbuy more coins from store?";
			coinNotEnoughPanel.AddWidget(label,2);
			
			coinNotEnoughBtnYes = new KWButton(new Vector2(config.imgMsgBoxYes1.width*1.5f,config.imgMsgBoxYes1.height*1.5f)
												,config.imgMsgBoxYes1,config.imgMsgBoxYes2,null);
			coinNotEnoughBtnYes.MakeCenterAsAnchor();
			coinNotEnoughBtnYes.localPosition = new Vector2(-120,80);
			coinNotEnoughBtnYes.action = new KWWidget.WidgetActionDelegate(CoinNotEnoughCallback);
			coinNotEnoughPanel.AddWidget(coinNotEnoughBtnYes,2);
			
			coinNotEnoughBtnNo = new KWButton(new Vector2(config.imgMsgBoxYes1.width*1.5f,config.imgMsgBoxYes1.height*1.5f)
												,config.imgMsgBoxNo1,config.imgMsgBoxNo2,null);
			coinNotEnoughBtnNo.MakeCenterAsAnchor();
			coinNotEnoughBtnNo.localPosition = new Vector2(120,80);
			coinNotEnoughBtnNo.action = new KWWidget.WidgetActionDelegate(CoinNotEnoughCallback);
			coinNotEnoughPanel.AddWidget(coinNotEnoughBtnNo,2);
		}
		
		coinNotEnoughPanel.visible = true;
	}
	
	void CoinNotEnoughCallback(KWWidget widget)
	{
		coinNotEnoughPanel.visible = false;
		if(coinNotEnoughBtnYes == widget)
		{
			ShowStorePanel();
		}
	}
	
	void LockedScenePanelOK(KWWidget widget)
	{
		lockedScenePanel.visible = false;
	}
	
	/// <summary>
	/// Builds the locked-scene popup once and then sets its message from the scene number passed
	/// in. Values other than 2, 3 and 4 leave the label's previous text.
	/// </summary>
	void ShowLockedScenePanel(int scene)
	{
		if(lockedScenePanel == null)
		{
			lockedScenePanel = new KWPopupPanel();
			lockedScenePanel.localScaleX = scale;
			lockedScenePanel.localScaleY = scale;
			lockedScenePanel.localPosition = new Vector2(Screen.width/2,Screen.height/2);
			gui2D.AddWidget(lockedScenePanel,20);
			
			KWSprite temp = new KWSprite(config.imgBlackCover);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = Screen.width*2.0f/config.imgBlackCover.width;
			temp.localScaleY = Screen.height*2.0f/config.imgBlackCover.height;
			lockedScenePanel.AddWidget(temp,0);
			
			temp = new KWSprite(config.imgMsgBox);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = 1.4f;
			temp.localScaleY = 1.4f;
			lockedScenePanel.AddWidget(temp,1);
			
			KWLabel label = new KWLabel(300,45,fontYellow,false);
			label.localScaleX = 1.1f;
			label.localScaleY = 1.1f;
			label.localPosition = new Vector2(-160,-140);
			label.text = "SCENE LOCKED";
			lockedScenePanel.AddWidget(label,2);
			
			lockedSceneLabel = new KWLabel(600,300,fontYellow,false);
			lockedSceneLabel.localScaleX = 0.8f;
			lockedSceneLabel.localScaleY = 0.8f;
			lockedSceneLabel.localPosition = new Vector2(-220,-60);
			lockedScenePanel.AddWidget(lockedSceneLabel,2);
			
			lockedSceneBtnOK = new KWButton(config.imgMsgBoxOK1,config.imgMsgBoxOK2,null);
			lockedSceneBtnOK.MakeCenterAsAnchor();
			lockedSceneBtnOK.localPosition = new Vector2(0,110);
			lockedSceneBtnOK.action = new KWWidget.WidgetActionDelegate(LockedScenePanelOK);
			lockedScenePanel.AddWidget(lockedSceneBtnOK,2);
		}
		
		lockedScenePanel.visible = true;
		
		switch(scene)
		{
			case 2:
				lockedSceneLabel.text = "You must rank up to First Lieutenant \nto unlock this scene.";
				break;
			case 3:
				lockedSceneLabel.text = "You must rank up to Major \nto unlock this scene.";
				break;
			case 4:
				lockedSceneLabel.text = "You must rank up to Lieutenant General \nto unlock this scene.";
				break;
		}
	}
	
	void LockedMissionPanelOK(KWWidget widget)
	{
		lockedMissionPanel.visible = false;
	}
	
	/// <summary>
	/// Builds the locked-mission popup once and then picks the rank message from the slot. Slots
	/// come in pairs per rank up to 12, then one per rank up to 16; other values leave the previous
	/// text.
	/// </summary>
	void ShowLockedMissionPanel(int mission)
	{
		if(lockedMissionPanel == null)
		{
			lockedMissionPanel = new KWPopupPanel();
			lockedMissionPanel.localScaleX = scale;
			lockedMissionPanel.localScaleY = scale;
			lockedMissionPanel.localPosition = new Vector2(Screen.width/2,Screen.height/2);
			gui2D.AddWidget(lockedMissionPanel,20);
			
			KWSprite temp = new KWSprite(config.imgBlackCover);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = Screen.width*2.0f/config.imgBlackCover.width;
			temp.localScaleY = Screen.height*2.0f/config.imgBlackCover.height;
			lockedMissionPanel.AddWidget(temp,0);
			
			temp = new KWSprite(config.imgMsgBox);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = 1.4f;
			temp.localScaleY = 1.4f;
			lockedMissionPanel.AddWidget(temp,1);
			
			KWLabel label = new KWLabel(330,45,fontYellow,false);
			label.localScaleX = 1.1f;
			label.localScaleY = 1.1f;
			label.localPosition = new Vector2(-180,-140);
			label.text = "MISSION LOCKED";
			lockedMissionPanel.AddWidget(label,2);
			
			lockedMissionLabel = new KWLabel(600,200,fontYellow,false);
			lockedMissionLabel.localScaleX = 0.8f;
			lockedMissionLabel.localScaleY = 0.8f;
			lockedMissionLabel.localPosition = new Vector2(-220,-60);
			lockedMissionPanel.AddWidget(lockedMissionLabel,2);
			
			lockedMissionBtnOK = new KWButton(config.imgMsgBoxOK1,config.imgMsgBoxOK2,null);
			lockedMissionBtnOK.MakeCenterAsAnchor();
			lockedMissionBtnOK.localPosition = new Vector2(0,110);
			lockedMissionBtnOK.action = new KWWidget.WidgetActionDelegate(LockedMissionPanelOK);
			lockedMissionPanel.AddWidget(lockedMissionBtnOK,2);
		}
		
		lockedMissionPanel.visible = true;
		
		switch(mission)
		{
			case 1:
			case 2:
				lockedMissionLabel.text = "Rank up to Second Lieutenant \nto unlock this mission.";
				break;
			case 3:
			case 4:
				lockedMissionLabel.text = "Rank up to First Lieutenant \nto unlock this mission.";
				break;
			case 5:
			case 6:
				lockedMissionLabel.text = "Rank up to Captain \nto unlock this mission.";
				break;
			case 7:
			case 8:
				lockedMissionLabel.text = "Rank up to Major \nto unlock this mission.";
				break;
			case 9:
			case 10:
				lockedMissionLabel.text = "Rank up to Lieutenant Colonel \nto unlock this mission.";
				break;
			case 11:
			case 12:
				lockedMissionLabel.text = "Rank up to Colonel \nto unlock this mission.";
				break;
			case 13:
				lockedMissionLabel.text = "Rank up to Brigadier General \nto unlock this mission.";
				break;
			case 14:
				lockedMissionLabel.text = "Rank up to Major General \nto unlock this mission.";
				break;
			case 15:
				lockedMissionLabel.text = "Rank up to Lieutenant General \nto unlock this mission.";
				break;
			case 16:
				lockedMissionLabel.text = "Rank up to General \nto unlock this mission.";
				break;
		}
	}
	
	/// <summary>
	/// Closes the top-secret offer. Yes opens the equipment screen already scrolled to the bottom,
	/// where the top-secret block is.
	/// </summary>
	void LockedTopSecretPanelCallback(KWWidget widget)
	{
		lockedTopSecretPanel.visible = false;
		
		if(lockedTopSecretBtnYes == widget)
		{
			equipGotoTopSecret = true;
			ShowEquipPanel();
		}
	}
	
	/// <summary>
	/// Builds the top-secret offer popup once and reuses it. Both buttons share
	/// LockedTopSecretPanelCallback, which tells them apart by widget.
	/// </summary>
	void ShowLockedTopSecretPanel()
	{
		if(lockedTopSecretPanel == null)
		{
			lockedTopSecretPanel = new KWPopupPanel();
			lockedTopSecretPanel.localScaleX = scale;
			lockedTopSecretPanel.localScaleY = scale;
			lockedTopSecretPanel.localPosition = new Vector2(Screen.width/2,Screen.height/2);
			gui2D.AddWidget(lockedTopSecretPanel,20);
			
			KWSprite temp = new KWSprite(config.imgBlackCover);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = Screen.width*2.0f/config.imgBlackCover.width;
			temp.localScaleY = Screen.height*2.0f/config.imgBlackCover.height;
			lockedTopSecretPanel.AddWidget(temp,0);
			
			temp = new KWSprite(config.imgMsgBox);
			temp.MakeCenterAsAnchor();
			temp.localScaleX = 1.5f;
			temp.localScaleY = 1.6f;
			lockedTopSecretPanel.AddWidget(temp,1);
			
			KWLabel label = new KWLabel(240,45,fontYellow,false);
			label.localScaleX = 1.2f;
			label.localScaleY = 1.2f;
			label.localPosition = new Vector2(-140,-150);
			label.text = "TOP SECRET";
			lockedTopSecretPanel.AddWidget(label,2);
			
			label = new KWLabel(610,200,fontYellow,false);
			label.localScaleX = 0.8f;
			label.localScaleY = 0.8f;
			label.localPosition = new Vector2(-240,-90);
			label.text = "You can release the top secret by \nranking up to Brigadier General, \nor using coins. Do you want to \nrelease it using your coins now?";
			label.text = "Do you want to release the Top \nSecret using your coins now? \nYou can also release it by \nranking up to Brigadier General.";
			lockedTopSecretPanel.AddWidget(label,2);
			
			lockedTopSecretBtnYes = new KWButton(config.imgMsgBoxYes1, config.imgMsgBoxYes2,null);
			lockedTopSecretBtnYes.MakeCenterAsAnchor();
			lockedTopSecretBtnYes.localPosition = new Vector2(-100,120);
			lockedTopSecretBtnYes.action = new KWWidget.WidgetActionDelegate(LockedTopSecretPanelCallback);
			lockedTopSecretPanel.AddWidget(lockedTopSecretBtnYes,2);
			
			lockedTopSecretBtnNo = new KWButton(config.imgMsgBoxNo1, config.imgMsgBoxNo2, null);
			lockedTopSecretBtnNo.MakeCenterAsAnchor();
			lockedTopSecretBtnNo.localPosition = new Vector2(100,120);
			lockedTopSecretBtnNo.action = new KWWidget.WidgetActionDelegate(LockedTopSecretPanelCallback);
			lockedTopSecretPanel.AddWidget(lockedTopSecretBtnNo,2);
		}
		
		lockedTopSecretPanel.visible = true;
	}
	
	/// <summary>
	/// Loads the ten mission wall textures. The slots are read by casting a SkyboxType value, so
	/// their order must match that enum's values.
	/// </summary>
	void LoadMissionTexture()
	{
		missionTextures = new Texture2D[10];
		missionTextures[0] = (Texture2D)Resources.Load("WarroomBG/mission-中午",typeof(Texture2D));
		missionTextures[1] = (Texture2D)Resources.Load("WarroomBG/mission-雨天",typeof(Texture2D));
		missionTextures[2] = (Texture2D)Resources.Load("WarroomBG/mission-清晨",typeof(Texture2D));
		missionTextures[3] = (Texture2D)Resources.Load("WarroomBG/mission-黄昏",typeof(Texture2D));
		missionTextures[4] = (Texture2D)Resources.Load("WarroomBG/mission-月夜",typeof(Texture2D));
		missionTextures[5] = (Texture2D)Resources.Load("WarroomBG/mission-太空01",typeof(Texture2D));
		missionTextures[6] = (Texture2D)Resources.Load("WarroomBG/mission-太空02",typeof(Texture2D));
		missionTextures[7] = (Texture2D)Resources.Load("WarroomBG/mission-雨夜",typeof(Texture2D));
		missionTextures[8] = (Texture2D)Resources.Load("WarroomBG/mission-多云",typeof(Texture2D));
		missionTextures[9] = (Texture2D)Resources.Load("WarroomBG/TopSecret",typeof(Texture2D));
	}
	
	/// <summary>
	/// Endless-mode wall textures, indexed the same way as the mission set.
	/// </summary>
	void LoadSceneTexture()
	{
		sceneTextures = new Texture2D[10];
        sceneTextures[0] = (Texture2D)Resources.Load("WarroomBG/正午",typeof(Texture2D));
        sceneTextures[1] = (Texture2D)Resources.Load("WarroomBG/阴天",typeof(Texture2D));
        sceneTextures[2] = (Texture2D)Resources.Load("WarroomBG/清晨",typeof(Texture2D));
        sceneTextures[3] = (Texture2D)Resources.Load("WarroomBG/黄昏",typeof(Texture2D));
        sceneTextures[4] = (Texture2D)Resources.Load("WarroomBG/月夜",typeof(Texture2D));
        sceneTextures[5] = (Texture2D)Resources.Load("WarroomBG/太空01_飞碟",typeof(Texture2D));
        sceneTextures[6] = (Texture2D)Resources.Load("WarroomBG/太空02_飞碟",typeof(Texture2D));
        // Slots 7 and 8 stay null in the endless set.
        sceneTextures[7] = null;
        sceneTextures[8] = null;
        sceneTextures[9] = (Texture2D)Resources.Load("WarroomBG/TopSecret",typeof(Texture2D));
	}
	
	/// <summary>
	/// Loads the textures for the main overlay, the doors and the gun selector. The equipment and
	/// store textures are loaded separately, on demand, so they can be freed on exit.
	/// </summary>
	void LoadImages()
	{
		imgDoorLeft = (Texture2D)Resources.Load("Image960/WarRoom/门-1",typeof(Texture2D));
		imgDoorRight = (Texture2D)Resources.Load("Image960/WarRoom/门-2",typeof(Texture2D));
		imgTopMidBoard = (Texture2D)Resources.Load("Image960/WarRoom/中底",typeof(Texture2D));
		imgBottomBoard = (Texture2D)Resources.Load("Image960/WarRoom/底-2",typeof(Texture2D));
		imgBtnMenu1 = (Texture2D)Resources.Load("Image960/WarRoom/menu-1",typeof(Texture2D));
		imgBtnMenu2 = (Texture2D)Resources.Load("Image960/WarRoom/menu-2",typeof(Texture2D));
		imgBtnStart1 = (Texture2D)Resources.Load("Image960/WarRoom/start-1",typeof(Texture2D));
		imgBtnStart2 = (Texture2D)Resources.Load("Image960/WarRoom/start-2",typeof(Texture2D));
		imgBtnEquip1 = (Texture2D)Resources.Load("Image960/WarRoom/arms-1",typeof(Texture2D));
		imgBtnEquip2 = (Texture2D)Resources.Load("Image960/WarRoom/arms-2",typeof(Texture2D));
		imgUpgradeableItemsBG = (Texture2D)Resources.Load("Image960/WarRoom/ARMS提示",typeof(Texture2D));
		imgBtnAchieveLeader1 = (Texture2D)Resources.Load("Image960/WarRoom/排行成就-1",typeof(Texture2D));
		imgBtnAchieve2 = (Texture2D)Resources.Load("Image960/WarRoom/成就-2",typeof(Texture2D));
		imgBtnLeader2 = (Texture2D)Resources.Load("Image960/WarRoom/排行-2",typeof(Texture2D));
		imgXPBar = (Texture2D)Resources.Load("Image960/WarRoom/经验条",typeof(Texture2D));
		imgGunBGTop = (Texture2D)Resources.Load("Image960/WarRoom/枪底板-上",typeof(Texture2D));
		imgGunBGMiddle = (Texture2D)Resources.Load("Image960/WarRoom/枪底板-中",typeof(Texture2D));
		imgGunBGBottom = (Texture2D)Resources.Load("Image960/WarRoom/枪底板-下",typeof(Texture2D));
		imgGunIcon1 = new Texture[config.maxGunTypes];
		imgGunIcon2 = new Texture[config.maxGunTypes];
		// Gun icon paths are numbered from 1, so gun index i loads the files ending in (i+1)-1 and
		// (i+1)-2.
		for(int i = 0;i < config.maxGunTypes;i++)
		{
			String tempPath = "Image960/WarRoom/枪" + (i+1);
			imgGunIcon1[i] = (Texture2D)Resources.Load(tempPath + "-1",typeof(Texture2D));
			imgGunIcon2[i] = (Texture2D)Resources.Load(tempPath + "-2",typeof(Texture2D));
		}
		imgTutorialArrow = (Texture2D)Resources.Load("Image960/Other/TutorialArrow",typeof(Texture2D));
	}
	
	/// <summary>
	/// Loads every texture used by the equipment screen and the store. ShowEquipPanel calls it when
	/// building the screen, and UnloadEquipStoreImages drops the references again.
	/// </summary>
	void LoadEquipImages()
	{
		imgEquipCoinsBoard = (Texture2D)Resources.Load("Image960/Equip/Coins底",typeof(Texture2D));
		imgEquipButtonBoard = (Texture2D)Resources.Load("Image960/Equip/按键底",typeof(Texture2D));
		imgEquipLeftBoard = (Texture2D)Resources.Load("Image960/Equip/左",typeof(Texture2D));
		imgEquipCommBG = (Texture2D)Resources.Load("Image960/Equip/中-1",typeof(Texture2D));
		imgEquipGunBG = (Texture2D)Resources.Load("Image960/Equip/中-2",typeof(Texture2D));
		imgEquipBottomBG = (Texture2D)Resources.Load("Image960/Equip/中-3",typeof(Texture2D));
		imgEquipSpaceGunChargerBG = (Texture2D)Resources.Load("Image960/Equip/充电项",typeof(Texture2D));
		imgEquipTopSecretBG = (Texture2D)Resources.Load("Image960/Equip/中-4",typeof(Texture2D));
		imgEquipCoinIcon = (Texture2D)Resources.Load("Image960/Equip/金币",typeof(Texture2D));
		
		imgEquipUpgradedBar = (Texture2D)Resources.Load("Image960/Equip/升级条",typeof(Texture2D));
		imgEquipBtnBuy1 = (Texture2D)Resources.Load("Image960/Equip/equip-buy-1",typeof(Texture2D));
		imgEquipBtnBuy2 = (Texture2D)Resources.Load("Image960/Equip/equip-buy-2",typeof(Texture2D));
		imgEquipBtnBuy3 = (Texture2D)Resources.Load("Image960/Equip/equip-buy-3",typeof(Texture2D));
		imgEquipBtnUpgrade1 = (Texture2D)Resources.Load("Image960/Equip/upgrade-1",typeof(Texture2D));
		imgEquipBtnUpgrade2 = (Texture2D)Resources.Load("Image960/Equip/upgrade-2",typeof(Texture2D));
		imgEquipBtnUpgrade3 = (Texture2D)Resources.Load("Image960/Equip/upgrade-3",typeof(Texture2D));
		imgEquipBtnRelease1 = (Texture2D)Resources.Load("Image960/Equip/release-1",typeof(Texture2D));
		imgEquipBtnRelease2 = (Texture2D)Resources.Load("Image960/Equip/release-2",typeof(Texture2D));
		imgEquipBtnStore1 = (Texture2D)Resources.Load("Image960/Equip/store-1",typeof(Texture2D));
		imgEquipBtnStore2 = (Texture2D)Resources.Load("Image960/Equip/store-2",typeof(Texture2D));
		imgEquipBtnBack1 = (Texture2D)Resources.Load("Image960/Equip/back-1",typeof(Texture2D));
		imgEquipBtnBack2 = (Texture2D)Resources.Load("Image960/Equip/back-2",typeof(Texture2D));
		
		imgStoreBG1 = (Texture2D)Resources.Load("Image960/Equip/store-上",typeof(Texture2D));
		imgStoreBG2 = (Texture2D)Resources.Load("Image960/Equip/store-中",typeof(Texture2D));
		imgStoreBG3 = (Texture2D)Resources.Load("Image960/Equip/store-下",typeof(Texture2D));
		imgStoreBtnBuy1 = (Texture2D)Resources.Load("Image960/Equip/store-buy-1",typeof(Texture2D));
		imgStoreBtnBuy2 = (Texture2D)Resources.Load("Image960/Equip/store-buy-2",typeof(Texture2D));
		imgStoreBuyWaiting = (Texture2D)Resources.Load("Image960/Equip/等待图标",typeof(Texture2D));
		imgStoreFreeCoins1 = (Texture2D)Resources.Load("Image960/Equip/free coins-1",typeof(Texture2D));
		imgStoreFreeCoins2 = (Texture2D)Resources.Load("Image960/Equip/free coins-2",typeof(Texture2D));
		
		imgEquipQuestionMark = (Texture2D)Resources.Load("Image960/Equip/问号",typeof(Texture2D));
		imgEquipDoubleBounty = (Texture2D)Resources.Load("Image960/Equip/doublebounty",typeof(Texture2D));
	}
	
	/// <summary>
	/// Removes the equipment and store panels from the GUI and drops every widget and texture
	/// reference they used, so that Resources.UnloadUnusedAssets can free the textures. Afterwards
	/// ShowEquipPanel and ShowStorePanel rebuild from scratch because their panels are null.
	/// </summary>
	void UnloadEquipStoreImages()
	{
		if(equipPanel != null)
		{
			gui2D.RemoveWidget(equipPanel);
		}
		equipPanel = null;
		equipCoinsPanel = null;
		equipTotalCoins = null;
		equipCoinsBoard = null;
		equipBottomPanel = null;
		equipLeftBoard = null;
		equipRightBoard = null;
		equipDragPanel = null;
		armorLevel = null;
		armorLevelUpgrade = null;
		armorLevelUpgradeCoinIcon = null;
		armorLevelUpgradeCoins = null;
		missileLoadingTimeLevel = null;
		missileLoadingTimeLevelUpgrade = null;
		missileLoadingTimeLevelUpgradeCoinIcon = null;
		missileLoadingTimeLevelUpgradeCoins = null;
		missileStationLevel = null;
		missileStationLevelUpgrade = null;
		missileStationLevelUpgradeCoinIcon = null;
		missileStationLevelUpgradeCoins = null;
		toolboxNumber = null;
		toolboxBuy = null;
		toolboxBuyCoinIcon = null;
		toolboxBuyCoins = null;
		toolboxStationLevel = null;
		toolboxStationUpgrade = null;
		toolboxStationUpgradeCoinIcon = null;
		toolboxStationUpgradeCoins = null;
		doubleBountyBuy = null;
		doubleBountyTime = null;
		
		helpDoubleBounty = null;
		helpArmorLevel = null;
		helpMissileLoadingTime = null;
		helpMissileSlots = null;
		helpToolNumber = null;
		helpToolSlots = null;
		helpBulletDamage = null;
		helpBulletSpeed = null;
		helpGunCooler = null;
		helpPanel = null;
		
		
		gunBuy = null;
		gunPrice = null;
		gunCoinIcon = null;
		gunBulletDamageLevelUpgrade = null;
		gunBulletDamageLevelUpgradeCoins = null;
		gunBulletDamageLevelUpgradeCoinIcon = null;
		
		gunCoolerLevelUpgrade = null;
		gunCoolerLevelUpgradeCoins = null;
		gunCoolerLevelUpgradeCoinIcon = null;
		
		gunBulletSpeedLevelUpgrade = null;
		gunBulletSpeedLevelUpgradeCoins = null;
		gunBulletSpeedLevelUpgradeCoinIcon = null;
		
		gunStabilityLevelUpgrade = null;
		gunStabilityLevelUpgradeCoins = null;
		gunStabilityLevelUpgradeCoinIcon = null;
		
		gunBulletDamageLevel = null;
		gunCoolerLevel = null;
		gunBulletSpeedLevel = null;
		gunStabilityLevel = null;
		
		spaceGunPanel = null;	
		topSecretPanel = null;
		topSecretUnlock = null;
		
		equipBottomBG = null;
		equipBuyCoin = null;
		equipBack = null;
		
		imgEquipCoinsBoard = null;
		imgEquipButtonBoard = null;
		imgEquipLeftBoard = null;
		imgEquipCommBG = null;
		imgEquipGunBG = null;
		imgEquipBottomBG = null;
		imgEquipSpaceGunChargerBG = null;
		imgEquipTopSecretBG = null;
		imgEquipCoinIcon = null;
		imgEquipUpgradedBar = null;
		imgEquipBtnBuy1 = null;
		imgEquipBtnBuy2 = null;
		imgEquipBtnBuy3 = null;
		imgEquipBtnUpgrade1 = null;
		imgEquipBtnUpgrade2 = null;
		imgEquipBtnUpgrade3 = null;
		imgEquipBtnRelease1 = null;
		imgEquipBtnRelease2 = null;
		imgEquipBtnStore1 = null;
		imgEquipBtnStore2 = null;
		imgEquipBtnBack1 = null;
		imgEquipBtnBack2 = null;
		imgEquipHelpPanel = null;
		imgEquipQuestionMark = null;
		imgEquipDoubleBounty = null;
		
		if(storePanel != null)
		{
			gui2D.RemoveWidget(storePanel);
		}
		storePanel = null;
		storeTotalCoins = null;
		
		storeBtnBack = null;
		storeDragPanel = null;
		storeBtnBuy = null;
		imgStoreBG1 = null;
		imgStoreBG2 = null;
		imgStoreBG3 = null;
		imgStoreBtnBuy1 = null;
		imgStoreBtnBuy2 = null;
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Runs once the doors are shut. It destroys the wall and drops the face arrays and wall
	/// textures so their assets can be unloaded before the next level loads. After this call no
	/// wall code may run, which Update guarantees by loading the level before reaching it.
	/// </summary>
	void PreUnloadResource()
	{
		side = null;
		sideCover = null;
		sideTitleShadow = null;
		sideDescriptionShadow = null;
		title = null;
		description = null;
		Destroy(wall.gameObject);
		wall = null;
		
		sceneTextures = null;
		missionTextures = null;
		
		Resources.UnloadUnusedAssets();
	}
}
