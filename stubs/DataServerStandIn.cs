// Stand-in for the game's data server: an HTTP server on 127.0.0.1 that keeps each user's posted save and returns it,
// speaking DataServer's protocol (form post of base64 of the XOR-scrambled "sig<user>#<sum>"+data or "gig<user>#").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class DataServerStandIn
{
    // the server's own copy of the key shared with DataServer
    static readonly int[] Shuffles = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
    static HttpListener _Listener;

    // Starts the server on a free port and points IG_DATA_SERVER and IG_DATA_SERVER_PORT at it; returns its address.
    public static string Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        _Listener = listener;
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("IG_DATA_SERVER", "http://127.0.0.1/node2/");
        Environment.SetEnvironmentVariable("IG_DATA_SERVER_PORT", port.ToString());
        return "http://127.0.0.1:" + port + "/node2/";
    }

    public static void Stop()
    {
        _Listener?.Close();
        _Listener = null;
    }

    static void Serve(HttpListener listener)
    {
        var saves = new Dictionary<string, string>();
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string answer = "";
            try
            {
                string base64 = Uri.UnescapeDataString(new StreamReader(context.Request.InputStream).ReadToEnd());
                byte[] bytes = Convert.FromBase64String(base64);
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] ^= (byte)Shuffles[i % Shuffles.Length];
                int separator = Array.IndexOf(bytes, (byte)'#');
                string command = Encoding.UTF8.GetString(bytes, 0, 3);
                string user = Encoding.UTF8.GetString(bytes, 3, separator - 3);
                if (command == "sig")
                {
                    saves[user] = base64;
                    context.Response.StatusCode = 200;
                }
                else if (command == "gig")
                {
                    context.Response.StatusCode = saves.TryGetValue(user, out string save) ? 200 : 404;
                    answer = Uri.EscapeDataString(save ?? "");
                }
                else
                    context.Response.StatusCode = 400;
            }
            catch (Exception)
            {
                context.Response.StatusCode = 400;
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
