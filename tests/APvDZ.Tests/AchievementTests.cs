/*
 * Achievement tests drive the game through text commands to the player that the base class builds
 * on a fresh prefs file. One test wins level 1-2 with its Tomato freed, then expects the
 * achievement popup over the win menu and the full entry in the achievements list. The others
 * unlock achievements directly and check posting and the Japanese done text. The Tomato and
 * Pumpkin entries are found on screen through Item.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	// level 1-2 from the debug menu, its caged Tomato freed and every enemy shot as it comes
	void WinLevelWithTomato()
	{
		Run("type debug", "press level1_2", "wait 1", "press skip", "wait 1", "press skip", "wait 2");
		// At most 120 one-second waits, leaving early once the level ends, so a level that never
		// ends fails on the assertions below rather than hanging.
		for (int s = 0; s < 120 && !GameLogic.isEnd; s++)
		{
			Run("wait 1");
			// Iterates a copy of BaseEnemy.all, so changes to the collection while damage is dealt
			// cannot disturb the loop.
			foreach (BaseEnemy e in new List<object>(BaseEnemy.all.ToArray()).ConvertAll(o => (BaseEnemy)o)) e.ApplyDamage(100);
		}
		Assert.False(GameLogic.isLose);
		// walking infantry shot do not count as shot under the umbrella
		Assert.Equal(0, APvDZ_Progress.counts[(int)ACHIEVEMENT.DESCENT]);
	}

	/// <summary>
	/// The list button whose index equals the enum value; Array.Find gives null when no button
	/// matches.
	/// </summary>
	IF_ButtonAchievement Item(ACHIEVEMENT a)
	{
		return System.Array.Find(((InterfaceAPvDZ)InputManager.Interface).achievementContainer.list, b => b.index == (int)a);
	}

	[Fact]
	public void AnAchievementCompletedInALevelIsShownAtTheEndAndAtFullInTheList()
	{
		WinLevelWithTomato();
		Run("wait 5");
		// The popup sits over the win menu, which stays the active menu underneath.
		Assert.Equal(IF_MENU_ID.GOT_ACHIEVEMENT, IF_Menu.activePopup.id);
		Assert.Equal(IF_MENU_ID.MENU_START_WIN, IF_Menu.active.id);
		Assert.Contains("text \"Fighter\"", player.Show());
		// Continue must close only the popup and leave the win menu in place.
		Run("press continue");
		Assert.Null(IF_Menu.activePopup);
		Assert.Equal(IF_MENU_ID.MENU_START_WIN, IF_Menu.active.id);

		// the list: the completed one opens on its done text with its post buttons
		Run("press menu", "wait 2", "press achievements", "wait 1");
		Assert.Equal(IF_MENU_ID.ACHIEVEMENTS, IF_Menu.active.id);
		// Progress is a percentage, so a completed achievement reads 100.
		Assert.Equal(100f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.TOMATO));
		Run("press achievement");
		string show = player.Show();
		Assert.Contains("text \"You saved private Tomato\\n\"", show);
		Assert.Contains("button facebook FACEBOOK_BUTTON 0", show);
		Assert.Contains("button twitter TWITTER_BUTTON 0", show);
		NoExceptions();
	}

	[Fact]
	public void PostingMarksTheAchievementPostedAndLeavesLaterPostsOpen()
	{
		APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.TOMATO);
		APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.PUMPKIN);
		Run("press achievements", "wait 1", "press achievement", "press facebook", "press twitter");
		Assert.True(APvDZ_Progress.WasPostedFacebook(ACHIEVEMENT.TOMATO));
		Assert.True(APvDZ_Progress.WasPostedTwitter(ACHIEVEMENT.TOMATO));
		Assert.Contains(log, l => l.StartsWith("Facebook post: Done! Save private Tomato"));
		Assert.Contains(log, l => l.StartsWith("Twitter post: Done! Save private Tomato"));

		// a post asked again for a posted one changes nothing and blocks no later post
		IF_Interface.Click(IF_ACTION.FACEBOOK_BUTTON, (int)ACHIEVEMENT.TOMATO);
		IF_Interface.Click(IF_ACTION.TWITTER_BUTTON, (int)ACHIEVEMENT.TOMATO);
		Assert.False(InterfaceLogicMainMenu.fPosting);
		Assert.False(InterfaceLogicMainMenu.tPosting);
		// The Pumpkin entry is tapped at its own screen centre so that this entry, not the already
		// shown Tomato, is the one opened.
		Vector2 pumpkin = player.ScreenCentre(Item(ACHIEVEMENT.PUMPKIN));
		Run("tap " + (int)pumpkin.x + " " + (int)pumpkin.y);
		Assert.Contains("text \"You saved engineer Pumpkin\\n\"", player.Show());
		Run("press facebook", "press twitter");
		Assert.True(APvDZ_Progress.WasPostedFacebook(ACHIEVEMENT.PUMPKIN));
		Assert.True(APvDZ_Progress.WasPostedTwitter(ACHIEVEMENT.PUMPKIN));
		NoExceptions();
	}

	[Fact]
	public void ACompletedAchievementReadsItsDoneTextInJapanese()
	{
		APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.ICE_GRAVE);
		Run("quit");
		// The language is read when a player is created, so the old player is quit and a new one
		// is built on the same prefs file after LANG changes; the base constructor sets it back to
		// English for the next test.
		System.Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		player = new Player(PlayerPrefs.path, 1, 1024, 768, log.Add);
		Run("press achievements", "wait 1");
		Assert.Equal(IF_MENU_ID.ACHIEVEMENTS, IF_Menu.active.id);
		Assert.Equal("ヒキガエルにびっくりした\nシューターを与えました。", Item(ACHIEVEMENT.ICE_GRAVE).description.text);
		NoExceptions();
	}
}
