/*
 * Lists the menu's tournaments as training levels in the left column, and shows the picked level's
 * thumbnail and description in the right one. A click on an unlocked level stores its index in the
 * player definition at once, loads that level's icon and opens a TrainingDifficultyWindow.
 * DoDrawGUI draws that window after the screen itself, so it lies on top of the screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Training: the levels Menu.Start unlocked can be picked, and the picked one opens the difficulty
/// window that starts the match. The last pick is remembered.
/// </summary>
public class TrainingScreen2 : MenuScreen {

	List<GLTournament> tournaments;
	BaseWindow difficultyWindow;
	Texture2D levelThumbnail;

	public TrainingScreen2()
	{
		tournaments = Menu.Instance.Tournaments;
		// The stored index is zero-based while the icon names start at 1, so index 0 loads
		// Icons/i_level1.
		levelThumbnail = (Texture2D)Resources.Load("Icons/i_level" + (playerDef.lastSelectedTraining+1), typeof(Texture2D));

		CheckPopups();
	}

	protected override void DoDrawGUI()
	{
		base.DoDrawGUI();

		if(difficultyWindow!=null && difficultyWindow.Showing)
			difficultyWindow.drawOnGUI();
	}

	protected override void LeftColumn()
	{
		GUILayout.Space(30f*ratio);
		for(int i=0;i<tournaments.Count;i++)
		{
			GLTournament t = tournaments[i];
			// A locked level gets a greyed, unclickable button with the lock icon. GUI.enabled is
			// set back to true after each button so later controls stay active.
			GUI.enabled = t.Unlocked;
			if(GUILayout.Button(new GUIContent(" "+t.Name, t.Unlocked ? i_level : i_lock), i==playerDef.lastSelectedTraining ? Menu.Instance.yellowButtonStyle : Menu.Instance.Skin.button, GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio)))
			{
				playerDef.lastSelectedTraining = i;
				PreferencesManager.SavePlayerDefinition();
				levelThumbnail = (Texture2D)Resources.Load("Icons/i_level" + (i+1), typeof(Texture2D));

				// The index is the one the window turns into the scene name, GamePlayLevel(i+1).
				difficultyWindow = new TrainingDifficultyWindow(new Rect(Screen.width/2-140*ratio, Screen.height/2-186*ratio, 280*ratio, 372*ratio), i, t, i_wins, i_coins);
				difficultyWindow.Showing = true;
			}
			GUI.enabled = true;
			GUILayout.Space(10f*ratio);
		}
	}

	protected override void RightColumn()
	{
		GUILayout.Space(30f*ratio);
		GUILayout.Label(levelThumbnail, Menu.Instance.emptyStyleCenter, GUILayout.Width(260f*ratio), GUILayout.Height(124f*ratio));
		// lastSelectedTraining indexes the tournaments list directly, so it must stay below the
		// list's count.
		GUILayout.Label(tournaments[playerDef.lastSelectedTraining].Description, Menu.Instance.emptyStyleCenter, GUILayout.Width(260f*ratio), GUILayout.Height(57f*ratio));
	}

	protected override void ActionsArea()
	{
		if(GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57f*ratio), GUILayout.Height(57f*ratio)))
		{
			PreviousScreen();
		}
	}
}
