/*
 * Drives the start flow and main menu through GameRun: each test builds a new run on a chosen
 * scene and platform, steps frames so the menu draws, then taps textures by name and checks the
 * scene it moved to, the Config flags it set or the native calls printed to Output. Every GameRun
 * clears the game's singletons, so a test can start a second run midway and get a new Config.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void LoadingShowsTheSplashOverTheScreenThenLoadsTheMenu()
	{
		GameRun game = new GameRun();
		game.Frames(1);
		// The loading scene's first frame draws the splash over the whole 960x640 screen that
		// GameRun sets up and has already switched to Start.
		Assert.Equal(new Rect(0, 0, 960, 640), game.Drawn("Image960/KWSplashLandscape_960"));
		Assert.Equal("Start", Runtime.CurrentScene);
		game.Frames(1);
		Assert.True(game.IsDrawn("Image960/MainMenu/mission-1"));
	}

	[Fact]
	public void MissionStartsStoryModeBehindTheLoadingPanel()
	{
		GameRun game = new GameRun("Start");
		// Set to true first, so the check after the tap shows that the mission button cleared the
		// flag.
		Config.GetInstance().endlessMode = true;
		game.Frames(2);
		game.TapOn("Image960/MainMenu/mission-1");
		Assert.False(Config.GetInstance().endlessMode);
		Assert.True(game.IsDrawn("Image960/Other/Loading"));
		Assert.Equal("WarRoom", Runtime.CurrentScene);
	}

	[Fact]
	public void EndlessWaitsForTheTrainingMission()
	{
		GameRun game = new GameRun("Start");
		game.Frames(2);
		// With no mission completed the endless button is drawn as endless-3 and a tap leaves the
		// scene as it was; once the first mission is marked completed it is drawn as endless-1 and
		// a tap starts endless mode.
		game.TapOn("Image960/MainMenu/endless-3");
		Assert.Equal("Start", Runtime.CurrentScene);

		game = new GameRun("Start");
		Config.GetInstance().missionCompleted[0] = 1;
		game.Frames(2);
		game.TapOn("Image960/MainMenu/endless-1");
		Assert.True(Config.GetInstance().endlessMode);
		Assert.Equal("WarRoom", Runtime.CurrentScene);
	}

	[Fact]
	public void MoreOpensTheMoreGamesPageInTheWebView()
	{
		GameRun game = new GameRun("Start");
		game.Frames(2);
		game.TapOn("Image960/MainMenu/more-1");
		Assert.True(game.Printed("[android] webViewOpenURL(\"http://www.gamestudio.example/moregames-a/index.php\", 640)"));
	}

	[Fact]
	public void AndroidBackStopsBillingAndQuits()
	{
		GameRun game = new GameRun("Start");
		game.Frames(2);
		// One frame after the Escape key press, the menu has stopped billing and asked the runtime
		// to quit.
		Device.PressKey(KeyCode.Escape);
		game.Frames(1);
		Assert.True(game.Printed("[android] stopInAppBilling()"));
		Assert.True(Runtime.QuitRequested);
	}

	[Fact]
	public void PromotionButtonOnlyOnChineseIOS()
	{
		// The button needs both iOS and Chinese: the first run keeps GameRun's default English,
		// and the second sets Chinese after construction but before any frame runs.
		GameRun game = new GameRun("Start", RuntimePlatform.IPhonePlayer);
		game.Frames(2);
		Assert.False(game.IsDrawn("Image960/Other/限免视频70"));

		game = new GameRun("Start", RuntimePlatform.IPhonePlayer);
		Runtime.Language = SystemLanguage.Chinese;
		game.Frames(2);
		game.TapOn("Image960/Other/限免视频70");
		Assert.Contains(game.Output, l => l.Contains("webViewOpenURL(\"http://c.apple.shiwan.com/index/1732?from=Turret\""));
	}

	[Fact]
	public void PendingFreeCoinsAreCreditedOnceInOnePopup()
	{
		GameRun game = new GameRun("Start");
		Config config = Config.GetInstance();
		config.m_coins = 50;
		config.m_coins_tapjoy = 120;
		game.Frames(2);
		// 50 + 120 = 170: in the first frames the pending coins are moved into the balance, the
		// pending count is zeroed and one popup reports them.
		Assert.Equal(170, config.m_coins);
		Assert.Equal(0, config.m_coins_tapjoy);
		Assert.Contains(Commands.Drawing(), d => d.text == "got 120 free coins");

		// While that popup is open, newly pending coins wait: a frame later they are still 30 and
		// the balance is still 170.
		config.m_coins_tapjoy = 30;
		game.Frames(1);
		Assert.Equal(30, config.m_coins_tapjoy);

		game.TapOn("Image960/MessageBox/OK-1");
		Assert.DoesNotContain(Commands.Drawing(), d => d.text == "got 120 free coins");
		// Closing the popup credits the waiting coins at once, 170 + 30 = 200, and the next frame
		// shows a popup for them; the store file exists afterwards.
		Assert.Equal(200, config.m_coins);
		game.Frames(1);
		Assert.Contains(Commands.Drawing(), d => d.text == "got 30 free coins");
		Assert.True(KWConfig.ConfigFileExist("AirShooter.store"));
	}
}
