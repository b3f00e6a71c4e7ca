/// <summary>
/// Prices and levels. Raising a skill to level n costs 10 * n coins. Experience points add up over
/// the game: level n is left at 25 * (n + 1) * (n + 2) points, so level 0 ends at 50, level 1 at
/// 150, level 2 at 300.
/// </summary>
public static class GLCostCalculator {

	public static float calculateSkillUpgradeCost(int level) {
		return 10 * level;
	}

	public static float calculateNextLevelXp(int lvl) {
		return 25 * (lvl + 1) * (lvl + 2);
	}

	public static bool haveEnoughMoney(float cost) {
		return PreferencesManager.PlayerDefinition.money >= cost;
	}

	public static bool haveEnoughGold(float gold) {
		return PreferencesManager.PlayerDefinition.gold >= gold;
	}

	public static void spendMoney(float cost) {
		PreferencesManager.PlayerDefinition.money -= cost;
	}
}
