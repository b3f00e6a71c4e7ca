// Stand-in for the Photon and Google Play Games transport: one JSON object per line to stubs/Server (setting PHOTON_SERVER, default 127.0.0.1:5055).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;

internal class ServerLink
{
    internal static string Address => Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "127.0.0.1:5055";

    readonly TcpClient client;
    readonly StreamWriter writer;
    readonly ConcurrentQueue<JsonObject> incoming = new ConcurrentQueue<JsonObject>();
    readonly Action<JsonObject> receive;
    bool closed;
    // Environment.TickCount of the last message received, and the last ping's round trip in ms.
    internal volatile int lastReceive, ping;

    ServerLink(TcpClient client, Action<JsonObject> receive)
    {
        this.client = client;
        this.receive = receive;
        client.NoDelay = true;
        writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        new Thread(Read) { IsBackground = true }.Start();
        Engine.Network += Poll;
    }

    // A connection whose messages go to receive on the main thread at the next frame (null: the server is gone), or null if no server answers.
    internal static ServerLink Open(Action<JsonObject> receive)
    {
        string[] hostPort = Address.Split(':');
        // The link is TCP carrying one JSON line per message, where Photon on port 5055 uses its
        // binary protocol over UDP.
        TcpClient client = new TcpClient();
        try
        {
            if (client.ConnectAsync(hostPort[0], int.Parse(hostPort[1])).Wait(1000))
            {
                return new ServerLink(client, receive);
            }
        }
        catch (AggregateException)
        {
        }
        client.Dispose();
        return null;
    }

    internal void Send(JsonObject message)
    {
        try
        {
            writer.WriteLine(message.ToJsonString());
        }
        catch (IOException)
        {
        }
    }

    internal void Close()
    {
        closed = true;
        Engine.Network -= Poll;
        client.Close();
    }

    void Read()
    {
        try
        {
            StreamReader reader = new StreamReader(client.GetStream());
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                JsonObject message = JsonNode.Parse(line).AsObject();
                lastReceive = Environment.TickCount;
                if ((string)message["op"] == "pong")
                {
                    ping = lastReceive - (int)message["t"];
                }
                incoming.Enqueue(message);
            }
        }
        catch (IOException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        incoming.Enqueue(null);
    }

    void Poll()
    {
        JsonObject message;
        while (!closed && incoming.TryDequeue(out message))
        {
            if (message == null)
            {
                Close();
            }
            try
            {
                receive(message);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }

    // A value as [type, fields...], so that it comes back as the same CLR type.
    internal static JsonNode Encode(object value)
    {
        // Only these types can be sent; PUN also sends short, long, double, Hashtable and
        // PhotonPlayer values, which throw here.
        switch (value)
        {
            case null: return null;
            case int i: return new JsonArray("int", i);
            case float f: return new JsonArray("float", f);
            case bool b: return new JsonArray("bool", b);
            case string s: return new JsonArray("string", s);
            case byte y: return new JsonArray("byte", y);
            case Vector2 v: return new JsonArray("Vector2", v.x, v.y);
            case Vector3 v: return new JsonArray("Vector3", v.x, v.y, v.z);
            case Quaternion q: return new JsonArray("Quaternion", q.x, q.y, q.z, q.w);
            case Color c: return new JsonArray("Color", c.r, c.g, c.b, c.a);
            case object[] a: return new JsonArray(new JsonNode[] { "object[]" }.Concat(a.Select(Encode)).ToArray());
            default: throw new ArgumentException("photon: cannot send a " + value.GetType());
        }
    }

    internal static object Decode(JsonNode node)
    {
        if (node == null)
        {
            return null;
        }
        JsonArray a = node.AsArray();
        float F(int i) => a[i].GetValue<float>();
        switch ((string)a[0])
        {
            case "int": return a[1].GetValue<int>();
            case "float": return F(1);
            case "bool": return a[1].GetValue<bool>();
            case "string": return a[1].GetValue<string>();
            case "byte": return a[1].GetValue<byte>();
            case "Vector2": return new Vector2(F(1), F(2));
            case "Vector3": return new Vector3(F(1), F(2), F(3));
            case "Quaternion": return new Quaternion(F(1), F(2), F(3), F(4));
            case "Color": return new Color(F(1), F(2), F(3), F(4));
            default: return a.Skip(1).Select(Decode).ToArray();
        }
    }
}
