/*
 * Drives the game through GameRun and checks the analytics and social calls it prints: Flurry
 * sessions and event parameters, Umeng event names, the Chartboost interstitial, and Game Center
 * sign-in and reports. Each test starts a new GameRun on a scene, then calls game classes directly
 * or runs frames and taps. It reads the captured output lines by their channel prefix, such as
 * [android], [umeng] or [social]. Two runs in one test share a data path, so the second run reads
 * what the first saved.
 */
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	static FlurryParameter P(string name, string value) { return new FlurryParameter { name = name, value = value }; }

	[Fact]
	public void FlurryStartsOnceAndConfigsPurchasesLogTheirEvents()
	{
		GameRun game = new GameRun("Start");
		Config config = Config.GetInstance();
		// Exactly one startFlurrySession line may appear in the whole output, so this second start
		// must print nothing.
		KWFlurry.StartSession("other");
		Assert.Single(game.Output, l => l.Contains("startFlurrySession"));

		// The coins cover both upgrades. Each upgrade logs its new level as ##name##value## pairs,
		// and the damage upgrade also logs its gun type.
		config.m_coins = 10000;
		config.UpgradeArmorLevel();
		config.UpgradeBulletDamageLevel(1);
		Assert.True(game.Printed("[android] flurryLogEventWithParams(\"UpgradeArmorLevel\", \"##ArmorLevel##1##\")"));
		Assert.True(game.Printed("[android] flurryLogEventWithParams(\"UpgradeBulletDamageLevel\", \"##GunType##1##BulletDamageLevel##1##\")"));
		// With no coins the purchase fails and logs no BuyGun event.
		config.m_coins = 0;
		Assert.False(config.BuyGun(2));
		Assert.DoesNotContain(game.Output, l => l.Contains("\"BuyGun\""));
	}

	[Fact]
	public void FlurryPacksParametersEscapesHashesAndNeedsTheSession()
	{
		GameRun game = new GameRun("Start");
		// Hashes in parameter names and values become #_, while the event name keeps its own. So
		// a#b and #1 give ##a#_b###_1##, and the empty value of c leaves c####.
		KWFlurry.LogTimedEvent("Level#2", new[] { P("a#b", "#1"), P("c", "") });
		// An end call with no parameters prints the bare flurryEndTimedEvent call.
		KWFlurry.EndTimedEvent("Level", new FlurryParameter[0]);
		Assert.True(game.Printed("[android] flurryLogTimedEventWithParams(\"Level#2\", \"##a#_b###_1##c####\")"));
		Assert.True(game.Printed("[android] flurryEndTimedEvent(\"Level\")"));

		// Clears the private session flag by reflection. The next event must then be refused with
		// an error line instead of being sent.
		GameRun.SetStatic(typeof(KWFlurry), "sessionStarted", false);
		KWFlurry.LogEvent("Late");
		Assert.True(game.Printed("[log] Error: Flurry session not started!"));
		Assert.DoesNotContain(game.Output, l => l.Contains("Late"));
	}

	[Fact]
	public void MyUmengBuildsItsEventNames()
	{
		GameRun game = new GameRun("Start");
		// Numbers are appended to the names, so (Map, 2, Win, 3) gives Map2Win3. A trailing label
		// becomes a second argument, and three strings give the event name with a one-entry map.
		MyUmeng.LogEvent("Win", 3);
		MyUmeng.LogEvent("Map", 2, "Win", 3);
		MyUmeng.LogEventWithLabel("Lose", 4, "Gun2");
		MyUmeng.LogEventWithLabel("Map", 1, "Lose", 5, "Boss");
		MyUmeng.LogEvent("Buy", "gun", "2");
		Assert.True(game.Printed("[umeng] onEvent(\"Win3\")"));
		Assert.True(game.Printed("[umeng] onEvent(\"Map2Win3\")"));
		Assert.True(game.Printed("[umeng] onEvent(\"Lose4\", \"Gun2\")"));
		Assert.True(game.Printed("[umeng] onEvent(\"Map1Lose5\", \"Boss\")"));
		Assert.True(game.Printed("[umeng] onEvent(\"Buy\", {\"gun\": \"2\"})"));
	}

	[Fact]
	public void OldUserIsSentOnceAnalyticsHasStarted()
	{
		GameRun game = new GameRun("Start");
		// A first run on a fresh data path never sends OldUser. Saving here lets the next run on
		// the same path load this config.
		game.Frames(10);
		Assert.DoesNotContain("[umeng] onEvent(\"OldUser\")", game.Output);
		Config.GetInstance().SaveConfig();

		game = new GameRun("Start", dataPath: game.DataPath);
		// While the Umeng agent is marked as not started, OldUser is held back. Once isStart is
		// true, it goes out within 12 frames, and exactly once.
		MobclickAgent.isStart = false;
		game.Frames(15);
		Assert.DoesNotContain("[umeng] onEvent(\"OldUser\")", game.Output);
		MobclickAgent.isStart = true;
		game.Frames(12);
		Assert.Single(game.Output, l => l == "[umeng] onEvent(\"OldUser\")");
	}

	[Fact]
	public void MenuAndWarRoomShowTheChartboostInterstitial()
	{
		// Each scene shows the interstitial within its first frame.
		foreach (string scene in new[] { "Start", "WarRoom" })
		{
			GameRun game = new GameRun(scene);
			game.Frames(1);
			Assert.True(game.Printed("[android] chartBooostShowInterstitial()"));
		}
	}

	[Fact]
	public void GameCenterSignsInThenReportsOnIOSOnly()
	{
		// On iOS one frame signs in, then reports the already earned RankUp1 achievement at 100
		// percent and the highest endless score: exactly three social lines.
		GameRun game = new GameRun("Start", RuntimePlatform.IPhonePlayer);
		Config config = Config.GetInstance();
		config.m_achievementAchieved[(int)MyAchievement.RankUp1] = 1;
		config.m_endlessHighestScore = 1200;
		game.Frames(1);
		Assert.True(game.Printed("[social] Authenticate()"));
		Assert.True(game.Printed("[social] ReportProgress(\"com.brivaren.airshooter.achrankup1\", 100)"));
		Assert.True(game.Printed("[social] ReportScore(1200, \"com.brivaren.airshooter.lbhightestscore\")"));
		Assert.Equal(3, game.Output.FindAll(l => l.StartsWith("[social]")).Count);

		// On the default platform the run still signs in but reports nothing. Completing RankUp2
		// only marks it in the config.
		game = new GameRun("Start");
		Config.GetInstance().m_endlessHighestScore = 1200;
		game.Frames(1);
		MySocial.GetInstance().ReportAchievementCompleted(MyAchievement.RankUp2);
		Assert.Equal(1, Config.GetInstance().m_achievementAchieved[(int)MyAchievement.RankUp2]);
		Assert.Equal(new[] { "[social] Authenticate()" }, game.Output.FindAll(l => l.StartsWith("[social]")));
	}

	[Fact]
	public void WarRoomSignsInAndItsButtonsOpenTheGameCenterViews()
	{
		GameRun game = new GameRun("WarRoom");
		// The equip panel is kept closed at start; the taps below target the war room's own
		// buttons.
		Config.GetInstance().showEquipPanelAtStart = false;
		game.Frames(40);
		Assert.True(game.Printed("[social] Authenticate()"));
		// Both buttons draw only while pressed, over the frame 排行成就-1 (at 0.8 scale).
		Commands.Tap(90, 58);
		Assert.True(game.Printed("[social] ShowAchievementsUI()"));
		Commands.Tap(186, 58);
		Assert.True(game.Printed("[social] ShowLeaderboardUI()"));
	}
}
