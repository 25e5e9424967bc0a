// Stand-in for the Photon multiplayer service's client (PhotonNetwork). It speaks to the relay in
// stubs/PhotonServer, one line a message, and delivers what arrives on the game's thread during a
// frame, as the service's hidden object kept across scene loads does, by SendMessage:
// playerConnected(id) and playerDisconnected(id) to the objects named MultiplayerManager and
// NetworkInfo, and each message to NetworkInfo's receiver it names, with its data.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class RoomInfo
{
    public string name;
}

public static class PhotonNetwork
{
    /// <summary>The relay's host:port: the PHOTON_SERVER environment variable, else the loopback port 5055.</summary>
    public static string serverAddress = Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "127.0.0.1:5055";
    public static bool connected;
    /// <summary>Events that have arrived from the relay so far; the host waits on it before running a frame.</summary>
    public static int received;
    internal static ConcurrentQueue<string> inbox = new ConcurrentQueue<string>();
    static TcpClient client;
    static StreamWriter writer;
    static RoomInfo[] rooms = new RoomInfo[0];

    /// <summary>Connects to the relay; while connected it does nothing, as the service does.</summary>
    public static void ConnectUsingSettings(string gameVersion)
    {
        if (connected) return;
        string[] address = serverAddress.Split(':');
        try { client = new TcpClient(address[0], int.Parse(address[1])); }
        catch (SocketException e) { Debug.Log("Photon: no server at " + serverAddress + ": " + e.Message); return; }
        writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
        var queue = inbox = new ConcurrentQueue<string>();
        var reader = new StreamReader(client.GetStream());
        new Thread(() => Read(reader, queue)) { IsBackground = true }.Start();
        connected = true;
        if (GameObject.Find("PhotonMono") == null) UnityEngine.Object.DontDestroyOnLoad(new GameObject("PhotonMono").AddComponent<PhotonHandler>());
    }

    /// <summary>Joins the room of that name, made if absent.</summary>
    public static void CreateRoom(string roomName) => writer?.WriteLine("join " + roomName);

    public static RoomInfo[] GetRoomList() => rooms;

    /// <summary>Sends a message to the peer's NetworkInfo: the receiver's name and the data it parses, if any.</summary>
    public static void RPC(string receiver, object data = null) => writer?.WriteLine("msg " + receiver + (data == null ? "" : " " + data));

    /// <summary>Closes the connection; the relay tells the peer that this player left.</summary>
    public static void Disconnect()
    {
        client?.Close();
        client = null;
        writer = null;
        connected = false;
        rooms = new RoomInfo[0];
    }

    static void Read(StreamReader reader, ConcurrentQueue<string> queue)
    {
        try
        {
            for (string line; (line = reader.ReadLine()) != null;)
                if (line.StartsWith("rooms ")) rooms = line.Substring(6).Split('|', StringSplitOptions.RemoveEmptyEntries).Select(n => new RoomInfo { name = n }).ToArray();
                else { queue.Enqueue(line); Interlocked.Increment(ref received); }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { } // closed by Disconnect
    }

    internal static void Deliver(string line)
    {
        string[] parts = line.Split(' ', 3);
        if (parts[0] == "msg")
            GameObject.Find("NetworkInfo")?.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
        else
            foreach (string name in new[] { "MultiplayerManager", "NetworkInfo" })
                GameObject.Find(name)?.SendMessage(parts[0] == "connected" ? "playerConnected" : "playerDisconnected", parts[1]);
    }
}

/// <summary>The service's hidden object: each frame it delivers what has arrived.</summary>
public class PhotonHandler : MonoBehaviour
{
    void Update()
    {
        while (PhotonNetwork.inbox.TryDequeue(out string line)) PhotonNetwork.Deliver(line);
    }
}
