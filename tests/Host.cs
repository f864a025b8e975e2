using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: the server stand-in on a free port with the settings pointed at it,
/// a fresh start scene per test, and frames run until something is seen.
/// </summary>
public static class Host {

    public static readonly int Port;
    public static readonly List<string> ExternalCalls = new List<string>();
    static Process server;

    static Host()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Port 0 lets the OS choose a free port; stopping the listener frees that port for the
        // server.
        listener.Stop();
        Environment.SetEnvironmentVariable("API_URL", "http://127.0.0.1:" + Port + "/api/");
        Environment.SetEnvironmentVariable("SOCKET_SERVER_URI", "http://127.0.0.1:" + Port + "/socket.io/");
        Application.externalCall += (name, args) => ExternalCalls.Add(name);
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => StopServer();
        StartServer();
    }

    public static void StartServer()
    {
        ProcessStartInfo start = new ProcessStartInfo("node", "server.js");
        start.WorkingDirectory = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/server");
        start.Environment["PORT"] = Port.ToString();
        server = Process.Start(start);
        // Waits until a TCP connection succeeds, meaning the server is listening, for up to
        // Until's default 10 seconds.
        Until(() =>
        {
            try
            {
                new TcpClient("127.0.0.1", Port).Dispose();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        });
    }

    public static void StopServer()
    {
        server.Kill();
        server.WaitForExit();
    }

    public static ReceiveLoginToken NewScene()
    {
        ExternalCalls.Clear();
        ReceiveLoginToken receiver = StartScene.Build();
        MonoBehaviour.RunFrame();
        return receiver;
    }

    public static void LoginWithToken(string token)
    {
        // The token is wrapped in JSON as the page would send it, for example token-bob becomes
        // {"Token":"token-bob"}. Login counts as done once the home page canvas shows.
        NewScene().LoginWithToken("{\"Token\":\"" + token + "\"}");
        Until(() => Singleton<UIManager>.Instance.homePageCanvas.gameObject.activeSelf);
    }

    public static void Until(Func<bool> condition, int seconds = 10)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            // The timeout is checked only after the condition fails, so a condition that is
            // already true never times out. Each pass runs one frame and sleeps 10 ms.
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "Timed out");
            MonoBehaviour.RunFrame();
            Thread.Sleep(10);
        }
    }
}
