using UnityEngine;

#if UNITY_ANDROID || UNITY_EDITOR

public class InvitationWindow : BaseWindow{

	private FriendConnectionManager friendConnectionManager;
	
	public InvitationWindow(Rect rect, FriendConnectionManager friendConnectionManager)
		: base(rect)
	{
		this.friendConnectionManager = friendConnectionManager;
	}
	
	public override void drawContent(int windowID)
	{
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation = friendConnectionManager.PendingInvitation;
        if (invitation == null)
        {
            Showing = false;
        }
        caption = "Invitation to friend match!";
		GUILayout.Space (20*ratio);
        string inviter = (invitation != null && invitation.Inviter != null && invitation.Inviter.DisplayName != null) ? invitation.Inviter.DisplayName : "someone";
		GUILayout.Label ("You have an invitation to a friend online match from " + inviter + ".", labelStyle, GUILayout.Width (260*ratio), GUILayout.Height (124*ratio));
		GUILayout.Space (10*ratio);
		if (GUILayout.Button ("Accept", Menu.Instance.yellowButtonStyle, GUILayout.Width (260 * ratio), GUILayout.Height(57*ratio))) {
			Showing = false;
            FriendConnectionManager.Instance.AcceptInvitation();
		}
        GUILayout.Space(10 * ratio);
        if (GUILayout.Button("Decline", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
        {
            Showing = false;
            FriendConnectionManager.Instance.DeclineInvitation();
        }
	}
}
#endif
