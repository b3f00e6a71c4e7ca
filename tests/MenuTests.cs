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
}
