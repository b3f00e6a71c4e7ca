using UnityEngine;

/// <summary>
/// The player's fighter: skill levels leading to SkillsScreen, the special ability leading to
/// SpecialAbilityScreen2, and health leading to the recovery window.
/// </summary>
public class FighterScreen : MenuScreen {

	// The first visit, straight after the profile on a first run, starts the tutorial here.
	public FighterScreen()
	{
		Tutorial(1);
	}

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
		Pulse(4);
		if(GUILayout.Button(Menu.Instance.Lang.GetString("upgrade"), GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
		{
			NextScreen(new SkillsScreen(), this);
		}
		GUI.color = new Color(1,1,1,1);
	}

	protected override void RightColumn()
	{
		GUILayout.Space(30f*ratio);
		Pulse(2);
		if(GUILayout.Button(new GUIContent(" "+Menu.Instance.Lang.GetString(SpecialSkill.Names[playerDef.specialSkillId]), i_special), GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
		{
			Tutorial(2);
			NextScreen(new SpecialAbilityScreen2(), this);
		}
		GUI.color = new Color(1,1,1,1);
		GUILayout.Space(10f*ratio);
		if(GUILayout.Button(new GUIContent(" "+playerDef.health+"%", Images.Instance.i_health), GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
		{
			((RecoveryWindow)recoveryWindow).SetFighterScreen(this);
			recoveryWindow.Showing = true;
		}
	}

	protected override void ActionsArea()
	{
		Pulse(5);
		if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			// Stage 6 sends the player to a first match.
			Tutorial(5);
			PreviousScreen();
		}
		GUI.color = new Color(1,1,1,1);
	}

	// The tutorial moves on from this stage only; the step is saved at once.
	private void Tutorial(int stage)
	{
		if(playerDef.menuTutorialStage==stage)
		{
			playerDef.menuTutorialStage=stage+1;
			PreferencesManager.SavePlayerDefinition();
		}
	}

	// Pulses alpha between 0.5 and 1 to point the tutorial at the next button.
	private void Pulse(int stage)
	{
		if(playerDef.menuTutorialStage==stage)
			GUI.color = new Color(1,1,1,Mathf.Abs( Mathf.Sin(Time.realtimeSinceStartup*4))*0.5f+0.5f);
	}
}
