using UnityEngine;

/// <summary>
/// The player's fighter: skill levels leading to SkillsScreen, the special ability leading to
/// SpecialAbilityScreen2, and health leading to the recovery window.
/// </summary>
public class FighterScreen : MenuScreen {

	protected override void LeftColumn()
	{
		GUILayout.Space(30f*ratio);
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" "+(playerDef.hitLvl+playerDef.boostAttack), i_attack), Menu.Instance.frameStyle, GUILayout.Width(60f*ratio), GUILayout.Height(57f*ratio));
		GUILayout.Space(10f*ratio);
		GUILayout.Label(new GUIContent(" "+(playerDef.defenseLvl+playerDef.boostDefense), i_defense), Menu.Instance.frameStyle, GUILayout.Width(60f*ratio), GUILayout.Height(57f*ratio));
		GUILayout.Space(10f*ratio);
		GUILayout.Label(new GUIContent(" "+playerDef.specialLvl, i_special), Menu.Instance.frameStyle, GUILayout.Width(60f*ratio), GUILayout.Height(57f*ratio));
		GUILayout.Space(10f*ratio);
		GUILayout.Label(new GUIContent(" "+playerDef.kickLvl, i_kick), Menu.Instance.frameStyle, GUILayout.Width(60f*ratio), GUILayout.Height(57f*ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10f*ratio);
		if(GUILayout.Button(Menu.Instance.Lang.GetString("upgrade"), GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
		{
			NextScreen(new SkillsScreen(), this);
		}
	}

	protected override void RightColumn()
	{
		GUILayout.Space(30f*ratio);
		if(GUILayout.Button(new GUIContent(" "+Menu.Instance.Lang.GetString(SpecialSkill.Names[playerDef.specialSkillId]), i_special), GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
		{
			NextScreen(new SpecialAbilityScreen2(), this);
		}
		GUILayout.Space(10f*ratio);
		if(GUILayout.Button(new GUIContent(" "+playerDef.health+"%", Images.Instance.i_health), GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
		{
			((RecoveryWindow)recoveryWindow).SetFighterScreen(this);
			recoveryWindow.Showing = true;
		}
	}

	protected override void ActionsArea()
	{
		if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			PreviousScreen();
		}
	}
}
