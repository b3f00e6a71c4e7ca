// Stand-in for Google Play Games real-time invitations between the two signed-in players (through stubs/Server later).
using System;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    public static class Invitations
    {
        // An invitation from the other player arrived; its InvitationId is the room id it was sent with.
        public static event Action<Invitation> Received;
        // The invited player accepted the invitation sent with this room id.
        public static event Action<string> Accepted;
        // The invited player declined.
        public static event Action Declined;

        public static void Send(string roomId)
        {
            Debug.Log("gpg: no server, invitation to room " + roomId + " not sent");
        }

        public static void Accept(Invitation invitation)
        {
            Debug.Log("gpg: no server, invitation " + invitation.InvitationId + " not accepted");
        }

        public static void Decline(Invitation invitation)
        {
            Debug.Log("gpg: no server, invitation " + invitation.InvitationId + " not declined");
        }
    }
}
