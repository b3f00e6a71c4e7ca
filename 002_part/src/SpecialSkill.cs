/// <summary>
/// A fighter's special: fired once, then disabled until a recharge. The ids follow the order of
/// the specials in SpecialAbilityScreen2, and Names holds their text keys.
/// </summary>
public class SpecialSkill {

	public static string[] Names = new string[] { "energy_ball", "armor", "invisibility", "fire_punch", "big", "bolt", "electric_missle", "wind", "poison" };

	private bool enabled = true;

	public bool Enabled {
		get { return enabled; }
		set { enabled = value; }
	}

	public void Fire(GLPlayer player) {
		GameController controller = GameController.Instance;
		switch (player.SpecialSkillId) {
		case 0:
			controller.FirePowerBall(player);
			break;
		case 1:
			controller.SetUntouchable(player);
			break;
		case 2:
			controller.SetInvisible(player);
			break;
		case 3:
			controller.SetFireArms(player);
			break;
		case 4:
			controller.SetBig(player, false);
			break;
		case 5:
			controller.FireBolt(player);
			break;
		case 6:
			controller.FireElectricBall(player);
			break;
		case 7:
			controller.SetWind(player);
			break;
		case 8:
			controller.FirePoison(player);
			break;
		}
	}
}
