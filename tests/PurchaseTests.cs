/*
 * Buys coin packages from the war room store on Android and iOS through GameRun: the war room
 * needs 60 frames before its Store button works, TapBuy taps the chosen Buy button in draw order,
 * and each purchase is checked by the native call printed, the waiting icon that shows until the
 * answer comes a frame later, and the coin balance. Answers are unpaid unless a test sets the
 * Android billing flag or calls the native hook that makes the iOS store pay. The last test checks
 * the native message format on its own.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PurchaseTests
{
	/// <summary>
	/// The native hook that sets whether the iOS store answers a purchase as paid.
	/// </summary>
	[DllImport("__Internal")] static extern void KWStandIn_SetStoreKitPays(int pays);

	const string Waiting = "Image960/Equip/等待图标";

	/// <summary>The war room opens on the equip panel; once the doors are open, Store opens the store.</summary>
	static void OpenStore(GameRun game)
	{
		game.Frames(60);
		game.TapOn("Image960/Equip/store-1");
		game.Frames(1);
	}

	/// <summary>Taps Buy on the store's row of that package.</summary>
	static void TapBuy(int package)
	{
		foreach (GUIRecord.Draw d in GUIRecord.Draws)
			if (d.texture == "Image960/Equip/store-buy-1" && package-- == 0) { Commands.Tap(d.rect.center.x, d.rect.center.y); return; }
		throw new Xunit.Sdk.XunitException("no Buy drawn for that package");
	}

	[Fact]
	public void AndroidBuyWaitsThenTheUnpaidAnswerKeepsTheCoins()
	{
		GameRun game = new GameRun("WarRoom");
		OpenStore(game);
		int coins = Config.GetInstance().m_coins;
		TapBuy(1);
		Assert.True(game.Printed("[android] initInAppBilling(\"YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY\")"));
		Assert.True(game.Printed("[android] purchaseItem(\"kwtcd.coinpackage4\")"));
		Assert.True(game.IsDrawn(Waiting));
		game.Frames(1);
		Assert.False(game.IsDrawn(Waiting));
		Assert.Equal(coins, Config.GetInstance().m_coins);
	}

	[Fact]
	public void AndroidPaidAnswerCreditsThePackageAndSaves()
	{
		GameRun game = new GameRun("WarRoom");
		OpenStore(game);
		AndroidBilling.PaysForTests = true;
		int coins = Config.GetInstance().m_coins;
		TapBuy(1);
		game.Frames(1);
		Assert.False(game.IsDrawn(Waiting));
		// Two paid buys of package 1: 2 * 999 = 1998 cents in the logged event, coins up by 48000
		// in all, and the first-time event logged only once.
		TapBuy(1);
		game.Frames(1);
		Assert.Equal(coins + 48000, Config.GetInstance().m_coins);
		Assert.Single(game.Output.FindAll(l => l.Contains("(\"BuyCoinFirstTime\")")));
		Assert.True(game.Printed("[android] flurryLogEventWithParams(\"BuyCoins\", \"##Price##9.99##TotalMoneyCents##1998##\")"));

		// A new start on the same data folder reads the saved balance and money total back.
		new GameRun("Start", dataPath: game.DataPath);
		Assert.Equal(coins + 48000, Config.GetInstance().m_coins);
		Assert.Equal(1998, GameRun.Get<int>(Config.GetInstance(), "totalMoneyCents"));
	}

	[Fact]
	public void BillingUnsupportedBuyShowsTheGooglePlayMessage()
	{
		GameRun game = new GameRun();
		// Set before the first frame; this run starts on Loading and reaches the war room through
		// the menu.
		AndroidBilling.BillingSupported = false;
		game.Frames(2);
		game.TapOn("Image960/MainMenu/mission-1");
		OpenStore(game);
		TapBuy(0);
		Assert.False(game.Output.Exists(l => l.Contains("purchaseItem")));
		Assert.False(game.IsDrawn(Waiting));
		Assert.Contains(Commands.Drawing(), d => d.text != null && d.text.StartsWith("GooglePlay is not available"));
	}

	[Fact]
	public void IOSBuyFailsUnpaidAndTheIconHides()
	{
		GameRun game = new GameRun("WarRoom", RuntimePlatform.IPhonePlayer);
		OpenStore(game);
		int coins = Config.GetInstance().m_coins;
		TapBuy(1);
		// On iOS the same row buys its own product id with quantity 1, and the unpaid answer comes
		// back as a message with TransactionState 3.
		Assert.True(game.Printed("[ios] KWAppleIAP_PurchaseProduct(\"com.brivaren.airshooter.IAPCoinPackage2\", 1)"));
		Assert.True(game.IsDrawn(Waiting));
		game.Frames(1);
		Assert.True(game.Printed("[log] IAP message received: ##PurchaseProductResponse##TransactionState##3##ProductId##com.brivaren.airshooter.IAPCoinPackage2##"));
		Assert.False(game.IsDrawn(Waiting));
		Assert.Equal(coins, Config.GetInstance().m_coins);
	}

	[Fact]
	public void IOSPaidPurchaseCreditsThePackage()
	{
		GameRun game = new GameRun("WarRoom", RuntimePlatform.IPhonePlayer);
		OpenStore(game);
		KWStandIn_SetStoreKitPays(1);
		int coins = Config.GetInstance().m_coins;
		TapBuy(1);
		game.Frames(1);
		Assert.Equal(coins + 4000, Config.GetInstance().m_coins);
		Assert.False(game.IsDrawn(Waiting));
	}

	[Fact]
	public void NativeMessageRules()
	{
		KWNativeMessage m = new KWNativeMessage();
		// A message needs its closing separator and a non-empty id; "#_" in an id or value decodes
		// to "#", and an element with no value reads as null, as does one that is absent.
		Assert.False(m.Decode("##PurchaseProductResponse"));
		Assert.False(m.Decode("####ProductId##a##"));
		Assert.True(m.Decode("##A#_B##ProductId##x#_y##Valid##"));
		Assert.Equal("A#B", m.messageId);
		Assert.Equal("x#y", m.GetElement("ProductId"));
		Assert.Null(m.GetElement("Valid"));
		Assert.Null(m.GetElement("TransactionId"));
	}
}
