/*
 * Navigation tests step from the map through a briefing into a later level, and check that a
 * locked location keeps the map open. They also check that the lite version offers the full
 * version once level 7 is passed.
 */
using UnityEngine;
using Xunit;

public class NavigationTests : GameTest
{
	void PressUntilScene(string button, string scene)
	{
		// At most 20 presses, so a scene that is never reached fails on the later assertions
		// instead of looping.
		for (int i = 0; i < 20 && Engine.loadedScene != scene; i++) Run("press " + button, "wait 0.5");
	}

	[Fact]
	public void ALaterLevelIsReachedFromTheMapThroughItsBriefing()
	{
		GameLogic.curentLevelNumber = 1;
		Run("press play", "press location1", "wait 1");
		Assert.Equal("03_briefing", Engine.loadedScene);
		PressUntilScene("skip", "02_back_0");
		Run("wait 1");
		Assert.Equal("02_back_0", Engine.loadedScene);
		Assert.Contains("level 1-2 phase", player.Show());
		NoExceptions();
	}

	[Fact]
	public void LockedLocationsStayClosedAndTheTrialEndsAfterLevelSeven()
	{
		// A tap on the right side of the 1024x768 screen moves the map to the next location.
		Run("press play", "tap 900 384", "wait 1");
		Assert.Contains("button location2 MAPSCREEN_PRESS 1 at 512,384", player.Show());
		Run("press location2", "wait 1");
		Assert.Equal(IF_MENU_ID.MAP, IF_Menu.active.id);
		Assert.Equal("01_menu", Engine.loadedScene);
		// the map opens again at the location it was moved to
		Run("key esc", "press play", "wait 1");
		Assert.Contains("button location2 MAPSCREEN_PRESS 1 at 512,384", player.Show());

		// level 7 passed in the lite version: the next location offers the full version
		GameLogic.curentLocationNumber = 0;
		// Level index 6 is level 1-7, and SetLevelPoints records a score for that level as if it
		// had been won.
		GameLogic.curentLevelNumber = 6;
		APvDZ_Progress.SetLevelPoints(100);
		Run("key esc", "press play", "tap 900 384", "wait 1", "press location2", "wait 1");
		Assert.Equal(IF_MENU_ID.MAIN_UPGRADE, IF_Menu.active.id);
	}
}
