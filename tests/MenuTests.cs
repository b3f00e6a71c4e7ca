using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuSceneStartsWithTheProfileThenShowsTheMainMenuWithTheStatusBar()
	{
		TestGame.Start();
		Assert.Contains("Enter your nickname:", Engine.Text);

		TestGame.StartPlayer("Bob");
		string screen = Engine.Text;
		Assert.Contains("[ Tournament]", screen);
		Assert.Contains("Bob", screen);
		Assert.Contains("i_levels Level 0", screen);
		Assert.Contains("i_xp 0/50", screen);
		Assert.Contains("i_health 100%", screen);
		Assert.Contains("i_coins 20", screen);
		Assert.Contains("i_coins_gold 2", screen);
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
		Assert.Equal(6, TestGame.Saved().menuTutorialStage);

		TestGame.ReturnFromMatch(2);
		Assert.Equal(9, TestGame.Saved().menuTutorialStage);
		TestGame.Click("i_back");
		TestGame.Click("Tournament");
		Assert.Contains("Enter the tournament and play your next match.", Engine.Text);
	}
}
