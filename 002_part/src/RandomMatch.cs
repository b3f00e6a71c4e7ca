/*
 * Simulates a match result from a random health value between -100 and 100, then records it as
 * though the match had been played. Play stores the tournament and its progress, takes the overall
 * progress from Menu.Instance, and passes the value and its ratio to GameFinished. GameFinished
 * fills a GameReport, adds it to both progress records through UpdateTournamentProgress, spends
 * one remaining match, grants money only on a win and XP in every case, then saves the player.
 * Play must run before GameFinished, because it sets the report, progress and tournament that
 * GameFinished reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RandomMatch {
    protected GameReport report;
    private MultiplayerTournamentProgress progress;
    private MultiplayerTournamentProgress overallProgress;
    private GLTournament tournament;

    public RandomMatch() {}
  
    public void Play(int tournamentId, MultiplayerTournamentProgress progress, GLTournament tournament) {
        float temp = UnityEngine.Random.Range(-100f, 100f);
        report = new GameReport();
        this.progress = progress;
        this.tournament = tournament;

        overallProgress = Menu.Instance.OverallProgress;
        // The ratio is health divided by 100, so 40 gives 0.4 and -40 gives -0.4.
        GameFinished(temp, temp / 100);
        Debug.Log("HEALTH: " + temp);
    }

    public void GameFinished(float life, float lifeRatio) {
        report.duration = 0;

        // Only positive health counts as a win, so 40 wins and 0 does not.
        if(life > 0)
            report.won = true;
        report.healthRemaining = life;
        report.opponentsName = "Short";
        report.tournamentId = tournament.TournamentId;
        report.season = progress.tournamentPlayedTimes;
        // The opponent's health mirrors the player's, so 40 gives -40.
        report.opponentsHealthRemaining = life * -1;
        report.date = DateTime.Today.ToShortDateString();
        report.time = DateTime.Now.ToShortTimeString();
        
        UpdateTournamentProgress(progress, report, tournament);
        // The same report is recorded again in the overall progress; the null tournament there
        // skips the match-count check.
        UpdateTournamentProgress(overallProgress, report, null);

        PreferencesManager.PlayerDefinition.remainingMatches--;
        // The old value is copied after the decrement, so both fields match.
        PreferencesManager.PlayerDefinition.remainingMatchesOld = PreferencesManager.PlayerDefinition.remainingMatches;
        DateTime now = DateTime.Now;
        PreferencesManager.PlayerDefinition.dateOld = DateTime.Today.Date.ToShortDateString();
        
        // add the rewards to the money
        if(report.won) {
            float reward = GLRewardCalculator.calculateReward(tournament.TournamentId, 
                                                    report.duration, 
                                                    lifeRatio, 
                                                    3, 
                                                    3);
            PreferencesManager.PlayerDefinition.money += reward;
            PreferencesManager.PlayerDefinition.moneyTotal += reward;
        }
        
        // The opponent ratio is the player's negated, so 0.4 gives -0.4.
        float oppRatio = -lifeRatio;
        float xpPoints = GLRewardCalculator.calculateXpPoints(tournament.TournamentId, report.duration, lifeRatio, oppRatio, 3, 3);
        PreferencesManager.PlayerDefinition.ptsXP += xpPoints;

        // Saved once, after money, XP and match counts have all changed.
        PreferencesManager.SavePlayerDefinition();
    }
    
    /// <summary>
    /// Arrays have a fixed size, so the report is appended by copying the old entries and the
    /// report into a list and storing a new array.
    /// </summary>
    private void UpdateTournamentProgress(MultiplayerTournamentProgress progress, GameReport report, GLTournament tournament) {
        List<GameReport> list = new List<GameReport>();
        // A null array starts empty, so the report becomes its first entry.
        if(progress.gamesReports == null)
            progress.gamesReports = new GameReport[0];
        list.AddRange(progress.gamesReports);
        list.Add(report);
        progress.gamesReports = list.ToArray();
        
        if(report.won) {
            progress.gamesWon++;
            // A win after a win extends the streak (2 becomes 3); a win after a loss restarts it
            // at 1.
            if(progress.lastGameWon) {
                progress.gamesWonInRow++;
            }
            else {
                progress.gamesWonInRow = 1;
            }
            
            progress.lastGameWon = true;
        }
        else {
            progress.gamesLost++;
            if(!progress.lastGameWon) {
                progress.gamesLostInRow++;
            }
            else {
                progress.gamesLostInRow = 1;
            }
            
            progress.lastGameWon = false;
        }
        
        progress.gamesPlayed++;
        progress.gamesPlayedFinished++;
        
        if(tournament != null && progress.gamesPlayed == tournament.Matches) {
        }
        
        // Each progress record is saved on its own.
        PreferencesManager.SaveMultiplayerTournamentProgress(progress);
    }
}
