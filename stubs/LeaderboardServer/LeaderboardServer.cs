// Plain stand-in for the game's leaderboard server (in memory, on 127.0.0.1); not the real server.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public sealed class LeaderboardServer : IDisposable
{
    private sealed class User
    {
        public string Nick;
        public int? Score;
        public int Order;
    }

    private readonly object _lock = new object();
    private readonly Dictionary<string, User> _users = new Dictionary<string, User>();
    private readonly HttpListener _listener = new HttpListener();
    private Thread _thread;

    public LeaderboardServer(int port)
    {
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Start()
    {
        _listener.Start();
        _thread = new Thread(Loop) { IsBackground = true };
        _thread.Start();
    }

    public void Dispose()
    {
        _listener.Close();
        _thread?.Join(2000);
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static void Main()
    {
        if (!int.TryParse(Environment.GetEnvironmentVariable("LEADERBOARD_PORT"), out int port))
        {
            port = 5055;
        }
        var server = new LeaderboardServer(port);
        server.Start();
        Console.WriteLine("Leaderboard stand-in on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    private void Loop()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception)
            {
                continue; // listener closed (loop ends) or a failed accept
            }
            try
            {
                object body = Route(context.Request, out int status);
                byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                context.Response.Abort(); // client went away; never leave it hanging
            }
        }
    }

    private object Route(HttpListenerRequest request, out int status)
    {
        string route = request.HttpMethod + " " + request.Url.AbsolutePath;
        NameValueCollection args = request.HttpMethod == "POST" ? ReadForm(request) : request.QueryString;
        string dui = args["dui"] ?? "";
        status = 200;
        lock (_lock)
        {
            _users.TryGetValue(dui, out User user);
            List<User> ranked = _users.Values.Where(u => u.Score != null)
                .OrderByDescending(u => u.Score.Value).ThenBy(u => u.Order).ToList();
            switch (route)
            {
                case "POST /register":
                    string nick = args["nick"];
                    if (dui == "" || string.IsNullOrEmpty(nick))
                    {
                        status = 400;
                        return new { error = "dui and nick required" };
                    }
                    if (user == null)
                    {
                        _users[dui] = new User { Order = _users.Count };
                    }
                    _users[dui].Nick = nick;
                    return new { ok = true };
                case "POST /score":
                    if (user == null)
                    {
                        status = 404;
                        return new { error = "unknown user" };
                    }
                    if (!int.TryParse(args["score"], out int score))
                    {
                        status = 400;
                        return new { error = "bad score" };
                    }
                    user.Score = Math.Max(user.Score ?? int.MinValue, score);
                    return new { ok = true };
                case "GET /score":
                    return new { score = user?.Score ?? -1 };
                case "GET /top":
                    if (!int.TryParse(args["count"], out int count) || count < 0)
                    {
                        status = 400;
                        return new { error = "bad count" };
                    }
                    return ranked.Take(count)
                        .Select((u, i) => new { rank = i + 1, username = u.Nick, score = u.Score.Value }).ToArray();
                case "GET /rank":
                    int index = user == null ? -1 : ranked.IndexOf(user);
                    if (index < 0)
                    {
                        status = 404;
                        return new { error = "no score" };
                    }
                    return new { rank = index + 1 };
                default:
                    status = 404;
                    return new { error = "not found" };
            }
        }
    }

    private static NameValueCollection ReadForm(HttpListenerRequest request)
    {
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            return HttpUtility.ParseQueryString(reader.ReadToEnd());
        }
    }
}
