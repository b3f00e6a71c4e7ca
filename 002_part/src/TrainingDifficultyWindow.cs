/*
 * Lets the player pick one of four training difficulties and shows the coin reward for that
 * choice. The selection persists across GUI passes in difficultyId. The fight button hides the
 * window and loads the level numbered selectedTournament + 1.
 */
using System;
using System.Text;
using UnityEngine;

public class TrainingDifficultyWindow : BaseWindow
{   
    int difficultyId = 0;
    int selectedTournament = 0;
    GLTournament tournament;

    /// <summary>
    /// Field initializers run during construction, so Menu.Instance must already exist. The labels
    /// stay in whatever language is active at that moment.
    /// </summary>
    private String[] difficultyLabels = new String[]{ 
        Menu.Instance.Lang.GetString("easy"), 
        Menu.Instance.Lang.GetString("medium"),
        Menu.Instance.Lang.GetString("hard"),
        Menu.Instance.Lang.GetString("brutal")};
    private Texture2D iWon;
    private Texture2D iCoins;

    public TrainingDifficultyWindow(Rect rect, int selectedTournament, GLTournament tournament, Texture2D iWon, Texture2D iCoins)
        : base(rect)
    {
        this.selectedTournament = selectedTournament;
        this.tournament = tournament;
        this.iWon = iWon;
        this.iCoins = iCoins;
    }

    public override void drawContent(int windowID)
    {
        caption = Menu.Instance.Lang.GetString("difficulty");

        GUILayout.Space(20 * ratio);

        GUILayout.Label(Menu.Instance.Lang.GetString("difficulty_msg"), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));

        GUILayout.Space(30 * ratio);

        // SelectionGrid returns the clicked index, or the previous one if nothing was clicked.
        // With four labels in four columns it forms one row, so the index is 0 to 3.
        difficultyId = GUILayout.SelectionGrid(difficultyId, difficultyLabels, 4, Menu.Instance.selectionGridStyle, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));

        GUILayout.Space(10 * ratio);

        GUILayout.BeginHorizontal();

        GUILayout.Space(15 * ratio);

        // These padding values are written into labelStyle itself, so they remain for every later
        // use of that style.
        labelStyle.padding.top = Mathf.RoundToInt(14 * ratio);
        labelStyle.padding.bottom = Mathf.RoundToInt(18 * ratio);
        GUILayout.Label(new GUIContent(" " + Menu.Instance.Lang.GetString("reward"), this.iWon), labelStyle, GUILayout.Width(130 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        // The reward is the index plus one; for example, brutal at index 3 shows +4.
        GUILayout.Label(new GUIContent(" +" + (this.difficultyId + 1), this.iCoins), Menu.Instance.frameWhiteStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));

        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        if (GUILayout.Button(Menu.Instance.Lang.GetString("fight"), Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            this.Showing = false;
            // For selectedTournament 0 this loads "GamePlayLevel1". The difficulty index and the
            // tournament are passed as an object array in that order.
            ScreenManager.LoadLevelWithLoadingScreenSingleplayer("GamePlayLevel"+(this.selectedTournament + 1),new object[] { difficultyId ,tournament});
        } 

      
    }

    
}
