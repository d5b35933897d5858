// The war room: doors, the mission wall, its prompts, the gun picker, the equip panel and the store.
// The wall is 3D (not drawn by the GUI): it is read from the scene's objects. The equip list's
// backgrounds get sizes that fit the rows placed on them (the art is 64x64 placeholders).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class WarRoomTests
{
	GameRun game;
	Config config;
	WarRoom room;

	/// <summary>The war room with the doors open; setup runs on the loaded config before Start.</summary>
	void Open(Action<Config> setup = null, int height = 640, RuntimePlatform platform = RuntimePlatform.Android)
	{
		game = new GameRun("WarRoom", platform);
		// Tests that tap rows far down the equip list pass 3000 here; the other tests keep 640.
		Runtime.ScreenHeight = height;
		// Each pair is a texture name under Image960/Equip and the height it is given; every one
		// is made 960 wide, so the list's row positions depend on these five heights.
		foreach (var art in new[] { ("中-1", 900), ("doublebounty", 130), ("中-2", 580), ("中-4", 170), ("中-3", 100) })
			((Texture2D)Resources.Load("Image960/Equip/" + art.Item1)).Resize(960, art.Item2);
		config = Config.GetInstance();
		// The panel stays closed until a test taps arms-1, so each test opens it itself.
		config.showEquipPanelAtStart = false;
		// Setup runs after the flag above is set, so a test can still override it.
		setup?.Invoke(config);
		room = UnityEngine.Object.FindObjectOfType<WarRoom>();
		// Forty frames passes the point where the doors are gone, which the door test places
		// between frame 12 and frame 37.
		game.Frames(40);
	}

	/// <summary>
	/// One frame after the tap lets the GUI handle it before a test asserts.
	/// </summary>
	void Tap(float x, float y) { Commands.Tap(x, y); game.Frames(1); }
	/// <summary>A tap on a button of the equip list at its place in the list (list at the top).</summary>
	void TapRow(float x, float y) { Tap(480 + x + 32, y + 32); }
	void Key() { Device.PressKey(KeyCode.Escape); game.Frames(1); }
	/// <summary>
	/// Needs an exact match, while Shows strips spaces from both sides and accepts a substring.
	/// </summary>
	bool Label(string text) { return Commands.Drawing().Any(d => d.text == text); }
	bool Shows(string text) { return Commands.Drawing().Any(d => d.text != null && d.text.Replace(" ", "").Contains(text.Replace(" ", ""))); }
	int Count(string texture) { return GUIRecord.Draws.Count(d => d.texture == texture); }
	/// <summary>
	/// Single throws unless exactly one of the six sides has self-illumination 1.
	/// </summary>
	int Front() { return Enumerable.Range(0, 6).Single(i => room.side[i].renderer.material.GetFloat("_SelfIllumination") == 1); }
	/// <summary>
	/// Builds "texture|title", adding "|cover" or "|done" for active overlays;
	/// "WarroomBG/TopSecret|" means an empty title with neither mark.
	/// </summary>
	string Face(int i) { return room.side[i].renderer.material.mainTexture.name + "|" + room.title[i].text + (room.sideCover[i].active ? "|cover" : "") + (room.sideCompleted[i].active ? "|done" : ""); }
	/// <summary>
	/// Each step is a slow 320-pixel horizontal drag (700 to 380 for a positive count) followed by
	/// 30 frames to settle; a positive count moves the front face index up by one per step.
	/// </summary>
	void Turn(int faces) { for (int i = 0; i < Math.Abs(faces); i++) { Commands.Drag(540 + 160 * Math.Sign(faces), 320, 540 - 160 * Math.Sign(faces), 320, 30); game.Frames(30); } }
	void TapStart() { Tap(480, 576); }

	[Fact]
	public void DoorsOpenAfterHalfASecondTakingNoInputTillThenAndMenuClosesThemIntoStart()
	{
		// Builds its own run instead of calling Open so the doors can be checked from the first
		// frame.
		game = new GameRun("WarRoom");
		Config.GetInstance().showEquipPanelAtStart = false;
		game.Frames(1);
		// This tap comes while the doors are still shut; the check that back-1 is not drawn shows
		// it opened nothing.
		game.TapOn("Image960/WarRoom/arms-1");
		game.Frames(11);
		// After 12 frames the doors still sit at x 0; 25 frames later they are gone.
		Assert.Equal(0, game.Drawn("Image960/WarRoom/门-1").x);
		Assert.False(game.IsDrawn("Image960/Equip/back-1"));
		game.Frames(25);
		Assert.False(game.IsDrawn("Image960/WarRoom/门-1"));

		// The coins are changed just before leaving, so the reload below shows the value saved on
		// the way to Start.
		Config.GetInstance().m_coins = 77;
		game.TapOn("Image960/WarRoom/menu-1");
		game.Frames(24);
		Assert.Equal("Start", Runtime.CurrentScene);
		GameRun.ForgetGameState();
		Assert.Equal(77, Config.GetInstance().m_coins);
	}

	[Fact]
	public void WallTurnsWithTheFingerSnapsToAFaceAndFlingsOn()
	{
		// Missions 0 and 1 are completed, which marks the Training face and the Mission 1 face as
		// done.
		Open(c => { c.m_lastEarthMissionUnlocked = 4; c.missionCompleted[0] = c.missionCompleted[1] = 1; });
		Assert.Equal(1, Front());
		Assert.Equal("WarroomBG/mission-中午|Training|done", Face(1));
		Assert.Equal("WarroomBG/TopSecret|", Face(0));
		Assert.Equal("WarroomBG/mission-黄昏|Mission 1|done", Face(2));
		Assert.True(room.sideTitleShadow[1].active && !room.sideTitleShadow[0].active);

		Turn(1);
		Assert.Equal(2, Front());
		Assert.Equal("WarroomBG/mission-中午|Mission 2", Face(3));
		// Face 2 in front means the wall is at -60 degrees; the later check at face 4 gives -180,
		// so each face is 60 degrees apart.
		Assert.True(Quaternion.Angle(Quaternion.AngleAxis(-60, Vector3.up), room.wall.rotation) < 0.01f);

		// A fast 200-pixel drag in two steps flings the wall on by two faces, from 2 to 4.
		Commands.Drag(700, 320, 500, 320, 2);
		game.Frames(60);
		Assert.Equal(4, Front());
		Assert.Equal("WarroomBG/mission-雨天|Mission 3", Face(4));
		Assert.True(Quaternion.Angle(Quaternion.AngleAxis(-180, Vector3.up), room.wall.rotation) < 0.01f);
		Turn(1);
		Assert.Equal("WarroomBG/mission-多云|Mission 4", Face(5));
		// Face 0 no longer shows TopSecret; it now carries a covered face with no title.
		Assert.Equal("WarroomBG/mission-黄昏||cover", Face(0));
	}

	[Fact]
	public void StartOnAFaceShowsItsPromptOrSavesAndLoadsPlay()
	{
		// With these settings the face one turn on is locked and its prompt asks for a rank.
		Open(c => { c.m_lastEarthMissionUnlocked = 2; c.m_level = 2; });
		Turn(1);
		TapStart();
		Assert.True(Shows("MISSION LOCKED") && Shows("Rank up to First Lieutenant"));
		game.TapOn("Image960/MessageBox/OK-1");
		Assert.False(Shows("MISSION LOCKED"));

		Turn(1);
		// A tap on the middle of the wall works like the start button here.
		Tap(480, 320);
		Assert.True(Shows("TOP SECRET"));
		game.TapOn("Image960/MessageBox/yes-1");
		game.Frames(1);
		Assert.False(Shows("TOP SECRET"));
		// release-1 sits at 2770 in the list, plus 60, and the list is scrolled up by 2400, so it
		// is drawn at 430.
		Assert.Equal(2770 + 60 - 2400, game.Drawn("Image960/Equip/release-1").y);
		game.TapOn("Image960/Equip/back-1");
		game.Frames(1);

		Turn(1);
		Tap(480, 320);
		// m_level is set to 0 as soon as the face is tapped, before the scene changes.
		Assert.Equal(0, config.m_level);
		// Waits up to 30 frames for the loading art; the doors are shut at x 0 while the scene is
		// still WarRoom, and Play follows one frame later.
		for (int i = 0; i < 30 && !game.IsDrawn("Image960/Other/Loading"); i++) game.Frames(1);
		Assert.Equal(0, game.Drawn("Image960/WarRoom/门-1").x);
		Assert.Equal("WarRoom", Runtime.CurrentScene);
		game.Frames(1);
		Assert.Equal("Play", Runtime.CurrentScene);
		GameRun.ForgetGameState();
		Assert.Equal(0, Config.GetInstance().m_level);
	}

	[Fact]
	public void EndlessFacesShowSceneArtAndStartTheScene()
	{
		Open(c => { c.endlessMode = true; c.m_lastEarthScenesUnlocked = 1; c.m_scene = 0; });
		Assert.Equal("WarroomBG/正午|", Face(1));
		Assert.Equal("WarroomBG/TopSecret|", Face(0));
		// Endless faces draw no completed marks and no title or description shadows.
		Assert.True(room.sideCompleted.Concat(room.sideTitleShadow).Concat(room.sideDescriptionShadow).All(g => !g.active));
		Turn(1);
		Assert.Equal("WarroomBG/阴天||cover", Face(3));
		Turn(1);
		TapStart();
		Assert.True(Shows("SCENE LOCKED") && Shows("You must rank up to First Lieutenant"));
		game.TapOn("Image960/MessageBox/OK-1");
		// Turns back to the unlocked face, and starting it sets m_scene to 1.
		Turn(-1);
		TapStart();
		Assert.Equal(1, config.m_scene);
	}

	[Fact]
	public void AndroidBackClosesTheStoreThenTheEquipPanelThenGoesBackToStart()
	{
		Open();
		game.TapOn("Image960/WarRoom/arms-1");
		game.TapOn("Image960/Equip/store-1");
		game.Frames(1);
		// The first Escape closes only the store, the second closes the equip panel, and the third
		// leaves for Start after 24 frames.
		Key();
		Assert.False(game.IsDrawn("Image960/Equip/store-上"));
		Assert.True(game.IsDrawn("Image960/Equip/back-1"));
		Key();
		Assert.False(game.IsDrawn("Image960/Equip/back-1"));
		Key();
		game.Frames(24);
		Assert.Equal("Start", Runtime.CurrentScene);
	}

	[Fact]
	public void GunPickerOpensPicksABoughtGunAndClosesOnAnyTap()
	{
		Open(c => c.m_gunTypesBought[1] = 1);
		float arrowY = game.Drawn("Image960/Other/TutorialArrow").y;
		game.Frames(3);
		// The tutorial arrow moves on its own, so its y changes within three frames.
		Assert.NotEqual(arrowY, game.Drawn("Image960/Other/TutorialArrow").y);
		Tap(822, 44);
		game.Frames(10);
		Assert.False(game.IsDrawn("Image960/Other/TutorialArrow"));
		Assert.True(config.m_gunSelectPanelOpenedOnce);
		// While the picker is open, the second gun's button is drawn 60.8 below the first, checked
		// to one decimal place.
		Assert.Equal(game.Drawn("Image960/WarRoom/枪1-2").y + 60.8f, game.Drawn("Image960/WarRoom/枪2-1").y, 1);
		Tap(822, 105);
		game.Frames(10);
		Assert.Equal(1, config.m_gunType);
		// After a pick the picker collapses, and both gun buttons share one y again.
		Assert.Equal(game.Drawn("Image960/WarRoom/枪1-1").y, game.Drawn("Image960/WarRoom/枪2-1").y);
		Tap(822, 44);
		game.Frames(10);
		// A tap away from the picker closes it and leaves the gun type unchanged.
		Tap(100, 100);
		game.Frames(10);
		Assert.Equal(1, config.m_gunType);
		Assert.Equal(game.Drawn("Image960/WarRoom/枪1-1").y, game.Drawn("Image960/WarRoom/枪2-1").y);
		GameRun.ForgetGameState();
		Assert.Equal(1, Config.GetInstance().m_gunType);
	}

	[Fact]
	public void ASpaceMissionCoversThePickerWithTheSpaceGun()
	{
		Open(c => c.m_gunTypesBought[1] = 1);
		Assert.False(game.IsDrawn("Image960/WarRoom/枪4-1"));
		Turn(-1);
		// Turning to face 0 draws the space gun over the picker and hides the arrow.
		Assert.True(game.IsDrawn("Image960/WarRoom/枪4-1") && !game.IsDrawn("Image960/Other/TutorialArrow"));
		Tap(822, 44);
		game.Frames(10);
		// The picker does not open here, so the opened-once flag stays false.
		Assert.False(config.m_gunSelectPanelOpenedOnce);
	}

	[Fact]
	public void EquipPurchasesPayThroughConfigAndRefreshTheirRows()
	{
		Open(c => { c.m_coins = 100000; c.m_gunTypeUnlocked = 1; }, 3000);
		Assert.True(Label("9"));
		game.TapOn("Image960/WarRoom/arms-1");
		Assert.Equal(0, Count("Image960/Equip/升级条"));
		string[] refreshed = { "15000", "12000", "8000", "1800", "Space Gun" };
		Assert.DoesNotContain(refreshed, Shows);
		// Twelve taps are made, while the expected coin sum below subtracts ten prices.
		foreach (var b in new[] { (175, 175), (175, 340), (175, 475), (175, 640), (175, 780), (175, 940), (180, 1210), (180, 1350), (180, 1490), (210, 1650), (180, 1790), (190, 2830) })
			TapRow(b.Item1, b.Item2);
		Assert.Equal(100000 - 2000 - 1000 - 2000 - 500 - 1000 - 1200 - 150 - 5000 - 1000 - 20000, config.m_coins);
		Assert.Equal(new[] { 1, 1, 1, 6, 1, 1, 1, 1, 1 }, new[] { config.m_armorLevel, config.m_missileLoadLevel, config.m_missileSlots, config.m_toolNumber, config.m_toolSlots,
			config.m_bulletDamageLevels[0], config.m_bulletSpeedLevels[0], config.m_gunBarrelCoolerLevels[0], config.m_bulletDamageLevels[1] });
		Assert.True(config.doubleBountyStarted && config.m_gunTypesBought[1] == 1 && config.m_topSecretUnlocked);
		// Eight upgrade bars appear where there were none before the purchases.
		Assert.Equal(8, Count("Image960/Equip/升级条"));
		Assert.All(refreshed, t => Assert.True(Shows(t), t));
		Assert.False(game.IsDrawn("Image960/Equip/release-1"));
		Assert.True(game.IsDrawn("Image960/Equip/equip-buy-3"));
		game.TapOn("Image960/Equip/back-1");
		game.Frames(1);
		Assert.True(Label("13"));

		config.m_coins = 100;
		game.TapOn("Image960/WarRoom/arms-1");
		TapRow(175, 175);
		// With only 100 coins the armor tap shows the prompt and leaves the armor level at 1.
		Assert.True(Shows("You don't have enough coins"));
		Assert.Equal(1, config.m_armorLevel);
		game.TapOn("Image960/MessageBox/yes-1");
		game.Frames(1);
		// Answering yes opens the store and closes the prompt.
		Assert.True(game.IsDrawn("Image960/Equip/store-上") && !Shows("You don't have enough coins"));
	}

	[Fact]
	public void HelpBubblesCloseOnTheNextTouchAndTheListDragsAndFlingsInRange()
	{
		Open(c => c.m_coins = 100000);
		game.TapOn("Image960/WarRoom/arms-1");
		// The help bubble opens; the next touch lands on the armor button but only closes the
		// bubble, so the armor level stays 0.
		Tap(288, 166);
		Assert.True(Shows("Upgrade armor level to reduce the"));
		Tap(687, 207);
		Assert.False(Shows("Upgrade armor level to reduce the"));
		Assert.Equal(0, config.m_armorLevel);

		// A drag that starts on a buy button scrolls the list rather than buying.
		Commands.Drag(687, 207, 687, 107, 10);
		Assert.Equal(0, config.m_armorLevel);
		Assert.Equal(75, game.Drawn("Image960/Equip/upgrade-1").y, 1);

		Commands.Drag(480, 500, 480, 200, 3);
		float released = game.Drawn("Image960/Equip/中-1").y;
		// The earlier 100-pixel drag plus this 300-pixel one leaves the list's top at -400; within
		// 10 more frames the fling carries it past -600.
		Assert.Equal(-400, released, 1);
		game.Frames(10);
		Assert.True(game.Drawn("Image960/Equip/中-1").y < released - 200);
		for (int i = 0; i < 6; i++) { Commands.Drag(480, 500, 480, 100, 2); game.Frames(20); }
		// Repeated flings stop at a scroll of 2400, so 中-3 rests at 2940 - 2400 = 540.
		Assert.Equal(2940 - 2400, game.Drawn("Image960/Equip/中-3").y, 1);
		for (int i = 0; i < 6; i++) { Commands.Drag(480, 100, 480, 500, 2); game.Frames(20); }
		// Flinging back the other way stops at 0.
		Assert.Equal(0, game.Drawn("Image960/Equip/中-1").y);
	}

	[Fact]
	public void DoubleBountyCountsDownAndCanBeBoughtAgainWhenItEnds()
	{
		Open(c => c.m_coins = 5000, 3000);
		game.TapOn("Image960/WarRoom/arms-1");
		TapRow(175, 940);
		// The timer begins at 01:59:59 once double bounty is bought.
		Assert.True(Shows("01:59:59") && game.IsDrawn("Image960/Equip/equip-buy-3"));
		// Moves the start time so that 5 seconds remain; one frame later the timer shows 00:00:04.
		config.m_doubleBountyStartTime = DateTime.Now.AddSeconds(-config.doubleBountyTime + 5);
		game.Frames(1);
		Assert.True(Shows("00:00:04"));
		// Puts the start one second past the end, which shows 00:00:00 and clears the flag.
		config.m_doubleBountyStartTime = DateTime.Now.AddSeconds(-config.doubleBountyTime - 1);
		game.Frames(1);
		Assert.True(Shows("00:00:00") && !config.doubleBountyStarted);
		TapRow(175, 940);
		// The second purchase charges 1200 again.
		Assert.Equal(5000 - 2 * 1200, config.m_coins);
	}

	[Fact]
	public void AGunFullyUpgradedReportsItsAchievementWithASlidingPanel()
	{
		Open(c => { c.m_coins = 1000; c.m_bulletDamageLevels[0] = c.m_bulletSpeedLevels[0] = 3; c.m_gunBarrelCoolerLevels[0] = 2; }, 3000);
		game.TapOn("Image960/WarRoom/arms-1");
		// Gun 0 starts at levels 3, 3 and 2; this row completes its upgrades and records
		// FullUpgradeGun1.
		TapRow(180, 1490);
		Assert.Equal(1, config.m_achievementAchieved[(int)MyAchievement.FullUpgradeGun1]);
		string icon = "Image960/Achievement/成就-轻机枪升级";
		float y = game.Drawn(icon).y;
		game.Frames(15);
		// The achievement icon slides down, then is gone 90 frames later.
		Assert.True(game.Drawn(icon).y > y);
		game.Frames(90);
		Assert.False(game.IsDrawn(icon));
	}

	[Fact]
	public void StoreListsThePlatformsPackagesAndBackClosesIt()
	{
		foreach (var p in new[] { (RuntimePlatform.Android, 5), (RuntimePlatform.IPhonePlayer, 7) })
		{
			Open(null, 640, p.Item1);
			game.TapOn("Image960/WarRoom/arms-1");
			game.TapOn("Image960/Equip/store-1");
			game.Frames(1);
			// Android lists five packages and iPhone seven; "1,200 Coins" appears only on iPhone.
			Assert.Equal(p.Item2, Count("Image960/Equip/store-buy-1"));
			Assert.True(Shows("1,200 Coins") == (p.Item2 == 7) && Shows("8,000 Coins") && Shows("This package cost 4.99 USD."));
		}
		Open();
		game.TapOn("Image960/WarRoom/arms-1");
		game.TapOn("Image960/Equip/store-1");
		game.Frames(1);
		// A tap at (480, 584) closes the store.
		Tap(480, 584);
		Assert.False(game.IsDrawn("Image960/Equip/store-上"));
	}

	[Fact]
	public void ASpaceMissionsCompletedMarkStaysOnItsOwnFaceWhileEarthMissionsAreLocked()
	{
		Open(c => { c.m_lastEarthMissionUnlocked = 13; c.m_topSecretUnlocked = true; c.missionCompleted[17] = 1; c.m_level = 15; });
		Assert.Equal("WarroomBG/mission-太空01|Space Mission 1|done", Face(4));
		Assert.Equal("WarroomBG/mission-太空02|Space Mission 2", Face(5));
		Turn(1);
		// Face 0 reuses the first space mission's texture for Space Mission 3 but does not carry
		// face 4's done mark.
		Assert.Equal("WarroomBG/mission-太空01|Space Mission 3", Face(0));
	}
}
