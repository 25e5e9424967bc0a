// Stand-in for the multiplayer service's game server (Photon's cloud): a relay on a loopback port.
// Clients join a room by name; when a room holds two, each is told of the other; each message from
// one is passed to the other; a closed connection tells the other that its peer left.
// Wire protocol, one UTF-8 line a message:
//   client to relay: "join <room>" joins the room, made if absent; any other line goes to the others
//                    in the room as it is (the game's client sends "msg <receiver> [data]").
//   relay to client: "rooms <name>|<name>..." on every change of the rooms; "connected <id>" and
//                    "disconnected <id>" of the peer; the lines the peer sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class PhotonServer : IDisposable
{
    sealed class Client
    {
        public int id;
        public string room;
        public StreamWriter writer;
    }

    readonly TcpListener listener;
    readonly List<Client> clients = new List<Client>();
    int lastId;

    /// <summary>Listens on 127.0.0.1 at the port; 0 takes a free one.</summary>
    public PhotonServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    /// <summary>dotnet run --project stubs/PhotonServer -- [port]; the port defaults to 5055.</summary>
    public static void Main(string[] args)
    {
        using var server = new PhotonServer(args.Length > 0 ? int.Parse(args[0]) : 5055);
        Console.WriteLine("Relay listening on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Dispose() => listener.Stop();

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient tcp = listener.AcceptTcpClient();
                new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException) { } // stopped
    }

    void Serve(TcpClient tcp)
    {
        var client = new Client { writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true, NewLine = "\n" } };
        lock (clients) { client.id = ++lastId; clients.Add(client); SendRooms(); }
        var reader = new StreamReader(tcp.GetStream());
        try
        {
            for (string line; (line = reader.ReadLine()) != null;)
                lock (clients)
                    if (line.StartsWith("join ")) Join(client, line.Substring(5));
                    else foreach (Client other in Others(client)) Send(other, line);
        }
        catch (IOException) { } // the connection dropped
        lock (clients)
        {
            clients.Remove(client);
            foreach (Client other in Others(client)) Send(other, "disconnected " + client.id);
            SendRooms();
        }
        tcp.Close();
    }

    void Join(Client client, string room)
    {
        client.room = room;
        List<Client> others = Others(client);
        if (others.Count == 1)
        {
            Send(client, "connected " + others[0].id);
            Send(others[0], "connected " + client.id);
        }
        SendRooms();
    }

    List<Client> Others(Client client) => clients.Where(c => c != client && c.room != null && c.room == client.room).ToList();

    void SendRooms()
    {
        string line = "rooms " + string.Join("|", clients.Where(c => c.room != null).Select(c => c.room).Distinct());
        foreach (Client c in clients) Send(c, line);
    }

    static void Send(Client client, string line)
    {
        try { client.writer.WriteLine(line); }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { } // it is leaving; its own thread tells the others
    }
}
