/*
 * Gives each test a fresh folder and a loopback chat server, and builds the scene with its network
 * settings pointed there. Helpers log in, run frames until a condition holds and serve one file
 * over HTTP. Lines the bot sends land in fromBot from a background task, and toBot writes lines to
 * the bot.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds FiBOT's scene as the start does, in a folder of its own, and plays the chat server and download site on 127.0.0.1.
public abstract class SceneTest
{
    protected Scene scene;
    protected readonly TcpListener chatServer = new TcpListener(IPAddress.Loopback, 0);
    protected readonly ConcurrentQueue<string> fromBot = new ConcurrentQueue<string>();
    protected StreamWriter toBot;
    protected bool botLeft;

    /// <summary>
    /// The engine's objects, coroutines, saved prefs and current folder are shared by the whole
    /// process, which is why tests run one at a time. Here each test gets a new empty folder, so
    /// PlayerPrefs.txt starts empty.
    /// </summary>
    protected SceneTest()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        chatServer.Start();
    }

    /// <summary>
    /// Nothing listens on port 1, so by default the site can't be reached.
    /// </summary>
    protected void Load(string site = "http://127.0.0.1:1/")
    {
        scene = new Scene();
        scene.chat.ircHost = "127.0.0.1";
        scene.chat.ircPort = ((IPEndPoint)chatServer.LocalEndpoint).Port;
        scene.version.DownloadSite = site;
        // Two frames let the scripts' Awake, Start and first coroutine steps run before the test
        // acts.
        Player.Frame();
        Player.Frame();
    }

    protected void LogIn(string name)
    {
        scene.ui.StartGame();
        scene.ui.Username.text = scene.ui.ChannelName.text = name;
        scene.ui.TwitchConnect();
        var bot = chatServer.AcceptTcpClient();
        toBot = new StreamWriter(bot.GetStream()) { AutoFlush = true };
        var reader = new StreamReader(bot.GetStream());
        botLeft = false;
        Task.Run(() =>
        {
            for (string line; (line = reader.ReadLine()) != null;) fromBot.Enqueue(line);
            botLeft = true;
        });
    }

    /// <summary>
    /// Returns the last check, so a timeout gives false for Assert.True.
    /// </summary>
    protected static bool RunUntil(Func<bool> done, double seconds = 5)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            Player.Frame();
            Thread.Sleep(10);
        }
        return done();
    }

    protected static string Site(string path, string body)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                using var client = listener.AcceptTcpClient();
                var reader = new StreamReader(client.GetStream());
                var found = reader.ReadLine().Split(' ')[1] == path;
                while (reader.ReadLine() != "") { }
                var head = found ? "200 OK\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) : "404 Not Found\r\nContent-Length: 0";
                client.GetStream().Write(Encoding.UTF8.GetBytes("HTTP/1.1 " + head + "\r\nConnection: close\r\n\r\n" + (found ? body : "")));
            }
        });
        return $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
    }
}
