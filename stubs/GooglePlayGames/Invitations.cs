// Stand-in for Google Play Games real-time invitations between the two signed-in players, through stubs/Server.
using System;
using System.Text.Json.Nodes;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    public static class Invitations
    {
        static ServerLink link;
        static Action<Invitation> received;

        // An invitation from the other player arrived; its InvitationId is the room id it was sent with. Listening signs in.
        public static event Action<Invitation> Received
        {
            add
            {
                SignIn();
                received += value;
            }
            remove
            {
                received -= value;
            }
        }

        // The invited player declined.
        public static event Action Declined;

        public static void Send(string roomId)
        {
            Request(new JsonObject { ["op"] = "invite", ["room"] = roomId });
        }

        public static void Accept(Invitation invitation)
        {
            Request(new JsonObject { ["op"] = "accept", ["room"] = invitation.InvitationId });
        }

        public static void Decline(Invitation invitation)
        {
            Request(new JsonObject { ["op"] = "decline", ["room"] = invitation.InvitationId });
        }

        static void Request(JsonObject message)
        {
            if (SignIn())
            {
                link.Send(message);
            }
        }

        // Signs in under GPG_PLAYER, else the Social user's name, on first use and again after the server was lost.
        static bool SignIn()
        {
            if (link == null && (link = ServerLink.Open(Receive)) != null)
            {
                link.Send(new JsonObject { ["op"] = "signin", ["name"] = Environment.GetEnvironmentVariable("GPG_PLAYER") ?? Social.localUser.userName });
            }
            if (link == null)
            {
                Debug.Log("gpg: no server at " + ServerLink.Address);
            }
            return link != null;
        }

        static void Receive(JsonObject message)
        {
            switch (message == null ? "gone" : (string)message["op"])
            {
                case "gone":
                    link = null;
                    break;
                case "invite":
                    received?.Invoke(new Invitation(new Participant((string)message["from"]), (string)message["room"]));
                    break;
                case "decline":
                    Declined?.Invoke();
                    break;
            }
        }
    }
}
