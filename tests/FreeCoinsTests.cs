/*
 * Checks the Tapjoy free-coins flow through GameRun. Earned points are spent into coins with a
 * popup, and points that arrive while that popup is open are kept as pending coins that survive a
 * reload. Ads show as they load, and the war room credits pending coins and opens the offers from
 * its store. Commands.Run feeds credits and native messages, while game.Printed and
 * Commands.Drawing read what was logged and drawn.
 */
using Xunit;

public class FreeCoinsTests
{
	[Fact]
	public void EarnedTapjoyPointsAreSpentAndSavedAsPendingCoins()
	{
		GameRun game = new GameRun("Start");
		Config config = Config.GetInstance();
		// Two frames connect with the placeholder app id, but nothing is spent while there are no
		// points.
		game.Frames(2);
		Assert.True(game.Printed("[tapjoy] RequestTapjoyConnect(\"YOUR_TAPJOY_APP_ID\")"));
		Assert.DoesNotContain(game.Output, l => l.StartsWith("[tapjoy] SpendTapPoints"));

		// 50 points are credited and the completion message is sent. Within three frames all 50
		// are spent, leaving a balance of 0, and are added to m_coins.
		Commands.Run("tapjoy-credit 50");
		Assert.True(game.Printed("[tapjoy] ShowDefaultEarnedCurrencyAlert()"));
		Commands.Run("send TapjoyGameObjectReceiver VideoAdComplete");
		game.Frames(3);
		Assert.True(game.Printed("[tapjoy] SpendTapPoints(50) balance 0"));
		Assert.Contains(Commands.Drawing(), d => d.text == "got 50 free coins");
		Assert.Equal(50, config.m_coins);

		// While that popup is open new points wait in m_coins_tapjoy, saved by the callback itself.
		Commands.Run("tapjoy-credit 30");
		Commands.Run("send TapjoyGameObjectReceiver VideoAdComplete");
		game.Frames(3);
		Assert.Equal(30, config.m_coins_tapjoy);
		// A new run on the same data path reads the config written during this run: 30 still
		// pending, and the earlier 50 coins.
		new GameRun("Start", dataPath: game.DataPath);
		Assert.Equal(30, Config.GetInstance().m_coins_tapjoy);
		Assert.Equal(50, Config.GetInstance().m_coins);
	}

	[Fact]
	public void TapjoyAdsShowAsSoonAsTheyLoad()
	{
		GameRun game = new GameRun("Start");
		game.Frames(2);
		foreach (string ad in new[] { "FullScreenAd", "DailyRewardAd", "DisplayAd" })
		{
			// Each ad's Loaded message must lead straight to its Show call, with no frame run in
			// between.
			Commands.Run("send TapjoyGameObjectReceiver " + ad + "Loaded");
			Assert.True(game.Printed("[tapjoy] Show" + ad + "()"));
		}
	}

	[Fact]
	public void WarRoomCreditsFreeCoinsAndItsStoreOpensTheOffers()
	{
		GameRun game = new GameRun("WarRoom");
		Config config = Config.GetInstance();
		// Pending coins set before any frame are moved into m_coins within 40 frames. This clears
		// the pending count and shows the popup.
		config.m_coins_tapjoy = 40;
		game.Frames(40);
		Assert.Contains(Commands.Drawing(), d => d.text == "got 40 free coins");
		Assert.Equal(40, config.m_coins);
		Assert.Equal(0, config.m_coins_tapjoy);
		// OK closes the popup; then the store's free coins button opens the offers.
		game.TapOn("Image960/MessageBox/OK-1");
		Assert.DoesNotContain(Commands.Drawing(), d => d.text == "got 40 free coins");

		game.TapOn("Image960/Equip/store-1");
		game.TapOn("Image960/Equip/free coins-1");
		Assert.True(game.Printed("[tapjoy] ShowOffers()"));
	}
}
