// A stand-in of the game's ranking server: the ranking.cgi that stood next to the application on its
// web server. It listens on loopback (port as the argument, default 8080) and answers a form POST to
// .../ranking.cgi with XML: one result element (OK, or why a registration was refused) and one ranking
// element per stored entry, highest score first. mode=regist stores the name, score, date and the
// client's address. Entries last as long as the server runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

public static class RankingServer
{
    private class Entry
    {
        public string Date, Name, Host;
        public uint Score;
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        Start(port);
        Console.WriteLine("ranking.cgi on http://localhost:" + port + "/ (Ctrl+C ends it)");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on http://localhost:port/ until the listener is stopped.</summary>
    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        var entries = new List<Entry>();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) when (!listener.IsListening) { return; }
                Answer(context, entries);
            }
        });
        return listener;
    }

    private static void Answer(HttpListenerContext context, List<Entry> entries)
    {
        if (context.Request.HttpMethod != "POST" || !context.Request.Url.AbsolutePath.EndsWith("/ranking.cgi"))
        {
            context.Response.StatusCode = 404;
            context.Response.Close();
            return;
        }
        var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string result = "OK";
        if (form["mode"] == "regist")
        {
            if (string.IsNullOrEmpty(form["name"])) result = "No name.";
            else if (!uint.TryParse(form["score"], NumberStyles.None, CultureInfo.InvariantCulture, out uint score)) result = "The score is not a whole number.";
            else entries.Add(new Entry { Date = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), Name = form["name"], Score = score, Host = context.Request.RemoteEndPoint.Address.ToString() });
        }
        var answer = new XElement("ranking_response", new XElement("result", result),
            entries.OrderByDescending(e => e.Score).Select(e => new XElement("ranking",
                new XAttribute("date", e.Date), new XAttribute("name", WebUtility.UrlEncode(e.Name)),
                new XAttribute("score", e.Score), new XAttribute("host", e.Host))));
        byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
