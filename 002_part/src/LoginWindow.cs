/*
 * Asks the player to sign in through Unity's social login. On success it initializes friend
 * connections, records the sign-in in saved player data and hides the window. Cancel only hides
 * it.
 */
using UnityEngine;

public class LoginWindow : BaseWindow{

    public LoginWindow(Rect rect)
        : base(rect)
    {

    }
    
    public override void drawContent(int windowID)
    {
        caption = "Login";
        GUILayout.Space(20 * ratio);
        GUILayout.Label("To continue please log in via Google Games account.", labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
        GUILayout.Space(10*ratio);
        if (GUILayout.Button(new GUIContent("Log in"), Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            // The result arrives through this callback rather than as a return value. On failure
            // nothing changes, so the window stays open for another try.
            UnityEngine.Social.localUser.Authenticate((bool success) => { 
                if(success)
                {
                    FriendConnectionManager.Instance.Initialize();
                    // The flag is saved immediately so the signed-in state is kept across
                    // sessions.
                    PreferencesManager.PlayerDefinition.signedInGPS = true;
                    PreferencesManager.SavePlayerDefinition();
                    Showing = false;
                }
            });
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);
        if (GUILayout.Button("Cancel", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            Showing = false;
        }
        
    }

    
}
