// Stand-in for Photon3Unity3D (ExitGames.Client.Photon.PhotonPeer).
namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        // Milliseconds; only a received packet moves it, so offline it stays 0.
        public int TimestampOfLastSocketReceive { get; internal set; }
    }
}
