// Stand-in for Photon3Unity3D (ExitGames.Client.Photon.PhotonPeer and Hashtable).
namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        // Environment.TickCount (ms) of the last message from the server; offline it stays 0.
        public int TimestampOfLastSocketReceive { get; internal set; }
    }

    // Room properties, keyed by name.
    public class Hashtable : System.Collections.Generic.Dictionary<object, object>
    {
    }
}
