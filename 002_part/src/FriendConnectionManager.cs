using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Friend matches through games-service invitations. The inviting side creates a room and sends
/// its id as the invitation; the invited side joins the room named by the invitation it accepts.
/// Made on first use and kept for the whole session.
/// </summary>
public class FriendConnectionManager {

	private static FriendConnectionManager instance = null;
	public static FriendConnectionManager Instance {
		get {
			if (instance == null) {
				instance = new FriendConnectionManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// The invitation waiting for an answer, or null.
	/// </summary>
	public Invitation PendingInvitation { get; private set; }
	/// <summary>
	/// The room of the accepted invitation; null on the inviting side and after Disconnect.
	/// </summary>
	public string RoomId { get; private set; }
	/// <summary>
	/// Set when the invited friend declines.
	/// </summary>
	public bool ConnectionFailed { get; private set; }
	public bool ArcadeModeEnabled { get; private set; }
	public bool SpecialsEnabled { get; private set; }

	/// <summary>
	/// Starts listening for invitations and answers; calling it again changes nothing.
	/// </summary>
	public void Initialize() {
		Invitations.Received -= OnInvitationReceived;
		Invitations.Received += OnInvitationReceived;
		Invitations.Declined -= OnInvitationDeclined;
		Invitations.Declined += OnInvitationDeclined;
	}

	public void AcceptInvitation() {
		Invitations.Accept(PendingInvitation);
		RoomId = PendingInvitation.InvitationId;
		PendingInvitation = null;
		InfinarioController.Instance.ReportInvitationAcceptedGame();
		// The level is a placeholder: the inviting side sends its own once both are in the room.
		ScreenManager.LoadLevel("LoadingScreenFriend", false, RoomId, ArcadeModeEnabled, SpecialsEnabled, "GamePlayLevel1");
	}

	public void DeclineInvitation() {
		Invitations.Decline(PendingInvitation);
		PendingInvitation = null;
		InfinarioController.Instance.ReportInvitationDeclinedGame();
	}

	/// <summary>
	/// The inviting side opens the friend loading screen, which creates the room and invites with
	/// its id.
	/// </summary>
	public void InviteFriend(string level) {
		ScreenManager.LoadLevel("LoadingScreenFriend", true, null, true, true, level);
	}

	// Only the inviting side sends; the invited side joined the room it was sent.
	public void SendRoomId(string roomId) {
		if (RoomId == null) {
			Invitations.Send(roomId);
			InfinarioController.Instance.ReportInvitationSentGame();
		}
	}

	// The invitation carries only the room id. The level reaches the friend over Photon
	// (SetupFriendFight); region, arcade mode and specials are not sent.
	public void SendServerRegion(string region) {
	}

	public void SendLevelId(int levelId) {
	}

	public void SendArcadeMode(bool arcadeModeEnabled) {
	}

	public void SendSpecials(bool specialsEnabled) {
	}

	public void Disconnect() {
		RoomId = null;
		ConnectionFailed = false;
	}

	private void OnInvitationReceived(Invitation invitation) {
		PendingInvitation = invitation;
	}

	private void OnInvitationDeclined() {
		ConnectionFailed = true;
	}
}
