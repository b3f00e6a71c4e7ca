using UnityEngine;

/// <summary>
/// What a tournament match pays. A won match pays 2 coins per tournament id plus up to 3 for the
/// life left (winning the title pays 5 + 5 * tournament id on top, see AchievementsManager). Every
/// match, won or lost, gives 5 experience points per tournament id plus up to 10 for the damage
/// dealt and up to 10 for the life left. Ratios outside 0..1 count as their nearest end.
/// </summary>
public static class GLRewardCalculator {

	public static float calculateReward(int tournamentId, float duration, float lifeRatio, int maxCombo, int kicks) {
		return 2 * tournamentId + Mathf.Round(3 * Mathf.Clamp01(lifeRatio));
	}

	public static float calculateXpPoints(int tournamentId, float duration, float lifeRatio, float damage, int maxCombo, int kicks) {
		return 5 * tournamentId + Mathf.Round(10 * Mathf.Clamp01(damage) + 10 * Mathf.Clamp01(lifeRatio));
	}
}
