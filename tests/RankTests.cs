/*
 * Checks Config.CheckRankUp: with enough experience it raises the rank by one, returns true,
 * unlocks the new rank's content and logs a RankUp event; with too little experience, or at the
 * last rank, it returns false and changes nothing.
 */
using Xunit;

public class RankTests
{
	[Fact]
	public void EnoughExperienceRanksUpAndUnlocksThatRanksContent()
	{
		GameRun game = new GameRun("Start");
		Config config = Config.GetInstance();
		config.m_rank = 0;
		config.m_experience = 100;
		// Rank 0 needs at most 100: exactly 100 reaches rank 1, leaves 0 experience and unlocks
		// mission 2 and scene 1.
		Assert.True(config.CheckRankUp());
		Assert.Equal(1, config.m_rank);
		Assert.Equal(0, config.m_experience);
		Assert.Equal(2, config.m_lastEarthMissionUnlocked);
		Assert.Equal(1, config.m_lastEarthScenesUnlocked);
		Assert.True(game.Printed("[android] flurryLogEventWithParams(\"RankUp\", \"##Rank##1##\")"));

		config.m_rank = 5;
		config.m_experience = 20001;
		// Rank 6 unlocks gun type 2; top secret content waits for rank 7, reached with 34000,
		// which leaves the gun unlock as it was.
		Assert.True(config.CheckRankUp());
		Assert.Equal(2, config.m_gunTypeUnlocked);
		Assert.False(config.m_topSecretUnlocked);
		config.m_experience = 34000;
		Assert.True(config.CheckRankUp());
		Assert.Equal(7, config.m_rank);
		Assert.True(config.m_topSecretUnlocked);
		Assert.Equal(2, config.m_gunTypeUnlocked);
	}

	[Fact]
	public void TooLittleExperienceOrTheLastRankChangesNothing()
	{
		GameRun game = new GameRun("Start");
		Config config = Config.GetInstance();
		config.m_rank = 1;
		config.m_experience = 499;
		// 499 is too little at rank 1, so rank, experience and missions stay.
		Assert.False(config.CheckRankUp());
		Assert.Equal(1, config.m_rank);
		Assert.Equal(499, config.m_experience);
		Assert.Equal(0, config.m_lastEarthMissionUnlocked);

		config.m_rank = 10;
		config.m_experience = 128000;
		// Rank 10 to 11 unlocks up to mission 16; at 11 even 1000000 brings no rank up and no
		// event for rank 12.
		Assert.True(config.CheckRankUp());
		Assert.Equal(16, config.m_lastEarthMissionUnlocked);
		config.m_experience = 1000000;
		Assert.False(config.CheckRankUp());
		Assert.Equal(11, config.m_rank);
		Assert.DoesNotContain(game.Output, l => l.Contains("##Rank##12##"));
	}
}
