// Stand-in for Photon PUN classic: PhotonNetwork, talking to stubs/Server (setting PHOTON_SERVER, default 127.0.0.1:5055).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

public static class PhotonNetwork
{
    public static NetworkingPeer networkingPeer = new NetworkingPeer();

    static string ServerAddress => Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "127.0.0.1:5055";

    // Offline this client is never in a room.
    public static PhotonPlayer[] playerList => new PhotonPlayer[0];

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return EnterRoom("create room " + roomName);
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return EnterRoom("join or create room " + roomName);
    }

    public static bool JoinRoom(string roomName)
    {
        return EnterRoom("join room " + roomName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName, typeof(GameObject)), position, rotation);
        PhotonView view = gameObject.GetComponent<PhotonView>();
        view.instantiationData = data;
        return gameObject;
    }

    public static void Destroy(GameObject targetGo)
    {
        UnityEngine.Object.Destroy(targetGo);
    }

    public static int GetPing()
    {
        return 0;
    }

    public static void Disconnect()
    {
        Debug.Log("photon: disconnected");
    }

    // The room requests of stubs/Server plug in here; until then a room needs a server this client can talk to.
    static bool EnterRoom(string request)
    {
        Debug.Log("photon: " + request + ": " + (ServerAnswers() ? "the server at " + ServerAddress + " answered, but online rooms are not built yet" : "no server at " + ServerAddress));
        SendMonoMessage("OnFailedToConnectToPhoton");
        return false;
    }

    static bool ServerAnswers()
    {
        string[] hostPort = ServerAddress.Split(':');
        using (TcpClient client = new TcpClient())
        {
            try
            {
                return client.ConnectAsync(hostPort[0], int.Parse(hostPort[1])).Wait(1000);
            }
            catch (AggregateException)
            {
                return false;
            }
        }
    }

    // Calls the parameterless method of that name, public or not, on every MonoBehaviour in the scene.
    internal static void SendMonoMessage(string methodName)
    {
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo method = FindMethod(behaviour.GetType(), methodName, new object[0]).FirstOrDefault();
            if (method != null)
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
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
