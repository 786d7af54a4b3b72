// Stand-in for the licence server, which cannot be had here. It listens on 127.0.0.1 at the port
// given and answers every registration with the code for an invalid key ({"result":"1"}): it never
// accepts a licence. Point the game at it with the web stand-in's setting, e.g.
// UNITY_WEB_REDIRECT=https://license.example=http://127.0.0.1:PORT
using System;
using System.IO;
using System.Net;
using System.Text;

public static class LicenseServer
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"licence server stand-in on 127.0.0.1:{port} (refuses every key)");
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            Console.WriteLine($"{ctx.Request.HttpMethod} {ctx.Request.Url.AbsolutePath} {body}");
            byte[] reply = Encoding.UTF8.GetBytes("{\"result\":\"1\"}");
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }
    }
}
