/*
 * Checks the offers, ads, rate popup and time check that the menu shows after a match. The
 * constructor redirects Console so report and analytics lines can be searched, starts a player,
 * and Dispose puts the console back. AfterMatch sets the offer server's answer before returning to
 * the menu. Watch waits for the named window, answers it, then checks that its report carries the
 * context, the result and the type.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Offers, ads, the rate popup and the time check, against the stand-in for the game's servers.
public class OfferTests : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public OfferTests()
	{
		// xUnit builds a new instance for each test, so each test starts with an empty capture and
		// a fresh player.
		Console.SetOut(output);
		TestGame.StartPlayer();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	static PlayerDefinition Player {
		get { return PreferencesManager.PlayerDefinition; }
	}

	// Back to the menu as a match does, with its code, and the offer server's answer.
	static void AfterMatch(int code, string offer)
	{
		TestGame.GameServers(offer);
		TestGame.ReturnFromMatch(code);
	}

	void Watch(string caption, string type, bool watch)
	{
		TestGame.Until(() => Engine.Text.Contains("== " + caption + " =="));
		Engine.Click(watch ? "Watch" : "Cancel");
		// Waiting on the report line, rather than a fixed step, lets the request finish before the
		// checks run.
		TestGame.Until(() => output.ToString().Contains("type=" + type));
		TestGame.Step();
		Assert.DoesNotContain("== " + caption + " ==", Engine.Text);
		string report = output.ToString();
		Assert.Contains("/offers/report.php?", report);
		Assert.Contains("context=match2&result=" + watch + "&type=" + type, report);
		Assert.Contains("Analytics offer_match2", report);
	}

	[Fact]
	public void EachOfferCodeOpensItsWindowAndWatchGivesItsReward()
	{
		// Health starts at 40 so the recovery offer visibly restores 100.
		Player.health = 40;
		// Past the rate popup, which takes the place of the offer on the fourth won match.
		Player.popupsRateCounter = 4;
		AfterMatch(2, "0");
		Watch("Recover now", "recovery", true);
		Assert.Equal(100, Player.health);

		AfterMatch(2, "1");
		Watch("Boost skills", "boost_skills", true);
		Assert.Equal(2, Player.boostAttack);
		Assert.Equal(2, Player.boostDefense);
		Assert.True(Player.boostRemaining > 0);

		int owned = Player.equimentsIds.Length;
		AfterMatch(2, "2");
		Watch("Free equipment", "equipment", true);
		Assert.Equal(owned + 1, Player.equimentsIds.Length);

		int ads = Player.adsCounter;
		// Answer 4 shows an interstitial instead of a window, and the ad counter rises by one.
		AfterMatch(2, "4");
		TestGame.Until(() => Player.adsCounter == ads + 1);
		Assert.Contains("ads: interstitial", output.ToString());

		AfterMatch(2, "5");
		Watch("Unlock specials", "unlock", true);
		Assert.True(Player.specialsEnabled);
		Assert.Contains("Analytics reward_video event=completed", output.ToString());
	}

	[Fact]
	public void CancelGivesNoReward()
	{
		AfterMatch(2, "5");
		Watch("Unlock specials", "unlock", false);
		Assert.False(Player.specialsEnabled);
	}

	[Fact]
	public void ResetMatchOfferAfterALostTournamentMatchUndoesItOnBothProgresses()
	{
		// Ids 1 and 0 are given the same single loss, so the reset can be checked on both records.
		foreach (int id in new int[] { 1, 0 }) {
			MultiplayerTournamentProgress progress = new MultiplayerTournamentProgress(id);
			progress.entered = true;
			progress.gamesLost = progress.gamesLostInRow = progress.gamesPlayed = progress.gamesPlayedFinished = 1;
			progress.gamesReports = new GameReport[] { new GameReport() };
			PreferencesManager.SaveMultiplayerTournamentProgress(progress);
		}
		// Result code 5 with answer 3 brings up the Reset match offer.
		AfterMatch(5, "3");
		TestGame.Until(() => Engine.Text.Contains("== Reset match =="));
		Engine.Click("Watch");
		TestGame.Until(() => PreferencesManager.LoadMultiplayerOverallTournamentProgress().gamesLost == 0);
		MultiplayerTournamentProgress tournament = PreferencesManager.LoadMultiplayerTournamentProgress(1);
		Assert.Equal(0, tournament.gamesLost);
		Assert.Equal(0, tournament.gamesPlayed);
		Assert.Empty(tournament.gamesReports);
	}

	[Fact]
	public void RatePopupOnTheFourthWonMatchOpensTheStorePageOrCloses()
	{
		// At 3 the counter reaches 4 on this won match, so the rate popup replaces the offer.
		Player.popupsRateCounter = 3;
		AfterMatch(2, "4");
		TestGame.Until(() => Engine.Text.Contains("== Rate us =="));
		Engine.Click("Sure");
		TestGame.Step();
		Assert.Contains("OpenURL market://details?id=com.example.brawlerapp", output.ToString());
		Assert.Contains("Analytics popup_rate event=accept", output.ToString());

		Player.popupsRateCounter = 3;
		AfterMatch(2, "4");
		TestGame.Until(() => Engine.Text.Contains("== Rate us =="));
		Engine.Click("No, thanks");
		TestGame.Step();
		Assert.DoesNotContain("== Rate us ==", Engine.Text);
		Assert.Contains("Analytics popup_rate event=reject", output.ToString());
	}

	[Fact]
	public void BoostOfferOnTheSkillsScreenOnceNewAdsWereCounted()
	{
		// At 4 counted ads the skills screen shows the boost offer, even with only 5 coins.
		Player.adsCounter = 4;
		Player.money = 5;
		TestGame.Click("Fighter");
		TestGame.Click("Upgrade");
		Assert.Contains("Boost skills", Engine.Text);
	}

	[Fact]
	public void TimeCheckRestoresTheSavedAllowanceOnAnotherServerDayAndNothingWithoutAnAnswer()
	{
		Player.remainingMatchesOld = 7;
		Player.dateOld = "saved day";
		Player.date = "another day";
		Player.remainingMatches = 100;
		// Without a server answer the check throws and leaves the allowance at 100.
		Menu.Instance.checkMatchesRemainingOnline();
		TestGame.Until(() => output.ToString().Contains("Exception"));
		Assert.Equal(100, Player.remainingMatches);

		TestGame.GameServers("4");
		Menu.Instance.checkMatchesRemainingOnline();
		// With an answer, a different server day restores the saved allowance of 7 and the saved
		// date.
		TestGame.Until(() => Player.remainingMatches == 7);
		Assert.Equal("saved day", Player.date);
	}
}
