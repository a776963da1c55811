// Stand-in for the game's data server (zombiechasing_data.php, zombiechasing_email.php): answers 200 "ok" and prints the fields it got.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class DataServer
{
    readonly HttpListener http = new HttpListener();
    readonly List<KeyValuePair<string, Dictionary<string, string>>> got = new List<KeyValuePair<string, Dictionary<string, string>>>();

    // A copy of what was received so far: (path, form fields), in order.
    public List<KeyValuePair<string, Dictionary<string, string>>> Received { get { lock (got) return new List<KeyValuePair<string, Dictionary<string, string>>>(got); } }

    public static DataServer Start(int port)
    {
        DataServer s = new DataServer();
        s.http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        s.http.Start();
        new Thread(s.Serve) { IsBackground = true }.Start();
        return s;
    }

    public void Stop() { http.Close(); }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = http.GetContext(); } catch { return; }
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in new StreamReader(c.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                fields[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            string path = c.Request.Url.AbsolutePath;
            lock (got) got.Add(new KeyValuePair<string, Dictionary<string, string>>(path, fields));
            List<string> shown = new List<string>();
            foreach (KeyValuePair<string, string> f in fields) shown.Add(f.Key + "=" + f.Value);
            Console.WriteLine(path + " " + string.Join(" ", shown));
            byte[] ok = Encoding.UTF8.GetBytes("ok");
            c.Response.OutputStream.Write(ok, 0, ok.Length);
            c.Response.Close();
        }
    }

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        Start(port);
        Console.WriteLine("data server on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
