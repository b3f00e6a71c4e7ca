/*
 * Plays single-player matches from the menu through the text screen and checks the rules they rest
 * on. Fight clicks the level, selects the difficulty and starts. Hit reports contacts between
 * named ragdoll parts and waits between them. PickUp spawns a power-up prefab and touches it to a
 * part, and Abort leaves through the pause menu. Me, Cpu and Player read the live controller and
 * profile, so each assertion sees the state left by the step before it. Engine.Wait advances game
 * time, which is what lets charges fill and timed effects run out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Single-player matches played from the menu through the text screen, contacts reported as the
// host's `hit` does, and the rules they rest on.
public class MatchTests
{
	const string Fighter = "RagdollPhotonPlayer4(Clone)";
	const string Computer = "RagdollPhotonComputer4(Clone)";
	const string Toxic = "RagdollPhotonToxic(Clone)";

	static PlayerDefinition Player => PreferencesManager.PlayerDefinition;
	static GLPlayer Me => GameController.Instance.Player;
	static GLPlayer Cpu => GameController.Instance.Players[2];

	/// <summary>
	/// The order matters: the level is clicked first, then the difficulty is selected, and only
	/// then does "Fight!" start the match.
	/// </summary>
	static void Fight(string level, string difficulty)
	{
		TestGame.Click(level);
		TestGame.Select(difficulty);
		TestGame.Click("Fight!");
	}

	// One contact between two parts; each side reports it, the first named first. The wait passes
	// the 0.5 s repeat guard.
	static void Hit(string a, string b, int times = 1)
	{
		for (int i = 0; i < times; i++) {
			// Asserting the result stops the test at once when a contact is not reported, for
			// example when a part name is misspelled.
			Assert.True(Engine.Hit(a, b));
			Engine.Wait(0.55f);
		}
	}

	static void HitUntilOut(string a, string b)
	{
		// Stops as soon as either side's Life reaches 0, and after at most 40 contacts, so a fight
		// in which nobody loses life still ends.
		for (int i = 0; i < 40 && Me.Life > 0 && Cpu.Life > 0; i++) {
			Hit(a, b);
		}
	}

	static void PickUp(string kind, string part = Fighter + "/Body")
	{
		// The prefab path is "PowerUps/PowerUp" plus kind. The clone's own name is what the
		// contact is reported against, and Step lets the effect apply before the caller checks it.
		GameObject powerUp = (GameObject)Object.Instantiate(Resources.Load("PowerUps/PowerUp" + kind, typeof(GameObject)), Vector3.zero, new Quaternion());
		Assert.True(Engine.Hit(powerUp.name, part));
		TestGame.Step();
	}

	static void Abort()
	{
		// Escape opens the pause window, and Step draws it so that the Abort button exists to be
		// clicked.
		Engine.Key(KeyCode.Escape);
		TestGame.Step();
		TestGame.Click("Abort");
	}

	// Counts the tournament completed once, which opens the next one when the menu loads.
	static void Completed(int tournamentId)
	{
		// Setting the completed count to 1 and saving it makes the menu treat the tournament as
		// done when it next loads. Some tests rely on this to reach levels and features that are
		// locked on a new profile.
		MultiplayerTournamentProgress progress = PreferencesManager.LoadMultiplayerTournamentProgress(tournamentId);
		progress.tournamentCompletedTimes = 1;
		PreferencesManager.SaveMultiplayerTournamentProgress(progress);
	}

	/// <summary>
	/// A log line counts as a failure if it contains either text.
	/// </summary>
	static bool Failed(string line) => line.Contains("Exception") || line.Contains("no receiver");

	[Fact]
	public void TrainingWinPaysTheDifficultyALossOffersRestartAndBothLeadBackToTraining()
	{
		TestGame.StartPlayer();
		// Raises the player's hit level so the Easy computer is the one whose Life runs out within
		// the 40-contact cap.
		Player.hitLvl = 10;
		TestGame.Click("Training");
		Fight("Street", "Easy");
		HitUntilOut(Computer + "/Body", Fighter + "/Head");
		Assert.Equal(0, Cpu.Life);
		Engine.Wait(2f);
		Assert.Contains("== Won ==", Engine.Text);
		// A Training win on Easy pays +1 coin and +3 XP. The saved money is therefore 20 starting
		// coins + 1 = 21.
		Assert.Contains("i_coins +1", Engine.Text);
		Assert.Contains("i_xp +3", Engine.Text);
		TestGame.Click("Menu");
		Assert.Contains("[ Street]", Engine.Text);
		Assert.Equal(21, TestGame.Saved().money);
		Assert.Equal(3, Player.ptsXP);

		// On Brutal the same contacts, named the other way round, run the player out instead.
		Fight("Street", "Brutal");
		HitUntilOut(Fighter + "/Head", Computer + "/Body");
		Engine.Wait(2f);
		Assert.Contains("== Lost ==", Engine.Text);
		TestGame.Click("Restart");
		Assert.Equal(100, Me.Life);
		// Restart resets Life to 100 and keeps the difficulty level, 4 for Brutal.
		Assert.Equal(4, Cpu.DifficultyLvl);
		HitUntilOut(Fighter + "/Head", Computer + "/Body");
		Engine.Wait(2f);
		TestGame.Click("Menu");
		Assert.Contains("[ Street]", Engine.Text);
		// Neither loss paid anything, so money and XP are still those of the single win.
		Assert.Equal(21, TestGame.Saved().money);
		Assert.Equal(3, Player.ptsXP);
	}

	[Fact]
	public void TournamentMatchShowsTheOpponentCountsAWinAndAnAbortedLossAndReturnsToTheTournament()
	{
		TestGame.StartPlayer();
		Player.hitLvl = 13;
		Player.boostAttack = 2;
		Player.boostRemaining = 1;
		TestGame.Click("Tournament");
		TestGame.Click("Enter tournament");
		TestGame.Click("Play next match");
		TestGame.Until(() => Engine.Text.Contains("== Get ready =="));
		Assert.Contains("CPU", Engine.Text);
		// The computer has the player's saved levels, without the boost.
		Assert.Equal(new[] { 15, 13 }, new[] { Me.HitLvl, Cpu.HitLvl });
		TestGame.Click("Ready");
		HitUntilOut(Computer + "/Body", Fighter + "/Head");
		Engine.Wait(2f);
		Assert.Contains("== Won ==", Engine.Text);
		// The back key pauses no finished match, so quitting cannot count it a second time.
		Engine.Key(KeyCode.Escape);
		TestGame.Step();
		Assert.DoesNotContain("== Pause ==", Engine.Text);
		TestGame.Click("Menu");
		Assert.Contains("Season 1", Engine.Text);

		TestGame.Click("Play next match");
		TestGame.Until(() => Engine.Text.Contains("== Get ready =="));
		TestGame.Click("Ready");
		Hit(Computer + "/Body", Fighter + "/Head");
		Abort();
		Assert.Contains("[Play next match]", Engine.Text);

		// The tournament's own record and the overall record must each hold the same win, then the
		// aborted loss.
		foreach (MultiplayerTournamentProgress progress in new[] { PreferencesManager.LoadMultiplayerTournamentProgress(1), PreferencesManager.LoadMultiplayerOverallTournamentProgress() }) {
			Assert.Equal(new[] { true, false }, progress.gamesReports.Select(r => r.won));
			Assert.Equal(1, progress.gamesWon);
			Assert.Equal(1, progress.gamesLostInRow);
		}
		PlayerDefinition saved = TestGame.Saved();
		Assert.Equal(23, saved.money);
		Assert.Equal(33, saved.ptsXP);
		Assert.Equal(91, saved.health);
		// The one remaining boost was used by these matches, so the boost is cleared and
		// boostRemaining falls to -1.
		Assert.Equal(0, saved.boostAttack);
		Assert.Equal(-1, saved.boostRemaining);
		// Two matches were played, each taking one from the daily allowance of 100.
		Assert.Equal(98, saved.remainingMatches);
		Assert.Equal(98, saved.remainingMatchesOld);
	}

	[Fact]
	public void HitsHurtBothSidesOnceAContactHeadOnHeadNotAndUnderArmorTheComboGrowsThenExpires()
	{
		TestGame.StartPlayer();
		Player.specialSkillId = 1;
		TestGame.Click("Training");
		Fight("Street", "Easy");
		// The second contact comes 0.3 s after the first, inside the 0.5 s repeat guard, so it is
		// ignored. That leaves each side at 95 after one counted contact.
		Assert.True(Engine.Hit(Computer + "/Body", Fighter + "/Head"));
		Engine.Wait(0.3f);
		Hit(Computer + "/Body", Fighter + "/Head");
		// Head on head costs neither side Life.
		Hit(Computer + "/Head", Fighter + "/Head");
		Assert.Equal(95, Cpu.Life);
		Assert.Equal(95, Me.Life);

		TestGame.Click("Armor");
		Hit(Computer + "/Body", Fighter + "/Head", 3);
		// Under armor the combo adds one point per hit: 5, then 6, then 7, so the computer ends at
		// 95 − 18 = 77 while the player stays at 95.
		Assert.Equal(95 - 5 - 6 - 7, Cpu.Life);
		Assert.Equal(95, Me.Life);
		Assert.Contains("x3", Engine.Lines);
		// The two waits bracket when the combo label disappears: it is still shown after 6.2 s
		// more and gone 0.5 s after that.
		Engine.Wait(6.2f);
		Assert.Contains("x3", Engine.Lines);
		Engine.Wait(0.5f);
		Assert.DoesNotContain("x3", Engine.Lines);

		// By now the armor has run out, so a contact hurts the player again.
		Engine.Wait(2f);
		Hit(Computer + "/Body", Fighter + "/Head");
		Assert.True(Me.Life < 95);
	}

	[Fact]
	public void PowerUpsSpawnWhilePlayingTakeEffectWhenTouchedAndTimedOnesEnd_NoneInTheArena()
	{
		TestGame.StartPlayer();
		// The power-up checks here run only after tournaments 1 and 2 are marked completed.
		Completed(1);
		Completed(2);
		TestGame.Click("Training");
		Fight("Street", "Easy");
		Engine.Wait(8.1f);
		// After 8.1 s of play exactly one power-up has spawned.
		Assert.Single(Object.FindObjectsOfType<PowerUpScript>());
		TestGame.Log.Clear();
		Hit(Computer + "/Body", Fighter + "/Head");
		PickUp("Recovery");
		// The contact just before took the player to 95, and Recovery restores 100. Skull2 then
		// takes 20 off that.
		Assert.Equal(100, Me.Life);
		PickUp("Skull2");
		Assert.Equal(80, Me.Life);
		PickUp("Attack");
		Assert.Contains("+ 1 Strength", Engine.Lines);
		Hit(Computer + "/Body", Fighter + "/Head");
		// With +1 Strength the contact costs the computer 6 instead of 5.
		Assert.Equal(95 - 6, Cpu.Life);
		PickUp("SwitchOthers");
		Assert.True(GameObject.Find(Computer).GetComponent<RagdollScript>().Switched);
		// Each kind is touched once. Switch flips the player, and Defense gives one level of
		// defense.
		foreach (string kind in new[] { "Switch", "Gravity", "GravityOthers", "Big", "Small", "SmallOthers", "Flexible", "FlexibleOthers", "Defense", "Kick" }) {
			PickUp(kind);
		}
		Assert.True(GameObject.Find(Fighter).GetComponent<RagdollScript>().Switched);
		Assert.Equal(1, Me.DefenseLvlPowerUp);
		// Ten seconds are enough for every timed effect here to end, including both switches.
		Engine.Wait(10f);
		Assert.False(GameObject.Find(Fighter).GetComponent<RagdollScript>().Switched);
		Assert.False(GameObject.Find(Computer).GetComponent<RagdollScript>().Switched);
		Assert.DoesNotContain(TestGame.Log, Failed);

		Abort();
		Fight("Arena", "Easy");
		// The Arena spawns no power-up even after 9 s.
		Engine.Wait(9f);
		Assert.Empty(Object.FindObjectsOfType<PowerUpScript>());
	}

	[Fact]
	public void EachSpecialFiresOnceUntilTheSpecialPowerUpRechargesIt()
	{
		// For each special id, this is the object its effect leaves to touch the computer. A null
		// entry means there is nothing to hit; id 7's wind is expected to do no damage.
		string[] leaves = { "PowerBall(Clone)", null, null, Fighter + "/Head", null, "Bolt(Clone)", "ElectricBall2(Clone)", Fighter + "/Wind", "Poison(Clone)" };
		TestGame.StartPlayer();
		TestGame.Click("Training");
		for (int id = 0; id < 9; id++) {
			Player.specialSkillId = id;
			Fight("Street", "Easy");
			TestGame.Log.Clear();
			// The on-screen button is the localized name in brackets. It is clicked with the
			// brackets trimmed, and after use it shows as disabled.
			string button = "[" + GameController.Instance.Lang.GetString(SpecialSkill.Names[id]) + "]";
			TestGame.Click(button.Trim('[', ']'));
			Assert.Contains(button + " (disabled)", Engine.Lines);
			if (leaves[id] != null) {
				Hit(leaves[id], Computer + "/Body");
				Assert.Equal(id == 7 ? 100 : 90, Cpu.Life);
			}
			if (id == 7) {
				// An untagged collider in the wind is no fighter and is left alone.
				new GameObject("Ground").AddComponent<Collider2D>();
				Hit(leaves[id], "Ground");
			}
			// Only special 1 makes the player untouchable.
			Assert.Equal(id == 1, Me.untouchable);
			// The Special power-up re-enables the button.
			PickUp("Special");
			Assert.Contains(button, Engine.Lines);
			Assert.DoesNotContain(TestGame.Log, Failed);
			Abort();
		}
	}

	[Fact]
	public void AKickWaitsForAFullChargeAndTheRulesTakeAwaySpecialsAndKicks()
	{
		TestGame.StartPlayer();
		Completed(1);
		TestGame.Click("Training");
		Fight("Street", "Easy");
		TestGame.Click("Kick >>");
		// A kick is refused until the charge is full. After 5 s one kick goes out and the button
		// is disabled.
		Assert.Equal(0, Me.Kicks);
		Engine.Wait(5f);
		TestGame.Click("Kick >>");
		Assert.Equal(1, Me.Kicks);
		Assert.Contains("[<< Kick] (disabled)", Engine.Lines);
		Abort();

		// The Dojo offers kicks but no specials.
		Fight("Dojo", "Easy");
		Assert.Contains("[Kick >>]", Engine.Text);
		Assert.DoesNotContain("Energy ball", Engine.Text);
		Abort();

		// The level is loaded directly with a tournament that carries the NO_KICKS rule. In it the
		// computer never kicks and the special button comes back.
		ScreenManager.LoadLevelWithLoadingScreenSingleplayer("GamePlayLevel1", new object[] { 0, new GLTournament(1, "Street", "", 0, 3, 5, GLTournament.TournamentRule.NO_KICKS) });
		Engine.Wait(5.5f);
		Hit(Fighter + "/Head", Computer + "/Body");
		Assert.Equal(95, Me.Life);
		Assert.Equal(0, Cpu.Kicks);
		Assert.Contains("[Energy ball]", Engine.Lines);
		Assert.DoesNotContain("Kick", Engine.Text);
	}

	[Fact]
	public void TheWasteYardsToxicFighterComesInPlayGoesAtItsFirstHitAndComesBackTwoSecondsLater()
	{
		TestGame.StartPlayer();
		// Level 6, plus three clicks right, reaches the tournament this test plays.
		Player.lvl = 6;
		TestGame.Click("Tournament");
		TestGame.Click("i_right");
		TestGame.Click("i_right");
		TestGame.Click("i_right");
		TestGame.Click("Enter tournament");
		TestGame.Click("Play next match");
		TestGame.Until(() => Engine.Text.Contains("== Get ready =="));
		TestGame.Click("Ready");
		// The toxic fighter is absent when the match starts and appears within 2 s.
		Assert.Null(GameObject.Find(Toxic));
		Engine.Wait(2f);
		Assert.NotNull(GameController.Instance.ToxicPlayer);
		Hit(Fighter + "/Body", Toxic + "/Body");
		// One contact costs the player 7 Life and removes the toxic fighter. It is back 2 s later.
		Assert.Equal(100 - 7, Me.Life);
		Assert.Null(GameController.Instance.ToxicPlayer);
		Assert.Null(GameObject.Find(Toxic));
		Engine.Wait(2f);
		Assert.NotNull(GameObject.Find(Toxic));
	}

	[Fact]
	public void PauseFreezesTheMatchContinueGoesOnAndAbortLeavesTrainingWithoutReward()
	{
		TestGame.StartPlayer();
		TestGame.Click("Training");
		Fight("Street", "Easy");
		Engine.Key(KeyCode.Escape);
		TestGame.Step();
		Assert.Contains("== Pause ==", Engine.Text);
		Engine.Wait(6f);
		// Six paused seconds do not charge the kick, while five more running seconds do, as in the
		// kick test.
		Assert.False(Me.isKickCharged());
		TestGame.Click("Continue");
		Assert.DoesNotContain("== Pause ==", Engine.Text);
		Engine.Wait(5f);
		Assert.True(Me.isKickCharged());
		Abort();
		Assert.Contains("[ Street]", Engine.Text);
		// Aborting Training pays nothing: money stays at the starting 20 and XP at 0.
		Assert.Equal(20, TestGame.Saved().money);
		Assert.Equal(0, Player.ptsXP);
	}

	[Fact]
	public void DamageAddsAttackComboAndGlovesThenKickAndFireMultiplyAndDefenseTakesUpToHalf()
	{
		GLPlayer p = new GLPlayer(2, 0, 4, 0, 0, Color.white, Color.black, -1, 0, 0, 0, 0, "CPU", Color.black);
		p.applyDamage(3, 1, 2, 1, false, false);
		// Traced values: 100 − 11 × 0.8 = 91.2.
		Assert.Equal(100 - 11 * 0.8f, p.Life, 3);
		p.Life = 100;
		p.applyDamage(3, 2, 2, 1, true, true);
		// This gives 100 − 2 × 11 × 1.5 × 2 × 0.8 = 47.2.
		Assert.Equal(100 - 2 * 11 * 1.5f * 2 * 0.8f, p.Life, 3);
		p.Life = 100;
		p.DefenseLvlPowerUp = 8;
		p.applyDamage(5, 1, 0, 0, false, false);
		// With DefenseLvlPowerUp 8, a 5-point blow still leaves 95.
		Assert.Equal(95, p.Life, 3);
		p.applyDamage(200, 1, 0, 0, false, false);
		// A blow larger than the remaining Life stops Life at 0, not below it.
		Assert.Equal(0, p.Life);
	}

}
