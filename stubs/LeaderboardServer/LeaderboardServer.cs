// Stand-in for the game's own leaderboard web server: the pages create-user.php, login.php,
// forgotPassword.php, post-score.php and get-scores.php under /leaderboard/ that the game reaches
// through LoginManager.baseURL. A plain HTTP server on 127.0.0.1 keeping users and scores in memory;
// it sends no mail. Start: dotnet run --project stubs/LeaderboardServer -- <port>
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public sealed class LeaderboardServer : IDisposable
{
    /// <summary>The boards as post-score.php receives them and in the order get-scores.php lists their tables.</summary>
    static readonly string[] boards = { "callup", "grinder", "dangler", "beauty", "allstar", "mptime", "mpclassic" };
    /// <summary>The boards in the order get-scores.php lists the user's ranks.</summary>
    static readonly string[] rankOrder = { "callup", "grinder", "dangler", "beauty", "allstar", "mpclassic", "mptime" };

    class User
    {
        public int id;
        public string name, password, email;
        public Dictionary<string, int> scores;
    }

    readonly List<User> users = new List<User>();
    readonly HttpListener listener = new HttpListener();

    /// <summary>The address LoginManager.baseURL is set to, ending in /leaderboard/.</summary>
    public string Url { get; }

    public LeaderboardServer(int port)
    {
        Url = "http://127.0.0.1:" + port + "/leaderboard/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>A server on a free port of 127.0.0.1.</summary>
    public static LeaderboardServer OnFreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return new LeaderboardServer(port);
    }

    public static void Main(string[] args)
    {
        using var server = new LeaderboardServer(int.Parse(args.Length > 0 ? args[0] : "8080"));
        Console.WriteLine("Serving " + server.Url);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Dispose() => listener.Close();

    /// <summary>Answers one request at a time, in the order they come.</summary>
    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string answer = Answer(context.Request.Url.AbsolutePath.Substring("/leaderboard/".Length), HttpUtility.ParseQueryString(body));
            if (answer == null) context.Response.StatusCode = 404;
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? ""));
            context.Response.Close();
        }
    }

    string Answer(string page, NameValueCollection form)
    {
        User user;
        switch (page)
        {
            case "create-user.php":
                string email = form["email"];
                if (users.Any(u => u.name == form["username"])) return "-2";
                if (users.Any(u => u.email == email)) return "-3";
                if (!MailAddress.TryCreate(email, out MailAddress address) || address.Address != email) return "-4";
                users.Add(user = new User { id = users.Count + 1, name = form["username"], password = form["password"], email = email });
                return user.id.ToString();
            case "login.php":
                user = users.Find(u => u.name == form["username"] && u.password == form["password"]);
                return user == null ? "-1" : user.id.ToString();
            case "forgotPassword.php":
                return users.Any(u => u.name == form["UserName"]) ? "0" : "-1";
            case "post-score.php":
                user = users.Find(u => u.id == Int(form["user_id"]));
                if (user == null) return "-1";
                user.scores = boards.ToDictionary(b => b, b => Int(form[b]));
                return "0";
            case "get-scores.php":
                user = users.Find(u => u.id == Int(form["user_id"]));
                var players = users.Where(u => u.scores != null).ToList();
                string ranks = string.Concat(rankOrder.Select(b => 1 + players.Count(p => p.scores[b] > (user?.scores?[b] ?? 0)) + "|"));
                return ranks + players.Count + "|" + string.Concat(boards.Select(b =>
                    "%" + string.Concat(players.OrderByDescending(p => p.scores[b]).Select(p => p.name + ":" + p.scores[b] + "|"))));
        }
        return null;
    }

    /// <summary>A form's number; a missing or malformed one counts as 0.</summary>
    static int Int(string value) => int.TryParse(value, out int i) ? i : 0;
}
