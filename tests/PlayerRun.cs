using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;

/// <summary>Runs the player as a user does: a command script on standard input, a prefs file of its own.</summary>
public sealed class PlayerRun : IDisposable
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

    static string Built(string project, string dll)
    {
        var bin = new DirectoryInfo(AppContext.BaseDirectory);   // tests/bin/<config>/<tfm>/
        string config = bin.Parent.Name, tfm = bin.Name;
        DirectoryInfo root = bin;
        while (!Directory.Exists(Path.Combine(root.FullName, "player"))) root = root.Parent;
        return Path.Combine(root.FullName, project, "bin", config, tfm, dll);
    }

    static Process Start(string dll, string args, Dictionary<string, string> env)
    {
        var psi = new ProcessStartInfo("dotnet", $"\"{dll}\" {args}")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        foreach (var e in env) psi.Environment[e.Key] = e.Value;
        return Process.Start(psi);
    }

    /// <summary>Plays the script; returns everything the player printed.</summary>
    public string Play(string script)
    {
        Env["UNITY_PLAYERPREFS"] = Prefs;
        using Process p = Start(Built("player", "Player.dll"), "", Env);
        p.StandardInput.Write(script.Replace("\r", ""));
        p.StandardInput.Close();
        var stderr = p.StandardError.ReadToEndAsync();
        string output = p.StandardOutput.ReadToEnd();
        if (!p.WaitForExit(120_000)) p.Kill();
        return output + stderr.Result;
    }

    public void SetPrefs(object prefs) => File.WriteAllText(Prefs, JsonSerializer.Serialize(prefs));
    public JsonElement ReadPrefs() => JsonDocument.Parse(File.ReadAllText(Prefs)).RootElement;

    /// <summary>Starts the licence-server stand-in on a free port and points the licence address at it.</summary>
    public Process LicenseServer()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Process server = Start(Built("stubs/LicenseServer", "LicenseServer.dll"), port.ToString(), new Dictionary<string, string>());
        server.StandardOutput.ReadLine();   // listening
        Env["UNITY_WEB_REDIRECT"] = $"https://license.example=http://127.0.0.1:{port}";
        return server;
    }

    /// <summary>
    /// The lines printed after the command that contains marker (up to the next command); the places
    /// of grabbable props (" @(x, y, z)") are left out unless asked for.
    /// </summary>
    public static string After(string output, string marker, bool places = false)
    {
        int i = output.IndexOf("> " + marker, StringComparison.Ordinal);
        if (i < 0) return "";
        int start = output.IndexOf('\n', i) + 1;
        int end = output.IndexOf("\n> ", start, StringComparison.Ordinal);
        string text = end < 0 ? output.Substring(start) : output.Substring(start, end - start);
        return places ? text : System.Text.RegularExpressions.Regex.Replace(text, @" @\([^)]*\)", "");
    }

    public void Dispose() => File.Delete(Prefs);
}
