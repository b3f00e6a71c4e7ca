// Stand-in for Photon PUN classic: the small data types (players, stream, targets, rooms, RPC attribute).
using System;
using System.Collections.Generic;

public class NetworkingPeer : ExitGames.Client.Photon.PhotonPeer
{
}

public class PhotonPlayer
{
    internal PhotonPlayer(int id)
    {
        ID = id;
    }

    // The actor number: 1, 2... in the order the players joined the room.
    public int ID { get; }
}

public struct PhotonMessageInfo
{
}

public enum PhotonTargets
{
    All = 0,
    Others = 1
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class RoomInfo
{
}

public class RoomOptions
{
    public bool isOpen = true;
    public bool isVisible = true;
    public byte maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
    // The keys of customRoomProperties that random joins can match on.
    public string[] customRoomPropertiesForLobby = new string[0];
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

// OnPhotonSerializeView gets a writing stream to fill, or a reading one holding the values sent, same CLR types.
public class PhotonStream
{
    internal readonly Queue<object> values;

    internal PhotonStream(bool write, IEnumerable<object> received = null)
    {
        isWriting = write;
        values = new Queue<object>(received ?? new object[0]);
    }

    public bool isWriting { get; }

    public void SendNext(object obj)
    {
        values.Enqueue(obj);
    }

    public object ReceiveNext()
    {
        return values.Dequeue();
    }
}
