// Stand-in for the game's ranking server: a small HTTP server on 127.0.0.1 with its data in memory, answering the
// three endpoints CommunicationManager calls. Run it with `dotnet run --project stubs/RankingServer -- PORT`, or
// start it in-process with RankingServer.Start(port).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public sealed class RankingServer : IDisposable
{
    const int STAGE_COUNT = 5;
    const int TOP = 50;
    const string NO_DATA = "NoData,-1,0,";

    sealed class Entry
    {
        public string name;
        public int userId;
        public int score;
        public long order;
    }

    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    int lastUserId;
    long nextOrder;
    // 1 ステージ毎、ユーザー毎の最高スコア
    readonly Dictionary<int, Dictionary<int, Entry>> best = new Dictionary<int, Dictionary<int, Entry>>();

    public int Port { get; }

    RankingServer(int in_port)
    {
        Port = in_port;
        listener.Prefixes.Add("http://127.0.0.1:" + in_port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    /// <summary>Starts on the given port, or on a free one when the port is 0.</summary>
    public static RankingServer Start(int in_port)
    {
        if (in_port == 0)
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            in_port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        return new RankingServer(in_port);
    }

    public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

    public void Dispose()
    {
        listener.Close();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Answer(context));
        }
    }

    void Answer(HttpListenerContext in_context)
    {
        var request = in_context.Request;
        var response = in_context.Response;
        string body;
        int status = 200;
        try
        {
            var form = ReadForm(request);
            switch (request.HttpMethod + " " + request.Url.AbsolutePath)
            {
                case "POST /apps/ranking/registeruser.php": body = Register(form["username"]).ToString(); break;
                case "POST /apps/ranking/updatescore.php":
                    body = UpdateScore(int.Parse(form["stage"]), form["username"], int.Parse(form["score"]), int.Parse(form["userid"])) ? "True" : "False";
                    break;
                case "GET /apps/ranking/getalltop50.php": body = AllTop50(); break;
                default: status = 404; body = "Not Found"; break;
            }
        }
        catch (Exception e) when (e is KeyNotFoundException || e is FormatException || e is OverflowException)
        {
            status = 400;
            body = "Bad Request";
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        response.StatusCode = status;
        response.ContentType = "text/plain; charset=utf-8";
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest in_request)
    {
        var form = new Dictionary<string, string>();
        if (!in_request.HasEntityBody) { return form; }
        string text = new System.IO.StreamReader(in_request.InputStream, Encoding.UTF8).ReadToEnd();
        foreach (var pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }

    /// <summary>Answers a new user id.</summary>
    public int Register(string in_username)
    {
        lock (gate) { return ++lastUserId; }
    }

    /// <summary>Keeps the user's best score for the stage; true when it stands in the stage's top 50.</summary>
    public bool UpdateScore(int in_stage, string in_username, int in_score, int in_userId)
    {
        lock (gate)
        {
            if (!best.TryGetValue(in_stage, out var stage)) { best[in_stage] = stage = new Dictionary<int, Entry>(); }
            if (!stage.TryGetValue(in_userId, out var entry) || entry.score < in_score)
            {
                stage[in_userId] = new Entry { name = in_username, userId = in_userId, score = in_score, order = nextOrder++ };
            }
            return Ranked(in_stage).Take(TOP).Any(e => e.userId == in_userId);
        }
    }

    IEnumerable<Entry> Ranked(int in_stage)
    {
        if (!best.TryGetValue(in_stage, out var stage)) { return Enumerable.Empty<Entry>(); }
        return stage.Values.OrderByDescending(e => e.score).ThenBy(e => e.order);
    }

    /// <summary>Stages 1 to 5: the top 50 as "name,id,score," best first, padded with NoData, each block followed by a comma.</summary>
    public string AllTop50()
    {
        var text = new StringBuilder();
        lock (gate)
        {
            for (int s = 1; s <= STAGE_COUNT; s++)
            {
                var top = Ranked(s).Take(TOP).ToList();
                foreach (var e in top) { text.Append(e.name).Append(',').Append(e.userId).Append(',').Append(e.score).Append(','); }
                for (int i = top.Count; i < TOP; i++) { text.Append(NO_DATA); }
                text.Append(',');
            }
        }
        return text.ToString();
    }

    static int Main(string[] in_args)
    {
        int port = in_args.Length > 0 ? int.Parse(in_args[0]) : 5080;
        using (var server = Start(port))
        {
            Console.WriteLine("ranking server stand-in on " + server.BaseUrl + " (Ctrl+C to stop)");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
        }
        return 0;
    }
}
