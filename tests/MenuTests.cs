/*
 * Checks the first run and the tutorial. The nickname and special chosen at first start are saved,
 * so a restart skips the prompt. Returning from a match moves the tutorial on to the tournament
 * hint.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstRunSavesTheProfileThenTheFighterLeadsBackToTheMainMenuWithTheStatusBar()
	{
		TestGame.Start();
		Assert.Contains("Enter your nickname:", Engine.Text);
		Engine.Type("Ann");
		TestGame.Select("Invisibility");
		TestGame.Click("Continue");
		Assert.Contains("[ Invisibility]", Engine.Text);
		TestGame.Click("i_back");
		string screen = Engine.Text;
		Assert.Contains("[ Tournament]", screen);
		Assert.Contains("Ann", screen);
		Assert.Contains("i_levels Level 0", screen);
		Assert.Contains("i_xp 0/50", screen);
		Assert.Contains("i_health 100%", screen);
		Assert.Contains("i_coins 20", screen);
		Assert.Contains("i_coins_gold 2", screen);

		TestGame.Restart();
		Assert.DoesNotContain("Enter your nickname:", Engine.Text);
		Assert.Contains("Ann", Engine.Text);
		// Invisibility, chosen at first run, is special id 2.
		Assert.Equal(2, PreferencesManager.PlayerDefinition.specialSkillId);
		Assert.True(PlayerPrefs.HasKey("progress0"));
	}

	[Fact]
	public void TheTutorialLeadsFromTheFirstRunThroughTheFighterToAMatchAndTheTournamentHint()
	{
		TestGame.Start();
		Engine.Type("Bob");
		TestGame.Step();
		TestGame.Click("Continue");
		TestGame.Click("Energy ball");
		TestGame.Click("i_back");
		TestGame.Click("Upgrade");
		TestGame.Click("i_back");
		TestGame.Click("i_back");
		// Visiting the special and upgrade pages and backing out leaves the tutorial at stage 6. A
		// match return with code 2 moves it to 9.
		Assert.Equal(6, TestGame.Saved().menuTutorialStage);

		TestGame.ReturnFromMatch(2);
		Assert.Equal(9, TestGame.Saved().menuTutorialStage);
		TestGame.Click("i_back");
		TestGame.Click("Tournament");
		Assert.Contains("Enter the tournament and play your next match.", Engine.Text);
	}
}
