/*
 * Briefing tests read each lecture caption of a level's briefing, skip through all of them into
 * the level, and check that the intro runs into level 1-1 on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BriefingTests : GameTest
{
	[Fact]
	public void ABriefingStepsThroughItsLecturesThenLoadsItsLevel()
	{
		// Zero-based, so 2 is level 1-3, whose briefing is AllBriefing.list[0, 2].
		GameLogic.curentLevelNumber = 2;
		Run("press play", "press location1", "wait 1");
		Briefing briefing = AllBriefing.list[0, 2];
		InterfaceAPvDZ iface = (InterfaceAPvDZ)InputManager.Interface;
		List<string> captions = new List<string>();
		for (int i = 0; i < briefing.lectures.Length; i++)
		{
			Assert.Equal("03_briefing", Engine.loadedScene);
			captions.Add(iface.caption.text);
			Run("press skip", "wait 0.5");
		}
		Assert.Equal(briefing.lectures[0].caption, captions[0]);
		Assert.Equal(briefing.lectures[briefing.lectures.Length - 1].caption, captions[captions.Count - 1]);
		Run("wait 1");
		Assert.Contains("level 1-3 phase", player.Show());
		NoExceptions();
	}

	[Fact]
	public void TheIntroPlaysIntoTheFirstLevel()
	{
		Run("press play", "press location1", "wait 1");
		Assert.Equal("04_intro", Engine.loadedScene);
		// The intro is left to run its full length without a skip.
		Run("wait 21");
		Assert.Equal("02_back_0", Engine.loadedScene);
		Assert.Contains("level 1-1 phase", player.Show());
	}
}
