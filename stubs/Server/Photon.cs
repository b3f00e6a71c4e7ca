// Stand-in for the Photon cloud (rooms, relay) and Google Play Games invitations: one JSON object per line over TCP on loopback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

public static class Photon
{
	class Client
	{
		public int Id;
		public StreamWriter Writer;
		public Room Room;
		public int Actor;
		public string Name;
	}

	class Room
	{
		public string Name;
		public int MaxPlayers;
		public bool IsOpen;
		public bool IsVisible;
		// The properties random joins match on.
		public JsonObject Properties;
		public int LastActor;
		public List<Client> Players = new List<Client>();
		// Network instantiations not destroyed yet, replayed to every later joiner.
		public List<JsonObject> Instantiations = new List<JsonObject>();
	}

	static readonly object gate = new object();
	static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static readonly List<Client> signedIn = new List<Client>();
	static readonly Dictionary<string, Client> inviters = new Dictionary<string, Client>();
	static int lastClient;

	public static void Start(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("photon: listening on 127.0.0.1:" + port);
		new Thread(() => {
			while (true) {
				TcpClient tcp = listener.AcceptTcpClient();
				new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	static void Serve(TcpClient tcp)
	{
		tcp.NoDelay = true;
		Client client = new Client { Id = Interlocked.Increment(ref lastClient), Writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true } };
		try {
			StreamReader reader = new StreamReader(tcp.GetStream());
			string line;
			while ((line = reader.ReadLine()) != null) {
				lock (gate) {
					Console.WriteLine("photon: client " + client.Id + ": " + line);
					Handle(client, JsonNode.Parse(line).AsObject());
				}
			}
		} catch (IOException) {
		}
		lock (gate) {
			Console.WriteLine("photon: client " + client.Id + " gone");
			Leave(client);
			signedIn.Remove(client);
		}
		tcp.Close();
	}

	static void Handle(Client client, JsonObject message)
	{
		Room room = client.Room;
		string op = (string)message["op"];
		switch (op) {
		case "create":
		case "join":
		case "joinorcreate":
		case "random":
			Enter(client, message, op);
			break;
		case "leave":
			Leave(client);
			break;
		case "inst":
			room?.Instantiations.Add(message);
			ToOthers(client, message);
			break;
		case "destroy":
			room?.Instantiations.RemoveAll(i => (int)i["view"] == (int)message["view"]);
			ToOthers(client, message);
			break;
		case "rpc":
		case "ser":
			ToOthers(client, message);
			break;
		case "ping":
			message["op"] = "pong";
			Send(client, message);
			break;
		case "signin":
			client.Name = (string)message["name"];
			signedIn.Add(client);
			break;
		case "invite":
			inviters[(string)message["room"]] = client;
			message["from"] = client.Name;
			// The invitation goes to the first other signed-in client, whoever the inviter meant;
			// Google Play Games delivers it only to the players the inviter picked.
			Send(signedIn.FirstOrDefault(c => c != client), message);
			break;
		case "accept":
		case "decline":
			Client inviter;
			inviters.Remove((string)message["room"], out inviter);
			Send(inviter, message);
			break;
		}
	}

	static void Enter(Client client, JsonObject message, string op)
	{
		string name = (string)message["room"];
		JsonObject properties = message["props"].AsObject();
		Room room;
		if (op == "random") {
			int max = (int)message["max"];
			room = rooms.Values.FirstOrDefault(r => r.IsOpen && r.IsVisible && !Full(r) && (max == 0 || r.MaxPlayers == max)
				&& properties.All(p => r.Properties.ContainsKey(p.Key) && JsonNode.DeepEquals(r.Properties[p.Key], p.Value)));
		} else {
			rooms.TryGetValue(name, out room);
		}
		bool created = room == null && (op == "create" || op == "joinorcreate");
		if (created) {
			room = new Room { Name = name, MaxPlayers = (int)message["max"], IsOpen = (bool)message["open"], IsVisible = (bool)message["visible"], Properties = properties };
		}
		if (client.Room != null || room == null || op == "create" && !created || !room.IsOpen || Full(room)) {
			Send(client, new JsonObject { ["op"] = "failed", ["request"] = op });
			return;
		}
		rooms[room.Name] = room;
		client.Room = room;
		client.Actor = ++room.LastActor;
		room.Players.Add(client);
		// Each actor gets its own block of view ids for its network instantiations.
		Send(client, new JsonObject { ["op"] = "joined", ["room"] = room.Name, ["actor"] = client.Actor, ["players"] = Actors(room), ["views"] = client.Actor * 1000 + 1 });
		foreach (JsonObject instantiation in room.Instantiations) {
			Send(client, instantiation);
		}
		ToOthers(client, new JsonObject { ["op"] = "entered", ["actor"] = client.Actor, ["players"] = Actors(room) });
	}

	/// <summary>
	/// A leaving player's instantiations stay in the room and are replayed to later joiners;
	/// Photon's default room option CleanupCacheOnLeave removes a leaving player's cached events.
	/// </summary>
	static void Leave(Client client)
	{
		Room room = client.Room;
		if (room == null) {
			return;
		}
		room.Players.Remove(client);
		client.Room = null;
		foreach (Client other in room.Players) {
			Send(other, new JsonObject { ["op"] = "left", ["actor"] = client.Actor, ["players"] = Actors(room) });
		}
		if (room.Players.Count == 0) {
			rooms.Remove(room.Name);
		}
	}

	static bool Full(Room room)
	{
		return room.MaxPlayers > 0 && room.Players.Count >= room.MaxPlayers;
	}

	static JsonArray Actors(Room room)
	{
		return new JsonArray(room.Players.Select(p => (JsonNode)p.Actor).ToArray());
	}

	static void ToOthers(Client client, JsonObject message)
	{
		if (client.Room != null) {
			foreach (Client other in client.Room.Players) {
				if (other != client) {
					Send(other, message);
				}
			}
		}
	}

	static void Send(Client client, JsonObject message)
	{
		if (client == null) {
			Console.WriteLine("photon: nobody to pass " + message["op"] + " to");
			return;
		}
		try {
			client.Writer.WriteLine(message.ToJsonString());
		} catch (IOException) {
		} catch (ObjectDisposedException) {
		}
	}
}
