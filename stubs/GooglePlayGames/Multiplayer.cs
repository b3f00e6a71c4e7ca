// Stand-in for Google Play Games (GooglePlayGames.BasicApi.Multiplayer): an invitation and its sender.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public Participant(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }

    /// <summary>
    /// Unlike the library's Invitation, no type or variant is kept.
    /// </summary>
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
