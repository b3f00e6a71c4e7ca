using UnityEngine;

/// <summary>
/// A fighter of one match: its levels, looks, life and match counters. Id 1 is the local player or
/// the host, 2 and up the others, 0 the toxic fighter.
/// </summary>
public class GLPlayer {

	private bool isKicking;
	private int combo;

	public bool controlled;
	public bool untouchable;
	public float kickDeltaTime;

	public GLPlayer(int playerId, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, Color fill, Color outline, int specialSkillId, int hatId, int shortsId, int glovesId, int bootsId, string name, Color light)
		: this(playerId, hitLvl, defenseLvl, speedLvl, specialLvl, fill, outline, specialSkillId, hatId, shortsId, glovesId, bootsId, name, 0, 0, 0, 1f, light) {
	}

	/// <summary>
	/// health is the share of LifeFull the fighter starts with.
	/// </summary>
	public GLPlayer(int playerId, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, Color fill, Color outline, int specialSkillId, int hatId, int shortsId, int glovesId, int bootsId, string name, int lvl, int wons, int looses, float health, Color light) {
		PlayerId = playerId;
		HitLvl = hitLvl;
		DefenseLvl = defenseLvl;
		SpeedLvl = speedLvl;
		SpecialLvl = specialLvl;
		ColorFill = fill;
		ColorOutline = outline;
		ColorLight = light;
		SpecialSkillId = specialSkillId;
		this.hatId = hatId;
		this.shortsId = shortsId;
		this.glovesId = glovesId;
		this.bootsId = bootsId;
		Name = name;
		Level = lvl;
		Wons = wons;
		Looses = looses;
		SelectedGloves = EquipmentsManager.GetEquipment(glovesId);
		LifeFull = 100;
		Life = health * LifeFull;
	}

	public int PlayerId { get; private set; }
	public string Name { get; private set; }
	public int Level { get; private set; }
	public int Wons { get; private set; }
	public int Looses { get; private set; }
	public int HitLvl { get; private set; }
	public int DefenseLvl { get; private set; }
	public int SpeedLvl { get; private set; }
	public int SpecialLvl { get; private set; }
	public int HitLvlPowerUp { get; set; }
	public int DefenseLvlPowerUp { get; set; }
	public int SpeedLvlPowerUp { get; set; }
	public int SpecialSkillId { get; private set; }
	public int hatId { get; private set; }
	public int shortsId { get; private set; }
	public int glovesId { get; private set; }
	public int bootsId { get; private set; }
	public GLEquipment SelectedGloves { get; private set; }
	public Color ColorFill { get; private set; }
	public Color ColorOutline { get; private set; }
	public Color ColorLight { get; private set; }
	public int Clan { get; private set; }

	public float Life { get; set; }
	public float LifeFull { get; set; }
	public float LifeLast { get; set; }
	public int DifficultyLvl { get; set; }
	public bool ControlEnabled { get; set; }
	public bool FireArms { get; set; }
	public float LastComboTime { get; set; }
	public float LastAliveInfoReceivedTime { get; set; }
	public Vector3 Position { get; set; }
	public int Kicks { get; private set; }
	public int MaxCombo { get; private set; }

	public float LifeRatioRemaining {
		get { return Mathf.Clamp01(Life / LifeFull); }
	}

	/// <summary>
	/// Every kick started counts in Kicks.
	/// </summary>
	public bool IsKicking {
		get { return isKicking; }
		set {
			if (value) {
				Kicks++;
			}
			isKicking = value;
		}
	}

	public int Combo {
		get { return combo; }
		set {
			combo = value;
			MaxCombo = Mathf.Max(MaxCombo, combo);
		}
	}

	/// <summary>
	/// Seconds a kick takes to charge: 5, less a quarter second per kick level, at least 1.
	/// </summary>
	public float kickChargeTime() {
		return Mathf.Max(5f - 0.25f * (SpeedLvl + SpeedLvlPowerUp), 1f);
	}

	public bool isKickCharged() {
		return kickDeltaTime >= kickChargeTime();
	}

	/// <summary>
	/// Damage = hits x (5 + attack + combo + gloves), x1.5 for a kick and x2 with fire arms, less 5%
	/// per defence level (power-ups included) up to half. Life does not go below 0.
	/// </summary>
	public void applyDamage(int attack, int hits, int combo, float glovesBonus, bool kicking, bool fireArms) {
		float amount = hits * (5 + attack + combo + glovesBonus);
		if (kicking) {
			amount *= 1.5f;
		}
		if (fireArms) {
			amount *= 2;
		}
		amount *= 1 - Mathf.Min(0.05f * (DefenseLvl + DefenseLvlPowerUp), 0.5f);
		Life = Mathf.Max(Life - amount, 0);
	}
}
