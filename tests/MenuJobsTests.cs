/*
 * Plays the menu's jobs through the text screen: settings, skill upgrades, specials, recovery, the
 * gold shop, tournaments, the daily reward, match results, health regeneration, match resets,
 * accomplishments and level-ups. Many tests change Player, save it and call Restart, so the menu
 * reads the values back from storage. Progress(0) holds the overall tournament record, the one the
 * other ids also feed. TestGame.Played writes a season of results from a string of W and L, and
 * TestGame.Saved reads back what was stored.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu's jobs played through the text screen, and the rules they rest on.
public class MenuJobsTests
{
	static PlayerDefinition Player => PreferencesManager.PlayerDefinition;

	static MultiplayerTournamentProgress Progress(int tournamentId) => PreferencesManager.LoadMultiplayerTournamentProgress(tournamentId);

	[Fact]
	public void SettingsAreSavedOnBackAndKeptAfterARestart()
	{
		TestGame.StartPlayer();
		TestGame.Click("i_settings");
		// Each click flips a box: sound effects go from on to off and vibrations from off to on,
		// while music is left on.
		TestGame.Click("Sound effects");
		TestGame.Click("Vibrations");
		TestGame.Select("Joystick");
		TestGame.Select("Left");
		// Back is what saves the settings. The restart shows they reached storage.
		TestGame.Click("i_back");

		TestGame.Restart();
		TestGame.Click("i_settings");
		Assert.Contains("[ ] Sound effects", Engine.Text);
		Assert.Contains("[x] Music", Engine.Text);
		Assert.Contains("[x] Vibrations", Engine.Text);
		Assert.Contains("( ) Touch to move  (*) Joystick", Engine.Text);
		Assert.Contains("(*) Left  ( ) Right", Engine.Text);
	}

	[Fact]
	public void SkillsCostTheNextLevelStopAtTenAndAreDisabledWithoutCoins()
	{
		TestGame.StartPlayer();
		Player.money = 110;
		Player.specialLvl = 9;
		Player.kickLvl = 10;
		PreferencesManager.SavePlayerDefinition();
		TestGame.Restart();
		TestGame.Click("Fighter");
		TestGame.Click("Upgrade");

		// Special level 9 → 10 costs 100 of the 110 coins. The remaining 10 pay one more upgrade,
		// leaving 0.
		TestGame.Click("100 - Upgrade");
		Assert.Contains("Analytics upgrade upgrade_id=special, level=10", TestGame.Log);
		TestGame.Click("10 - Upgrade");
		Assert.Contains("[ 20 - Upgrade] (disabled)", Engine.Text);
		Assert.Contains("[ 10 - Upgrade] (disabled)", Engine.Text);
		// Only two upgrade rows remain, both disabled for lack of coins. Special and kick at level
		// 10 no longer show a button.
		Assert.Equal(2, Engine.Lines.Count(l => l.Contains("- Upgrade")));
		PlayerDefinition saved = TestGame.Saved();
		Assert.Equal(0, saved.money);
		Assert.Equal(1, saved.hitLvl);
		Assert.Equal(10, saved.specialLvl);
	}

	[Fact]
	public void SpecialAbilityIsPickedAmongSixOrAllNineAfterTheTenGoldUnlockAndSavedOnBack()
	{
		TestGame.StartPlayer();
		TestGame.Click("Fighter");
		TestGame.Click("Energy ball");
		// Without the unlock only six specials are selectable, and the last three show as
		// disabled.
		Assert.Contains("[ 10 - Unlock specials] (disabled)", Engine.Text);
		Assert.Contains("( ) electric missle  ( ) wind  ( ) poison (disabled)", Engine.Text);
		TestGame.Select("bolt");
		TestGame.Click("i_back");
		Assert.Contains("[ Bolt]", Engine.Text);

		Player.gold = 12;
		TestGame.Click("Bolt");
		// The unlock costs 10 gold: 12 − 10 = 2. Poison, id 8, becomes selectable.
		TestGame.Click("10 - Unlock specials");
		TestGame.Select("Poison");
		TestGame.Click("i_back");
		Assert.Contains("[ Poison]", Engine.Text);
		PlayerDefinition saved = TestGame.Saved();
		Assert.Equal(8, saved.specialSkillId);
		Assert.True(saved.specialsEnabled);
		Assert.Equal(2, saved.gold);
	}

	[Fact]
	public void RecoveryGivesFullHealthForTwoGoldThenOffersTheCart()
	{
		TestGame.StartPlayer();
		Player.health = 40;
		// Setting the health clock to now keeps regeneration from adding points during the test.
		Player.lastHealthRecovered = TestGame.HealthClock();
		PreferencesManager.SavePlayerDefinition();
		TestGame.Restart();
		TestGame.Click("Fighter");
		TestGame.Click("40%");

		// Recovery costs 2 gold, all of the starting gold, so the button is then disabled.
		TestGame.Click("2");
		Assert.Contains("[ 100%]", Engine.Text);
		Assert.Contains("[ 2] (disabled)", Engine.Text);
		Assert.Contains("Analytics recover event=ok", TestGame.Log);
		TestGame.Click("i_cart");
		Assert.DoesNotContain("[Upgrade]", Engine.Text);
		TestGame.Click("i_back");
		Assert.Contains("[Upgrade]", Engine.Text);
		Assert.Equal(100, TestGame.Saved().health);
		Assert.Equal(0, Player.gold);
	}

	[Fact]
	public void TheGoldShopGivesNoGoldWhileTheMarketIsUnpaidAndThePacksGoldOncePaid()
	{
		TestGame.StartPlayer();
		TestGame.Click("Tournament");
		TestGame.Click("Enter tournament");
		TestGame.Click("i_cart");
		// An unpaid purchase is cancelled and the gold stays at the starting 2.
		TestGame.Click("$0.99");
		Assert.Contains("store: buy gold_10 (gold_10, 0.99): cancelled, not paid", TestGame.Log);
		Assert.Equal(2, TestGame.Saved().gold);

		// The paying flag is set for this click only. Resetting it in finally keeps it off for
		// later tests even if the click fails.
		Soomla.Store.StoreInventory.paying = true;
		try {
			TestGame.Click("$1.99");
		} finally {
			Soomla.Store.StoreInventory.paying = false;
		}
		Assert.Contains("i_coins_gold 32", Engine.Text);
		// The $1.99 pack adds 30 gold: 2 + 30 = 32.
		Assert.Equal(32, TestGame.Saved().gold);
		Assert.Contains("Analytics virtual_item item_id=gold_30, event=bought, category=gold, country=", TestGame.Log);
	}

	[Fact]
	public void TournamentsPageLockEnterResetTheLostMatchShowHistoryAndSignIn()
	{
		TestGame.StartPlayer();
		TestGame.Played(1, "WLL");
		Player.gold = 6;
		PreferencesManager.SavePlayerDefinition();
		TestGame.Restart();
		TestGame.Click("Tournament");
		TestGame.Click("i_right");
		Assert.Contains("Dojo", Engine.Text);
		// The second tournament stays locked until level 2, so it cannot be entered.
		Assert.Contains("Reach level 2 to unlock", Engine.Text);
		Assert.Contains("[Enter tournament] (disabled)", Engine.Text);
		TestGame.Click("i_left");
		TestGame.Click("Enter tournament");
		Assert.Contains("Season 1", Engine.Text);

		// The reset costs 5 gold (6 − 5 = 1). It removes the last loss from both records: WLL
		// keeps two reports, and the overall losses fall from 2 to 1.
		TestGame.Click("5 - Reset match");
		Assert.Contains("[ 5 - Reset match] (disabled)", Engine.Text);
		Assert.Equal(1, TestGame.Saved().gold);
		Assert.Equal(2, Progress(1).gamesReports.Length);
		Assert.Equal(1, Progress(0).gamesLost);
		TestGame.Click("i_history");
		Assert.Contains("i_match_lost Lost", Engine.Text);
		// After the reset the history shows the kept loss and slot 3 as not yet played.
		Assert.Contains("i_match_unknown 3", Engine.Text);
		TestGame.Click("i_back");
		TestGame.Click("i_leaderboard");
		TestGame.Click("i_achievements");
		Assert.Contains("Social.ShowLeaderboardUI", TestGame.Log);
		Assert.Contains("Social.ShowAchievementsUI", TestGame.Log);
		// Opening either the leaderboard or the achievements signs in and marks that in the saved
		// profile.
		Assert.True(TestGame.Saved().signedInGPS);
	}

	[Fact]
	public void ANewDayResetsTheAllowanceAndPaysTheDailyRewardOnce()
	{
		TestGame.StartPlayer();
		// A profile last seen yesterday counts as a new day on the next start.
		Player.date = DateTime.Today.AddDays(-1).ToShortDateString();
		Player.remainingMatches = 40;
		Player.adsCounter = 3;
		Player.lvl = 4;
		PreferencesManager.SavePlayerDefinition();
		TestGame.Restart();
		TestGame.Step();
		Assert.Contains("== Daily reward ==", Engine.Text);
		// At level 4 the reward is +40 coins: 20 + 40 = 60. The allowance returns to 100.
		Assert.Contains("i_money +40", Engine.Text);
		TestGame.Click("OK");

		// A second start on the same day pays nothing.
		TestGame.Restart();
		TestGame.Step();
		Assert.DoesNotContain("Daily reward", Engine.Text);
		PlayerDefinition saved = TestGame.Saved();
		Assert.Equal(100, saved.remainingMatches);
		Assert.Equal(60, saved.money);
	}

	[Fact]
	public void AMatchResultShowsTheTitleTheLevelUpAndTheUnlockedTournamentThenANewSeasonStarts()
	{
		TestGame.StartPlayer();
		// Seven matches with five wins, plus 160 XP, carried back by result code 4.
		TestGame.Played(1, "WWWLWLW");
		Player.ptsXP = 160;
		PreferencesManager.SavePlayerDefinition();
		TestGame.ReturnFromMatch(4);
		Assert.Contains("You have won the title!", Engine.Text);
		Assert.Contains("i_coins +10", Engine.Text);
		Assert.Contains("You have reached Level 2", Engine.Text);
		Assert.Contains("== New tournament ==", Engine.Text);
		MultiplayerTournamentProgress progress = Progress(1);
		Assert.True(progress.completed && progress.medal && progress.belt);
		Assert.Equal(1, Progress(0).tournamentWonTimes);
		PlayerDefinition saved = TestGame.Saved();
		// The title pays 10 coins (20 + 10 = 30) and the XP reaches level 2.
		Assert.Equal(30, saved.money);
		Assert.Equal(2, saved.lvl);

		TestGame.Click("OK");
		// One OK for each of the three windows, then Start season. The new season clears the
		// reports and keeps the title count.
		TestGame.Click("OK");
		TestGame.Click("OK");
		TestGame.Click("Start season");
		Assert.Contains("Season 2", Engine.Text);
		progress = Progress(1);
		Assert.Empty(progress.gamesReports);
		Assert.Equal(1, progress.tournamentWonTimes);
	}

	[Fact]
	public void HealthRecoversOnePointAMinuteOnTheLauncher()
	{
		TestGame.StartPlayer();
		Player.health = 40;
		// 130 s since the last recovery at one point a minute gives 2 whole points: 40 → 42.
		Player.lastHealthRecovered = TestGame.HealthClock() - 130;
		PreferencesManager.SavePlayerDefinition();
		TestGame.Restart();
		TestGame.Step();
		Assert.Contains("i_health 42%", Engine.Text);
		Assert.Equal(42, TestGame.Saved().health);
	}

	[Fact]
	public void ResetLastMatchCountsTheRestAgainAndTakesTheSameMatchFromTheOverallProgress()
	{
		TestGame.StartPlayer();
		MultiplayerTournamentProgress progress = TestGame.Played(1, "LLWL");
		TestGame.Played(2, "W");
		MultiplayerTournamentProgress overall = Progress(0);
		// Undoing tournament 1's last match must remove that same loss from the overall record,
		// not the overall record's own last entry.
		PreferencesManager.ResetLastMatch(progress);
		PreferencesManager.ResetLastMatch(overall);

		progress = Progress(1);
		// LLWL less its final L: 2 lost, 1 won, 3 played, ending on a win.
		Assert.Equal(new[] { 2, 1, 3, 1, 2 }, new[] { progress.gamesLost, progress.gamesWon, progress.gamesPlayed, progress.gamesWonInRow, progress.gamesLostInRow });
		Assert.True(progress.lastGameWon);
		overall = Progress(0);
		// Overall LLWL + W less the same L gives 2 lost, 2 won, 4 played. Removing the overall's
		// last W instead would have left 3 lost.
		Assert.Equal(new[] { 2, 2, 4, 2, 2 }, new[] { overall.gamesLost, overall.gamesWon, overall.gamesPlayed, overall.gamesWonInRow, overall.gamesLostInRow });

		// A season with no match takes nothing back, from either.
		PreferencesManager.ResetLastMatch(Progress(3));
		PreferencesManager.ResetLastMatch(overall);
		Assert.Equal(4, Progress(0).gamesReports.Length);
	}

	[Fact]
	public void AccomplishmentsAreAwardedOncePerSeasonEachAsTheyAreReached()
	{
		TestGame.StartPlayer();
		AccomplishmentWindow window = new AccomplishmentWindow(new Rect(), null, null, null);
		AchievementsManager.CheckAccomplishement(Progress(0), TestGame.Played(1, "WWLW"), window);
		// Checking twice in a row must award nothing the second time.
		AchievementsManager.CheckAccomplishement(Progress(0), Progress(1), window);
		Assert.True(Progress(1).medal);
		Assert.False(Progress(1).belt);

		AchievementsManager.CheckAccomplishement(Progress(0), TestGame.Played(1, "WWL"), window);
		AchievementsManager.CheckAccomplishement(Progress(0), Progress(1), window);
		MultiplayerTournamentProgress progress = Progress(1);
		MultiplayerTournamentProgress overall = Progress(0);
		// After both seasons every count is 1, money rose only once by 10, and a single belt event
		// was logged, so nothing was paid twice.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { progress.tournamentMedalTimes, progress.tournamentWonTimes, progress.tournamentCompletedTimes });
		Assert.Equal(new[] { 1, 1, 1 }, new[] { overall.tournamentMedalTimes, overall.tournamentWonTimes, overall.tournamentCompletedTimes });
		Assert.Equal(30, TestGame.Saved().money);
		Assert.Single(TestGame.Log, l => l.StartsWith("Analytics tournament event=belt"));
	}

	[Fact]
	public void LevelUpCrossesSeveralLevelsAtOnceAndShowsOnce()
	{
		TestGame.StartPlayer();
		LevelUpWindow levelUp = new LevelUpWindow(new Rect(), null, null);
		UnlockedTournamentWindow unlocked = new UnlockedTournamentWindow(new Rect(), null);
		// 49 XP is one short of the 50 needed for level 1, so no window opens.
		Player.ptsXP = 49;
		AchievementsManager.CheckLevelUp(levelUp, unlocked);
		Assert.False(levelUp.Showing);

		Player.ptsXP = 300;
		// 300 XP crosses several levels in one call and shows level 3 once, together with the
		// unlocked tournament.
		AchievementsManager.CheckLevelUp(levelUp, unlocked);
		Assert.True(levelUp.Showing && unlocked.Showing);
		Assert.Equal(3, levelUp.level);
		levelUp.Showing = false;
		// With the level already saved, a further call does not reopen the window.
		AchievementsManager.CheckLevelUp(levelUp, unlocked);
		Assert.False(levelUp.Showing);
		Assert.Equal(3, TestGame.Saved().lvl);
	}
}
