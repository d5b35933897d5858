/*
 * Checks Config's save file across restarts: a run saves with SaveConfig, and Restart starts a new
 * run on the same data folder so a new Config reads the file. The tests read the file's header,
 * change its header or version to force the defaults, and move the double bounty start time to see
 * whether the bonus survives a restart.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveFileTests
{
	static string Store(GameRun game) { return Path.Combine(game.DataPath, "AirShooter.store"); }

	/// <summary>A new start of the app on the same data folder.</summary>
	static Config Restart(GameRun game)
	{
		new GameRun("Start", dataPath: game.DataPath);
		return Config.GetInstance();
	}

	[Fact]
	public void ConfigIsWrittenByKWConfigAndReadByTheNextStart()
	{
		GameRun game = new GameRun("Start");
		Config config = Config.GetInstance();
		Assert.False(config.configFileAlreadyExist);
		config.m_coins = 4321;
		config.missionCompleted[0] = 1;
		config.m_gunTypesBought[2] = 1;
		config.accelSensiVert = 7;
		config.SaveConfig();

		using (BinaryReader file = new BinaryReader(File.OpenRead(Store(game))))
		{
			// BinaryWriter's length-prefixed string, then version byte 1 and a salt byte.
			Assert.Equal("KWConfiV", file.ReadString());
			Assert.Equal(1, file.ReadByte());
			file.ReadByte();	// the salt
			long body = file.BaseStream.Length - file.BaseStream.Position;
			Assert.True(body > 0 && body % 8 == 0);	// whole DES blocks
		}

		config = Restart(game);
		Assert.True(config.configFileAlreadyExist);
		Assert.Equal(4321, config.m_coins);
		// Arrays come back as saved: gun type 2 set on top of the first gun bought by default.
		Assert.Equal(new[] { 1, 0, 1, 0 }, config.m_gunTypesBought);
		Assert.Equal(7, config.accelSensiVert);
		game.Frames(2);
		Assert.True(game.IsDrawn("Image960/MainMenu/endless-1"));	// the training mission is done
	}

	static void AssertDefaults(Config c)
	{
		Assert.Equal(0, c.m_coins);
		Assert.Equal(5, c.m_toolNumber);
		Assert.Equal(-5, c.m_lastRatingShowedWars);
		Assert.Equal(new[] { 1, 0, 0, 0 }, c.m_gunTypesBought);
		Assert.Equal(new[] { true, true, true, false }, new[] { c.soundOn, c.musicOn, c.enemyHealthBarOn, c.controlByAcceleration });
		Assert.Equal(new[] { -5, -5, -5, -5 }, new[] { c.accelSensiHori, c.accelSensiVert, c.touchSensiHori, c.touchSensiVert });
		Assert.False(c.doubleBountyStarted);
	}

	[Fact]
	public void MissingFileOrAnotherHeaderOrVersionGivesTheDefaults()
	{
		GameRun game = new GameRun("Start");
		AssertDefaults(Config.GetInstance());
		Config.GetInstance().m_coins = 999;
		Config.GetInstance().soundOn = false;
		Config.GetInstance().SaveConfig();
		byte[] written = File.ReadAllBytes(Store(game));
		Assert.Equal(999, Restart(game).m_coins);

		// Two altered copies: one with the header's first letter changed, one with the version
		// byte set to 2.
		byte[] header = (byte[])written.Clone();
		header[1] = (byte)'X';	// "XWConfiV"
		byte[] version = (byte[])written.Clone();
		version[9] = 2;	// after the length-prefixed 8-character header
		foreach (byte[] bytes in new[] { header, version })
		{
			File.WriteAllBytes(Store(game), bytes);
			Config config = Restart(game);
			AssertDefaults(config);
			// The foreign file is let go: the game saves over it and the next start reads that.
			config.m_coins = 77;
			config.SaveConfig();
			Assert.Equal(77, Restart(game).m_coins);
		}
	}

	[Fact]
	public void DoubleBountyRunsOnForTwoHoursAcrossStarts()
	{
		GameRun game = new GameRun("Start");
		Config config = Config.GetInstance();
		// Exactly enough coins to buy it; the start is then moved back 119 minutes, still inside
		// two hours, so it survives the restart unchanged.
		config.m_coins = config.doubleBountyPrice;
		Assert.True(config.BuyDoubleBounty());
		config.m_doubleBountyStartTime = config.m_doubleBountyStartTime.AddMinutes(-119);
		DateTime bought = config.m_doubleBountyStartTime;
		config.SaveConfig();
		config = Restart(game);
		Assert.True(config.doubleBountyStarted);
		Assert.Equal(bought, config.m_doubleBountyStartTime);

		// Bought over two hours ago, or at a time still to come: cleared.
		foreach (DateTime start in new[] { DateTime.Now.AddHours(-2).AddSeconds(-1), DateTime.Now.AddMinutes(5) })
		{
			// Each start time is saved, then rejected on the next read, which turns the bonus off
			// and resets the time to DateTime.MinValue.
			config.m_doubleBountyStartTime = start;
			config.SaveConfig();
			config = Restart(game);
			Assert.False(config.doubleBountyStarted);
			Assert.Equal(DateTime.MinValue, config.m_doubleBountyStartTime);
		}
	}
}
