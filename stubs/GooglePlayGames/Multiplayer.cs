// Stand-in for Google Play Games (GooglePlayGames.BasicApi.Multiplayer): an invitation and its sender.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }

        public string ParticipantId { get; }
        public string DisplayName { get; }
    }

    public class Invitation
    {
        public Invitation(Participant inviter, string invitationId)
        {
            Inviter = inviter;
            InvitationId = invitationId;
        }

        public Participant Inviter { get; }
        public string InvitationId { get; }
    }
}
