// Stand-in for Photon PUN classic: PhotonNetwork, talking to stubs/Server (setting PHOTON_SERVER, default 127.0.0.1:5055).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;

public static class PhotonNetwork
{
    public static NetworkingPeer networkingPeer = new NetworkingPeer();

    static ServerLink link;
    static PhotonPlayer[] players = new PhotonPlayer[0];
    static int nextViewId;

    static PhotonNetwork()
    {
        Engine.Network += Update;
    }

    // This client's player; ID -1 until it is in a room.
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(-1);

    // The players in this client's room, itself included; none when not in a room.
    public static PhotonPlayer[] playerList => players;

    static bool InRoom => players.Length > 0;

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        // The lobby is ignored and every room is listed in one lobby here, unlike PUN, which puts
        // the room in the given TypedLobby.
        return EnterRoom("create", roomName, roomOptions);
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return EnterRoom("joinorcreate", roomName, roomOptions);
    }

    public static bool JoinRoom(string roomName)
    {
        return EnterRoom("join", roomName, new RoomOptions());
    }

    // Joins an open, visible, not full room whose lobby properties hold these values and whose size is
    // expectedMaxPlayers (0: any); if there is none: OnPhotonRandomJoinFailed.
    public static bool JoinRandomRoom(ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return EnterRoom("random", null, new RoomOptions { maxPlayers = expectedMaxPlayers, customRoomProperties = expectedCustomRoomProperties, customRoomPropertiesForLobby = expectedCustomRoomProperties.Keys.Select(k => (string)k).ToArray() });
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    /// <summary>
    /// The group is ignored here, unlike PUN, where it sets the interest group that the view's
    /// updates go to.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        int viewId = 0;
        // Out of a room, the prefab is still copied locally and keeps the prefab's own view id,
        // where PUN logs an error and returns null.
        if (InRoom)
        {
            viewId = nextViewId++;
            link.Send(new JsonObject { ["op"] = "inst", ["view"] = viewId, ["prefab"] = prefabName, ["pos"] = ServerLink.Encode(position), ["rot"] = ServerLink.Encode(rotation), ["data"] = ServerLink.Encode(data) });
        }
        return Spawn(prefabName, position, rotation, data, viewId, true);
    }

    public static void Destroy(GameObject targetGo)
    {
        PhotonView view = targetGo == null ? null : targetGo.GetComponent<PhotonView>();
        if (InRoom && view != null)
        {
            link.Send(new JsonObject { ["op"] = "destroy", ["view"] = view.viewID });
        }
        UnityEngine.Object.Destroy(targetGo);
    }

    public static int GetPing()
    {
        return link == null ? 0 : link.ping;
    }

    // Leaves the room and closes the connection.
    public static void Disconnect()
    {
        // No OnDisconnectedFromPhoton callback follows, unlike PUN.
        link?.Send(new JsonObject { ["op"] = "leave" });
        Close();
        Debug.Log("photon: disconnected");
    }

    internal static void SendRpc(int viewId, string methodName, object[] parameters)
    {
        if (InRoom)
        {
            link.Send(new JsonObject { ["op"] = "rpc", ["view"] = viewId, ["name"] = methodName, ["args"] = ServerLink.Encode(parameters) });
        }
    }

    // Connects on the first room request; no server: OnFailedToConnectToPhoton.
    static bool EnterRoom(string request, string roomName, RoomOptions roomOptions)
    {
        // Unlike PUN, no prior connect call is needed: the room request itself opens the
        // connection.
        if (link == null)
        {
            link = ServerLink.Open(Receive);
        }
        if (link == null)
        {
            Debug.Log("photon: " + request + " " + roomName + ": no server at " + ServerLink.Address);
            SendMonoMessage("OnFailedToConnectToPhoton");
            return false;
        }
        JsonObject properties = new JsonObject();
        foreach (string key in roomOptions.customRoomPropertiesForLobby)
        {
            properties[key] = ServerLink.Encode(roomOptions.customRoomProperties[key]);
        }
        link.Send(new JsonObject { ["op"] = request, ["room"] = roomName, ["max"] = roomOptions.maxPlayers, ["open"] = roomOptions.isOpen, ["visible"] = roomOptions.isVisible, ["props"] = properties });
        return true;
    }

    static void Close()
    {
        link?.Close();
        link = null;
        players = new PhotonPlayer[0];
        player = new PhotonPlayer(-1);
    }

    // Every frame while connected: a ping each second, the owned views' streams every third frame (0.1 s).
    static void Update()
    {
        if (link == null)
        {
            return;
        }
        networkingPeer.TimestampOfLastSocketReceive = link.lastReceive;
        if (Time.frameCount % 30 == 0)
        {
            link.Send(new JsonObject { ["op"] = "ping", ["t"] = Environment.TickCount });
        }
        if (!InRoom || Time.frameCount % 3 != 0)
        {
            return;
        }
        // All owned views in the scene stream on a fixed frame count, rather than at PUN's
        // sendRateOnSerialize.
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => v.isMine))
        {
            PhotonStream stream = new PhotonStream(true);
            Serialize(view, stream);
            if (stream.values.Count > 0)
            {
                link.Send(new JsonObject { ["op"] = "ser", ["view"] = view.viewID, ["data"] = ServerLink.Encode(stream.values.ToArray()) });
            }
        }
    }

    // What the server sends, on the main thread; null: the server is gone.
    static void Receive(JsonObject message)
    {
        if (message == null)
        {
            Close();
            Debug.Log("photon: lost the server at " + ServerLink.Address);
            SendMonoMessage("OnConnectionFail");
            return;
        }
        string op = (string)message["op"];
        switch (op)
        {
            case "joined":
                player = new PhotonPlayer((int)message["actor"]);
                nextViewId = (int)message["views"];
                players = message["players"].AsArray().Select(id => new PhotonPlayer((int)id)).ToArray();
                SendMonoMessage("OnJoinedRoom");
                break;
            case "entered":
            case "left":
                players = message["players"].AsArray().Select(id => new PhotonPlayer((int)id)).ToArray();
                SendMonoMessage(op == "entered" ? "OnPhotonPlayerConnected" : "OnPhotonPlayerDisconnected", new PhotonPlayer((int)message["actor"]));
                break;
            case "failed":
                string request = (string)message["request"];
                // These callbacks get no arguments here, where PUN passes an object[] holding the
                // error code and message.
                SendMonoMessage(request == "random" ? "OnPhotonRandomJoinFailed" : request == "create" ? "OnPhotonCreateRoomFailed" : "OnPhotonJoinRoomFailed");
                break;
            case "inst":
                Spawn((string)message["prefab"], (Vector3)ServerLink.Decode(message["pos"]), (Quaternion)ServerLink.Decode(message["rot"]), (object[])ServerLink.Decode(message["data"]), (int)message["view"], false);
                break;
            case "rpc":
            case "destroy":
            case "ser":
                PhotonView view = UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == (int)message["view"]);
                if (view == null)
                {
                    Debug.Log("photon: no view " + message["view"] + " for " + op + " " + message["name"]);
                }
                else if (op == "rpc")
                {
                    view.Execute((string)message["name"], (object[])ServerLink.Decode(message["args"]));
                }
                else if (op == "destroy")
                {
                    UnityEngine.Object.Destroy(view.gameObject);
                }
                else
                {
                    Serialize(view, new PhotonStream(false, (object[])ServerLink.Decode(message["data"])));
                }
                break;
        }
    }

    // The view's id, owner and data are set on the prefab while it is copied, so the copy has them from Awake on.
    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, object[] data, int viewId, bool mine)
    {
        GameObject prefab = (GameObject)Resources.Load(prefabName, typeof(GameObject));
        PhotonView view = prefab.GetComponent<PhotonView>();
        int sceneId = view.viewID;
        view.viewID = viewId == 0 ? sceneId : viewId;
        view.isMine = mine;
        view.instantiationData = data;
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        view.viewID = sceneId;
        view.isMine = true;
        view.instantiationData = null;
        return gameObject;
    }

    // OnPhotonSerializeView on each script of the view's object, writing or reading the one stream.
    static void Serialize(PhotonView view, PhotonStream stream)
    {
        object[] arguments = { stream, new PhotonMessageInfo() };
        // Every script with the method is called, where PUN calls only the components the view
        // observes.
        foreach (MonoBehaviour behaviour in view.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = FindMethod(behaviour.GetType(), "OnPhotonSerializeView", arguments).FirstOrDefault();
            try
            {
                method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }

    // A PUN callback: the method of that name, with the value or parameterless, on every MonoBehaviour in the scene.
    internal static void SendMonoMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            Engine.Deliver(behaviour, methodName, value != null, value);
        }
    }

    // Instance methods of that name, most derived class first, whose parameters take exactly these arguments.
    internal static IEnumerable<MethodInfo> FindMethod(Type type, string methodName, object[] arguments)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name == methodName && parameters.Length == arguments.Length
                    && parameters.Select((p, i) => arguments[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(arguments[i])).All(ok => ok))
                {
                    yield return method;
                }
            }
        }
    }
}
