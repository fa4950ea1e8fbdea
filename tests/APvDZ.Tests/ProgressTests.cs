/*
 * Progress tests keep the best level score and the achievement counters across restarts, which
 * build a new player on the same prefs file. Level starts are stood in for by ResetParamAll. A
 * score edited in the file is expected to be dropped.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	void Restart()
	{
		player = new Player(PlayerPrefs.path, 1, 1024, 768, log.Add);
	}

	static void Inc(ACHIEVEMENT a, int times)
	{
		for (int i = 0; i < times; i++) APvDZ_Progress.IncParam(a);
	}

	[Fact]
	public void TheBestScoreAndGameCountersOutliveARestartButNotAnEditedScore()
	{
		GameLogic.curentLocationNumber = 0;
		GameLogic.curentLevelNumber = 3;
		// Only a better score is stored: 500 is taken, and 300 after it is refused.
		Assert.True(APvDZ_Progress.SetLevelPoints(500));
		Assert.False(APvDZ_Progress.SetLevelPoints(300));
		Inc(ACHIEVEMENT.RED_PUMPKIN, 2);
		Inc(ACHIEVEMENT.HEALTH, 2);

		Restart();
		Assert.Equal(500, APvDZ_Progress.GetLevelPoints(0, 3));
		Assert.Equal(500, APvDZ_Progress.GetLevelPoints());
		Assert.Equal(0, APvDZ_Progress.GetLevelPoints(0, 4));
		Inc(ACHIEVEMENT.RED_PUMPKIN, 2);
		Inc(ACHIEVEMENT.HEALTH, 1);
		// Only RED_PUMPKIN, with four counts across the restart, reaches its threshold here.
		Assert.Equal(new ACHIEVEMENT[] { ACHIEVEMENT.RED_PUMPKIN }, APvDZ_Progress.newAchievements);

		// a score changed in the prefs file does not count
		player.Command("quit");
		// The player is quit before its file is edited, and the new player must read the changed
		// 900 back as no score at all.
		File.WriteAllText(PlayerPrefs.path, File.ReadAllText(PlayerPrefs.path).Replace("\t500-", "\t900-"));
		Restart();
		Assert.Equal(0, APvDZ_Progress.GetLevelPoints(0, 3));
	}

	[Fact]
	public void ALevelStartResetsPerLevelCountersButNotGameCounters()
	{
		Inc(ACHIEVEMENT.HEALTH, 2);
		Inc(ACHIEVEMENT.RED_PUMPKIN, 2);
		APvDZ_Progress.ResetParamAll();
		Inc(ACHIEVEMENT.HEALTH, 1);
		Inc(ACHIEVEMENT.RED_PUMPKIN, 2);
		// One HEALTH count after the reset reads two thirds, checked to three decimal places.
		Assert.Equal(200f / 3, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.HEALTH), 3);
		Assert.Equal(100f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.RED_PUMPKIN));
		Assert.Equal(new ACHIEVEMENT[] { ACHIEVEMENT.RED_PUMPKIN }, APvDZ_Progress.newAchievements);
	}

	[Fact]
	public void AnAchievementReachingItsThresholdIsNewOnce()
	{
		Inc(ACHIEVEMENT.EARTHQUAKE, 4);
		Assert.Empty(APvDZ_Progress.newAchievements);
		// Four counts reading 80 fits a threshold of five; seven counts still read 100, so
		// progress stops there.
		Assert.Equal(80f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.EARTHQUAKE));
		Inc(ACHIEVEMENT.EARTHQUAKE, 3);
		Assert.Equal(new ACHIEVEMENT[] { ACHIEVEMENT.EARTHQUAKE }, APvDZ_Progress.newAchievements);
		Assert.Equal(100f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.EARTHQUAKE));

		// the next level: reached again, it is not new again
		APvDZ_Progress.ResetParamAll();
		Assert.Empty(APvDZ_Progress.newAchievements);
		Inc(ACHIEVEMENT.EARTHQUAKE, 5);
		APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.EARTHQUAKE);
		Assert.Empty(APvDZ_Progress.newAchievements);
	}
}
