// The start: the store server stand-in with its sample catalogue (unless --server names one), then the launcher's
// scenes on the engine stand-in, driven by commands read from standard input.
// Usage: Example [scene] [--server http://127.0.0.1:PORT] [--data DIR]
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Command-line parsing: "--server" and "--data" each take the argument after them. Any other
/// argument becomes the scene name, so the last bare argument wins.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Logo", server = null, data = Path.Combine(Path.GetTempPath(), "welreno-data");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--server") server = args[++i];
            else if (args[i] == "--data") data = args[++i];
            else scene = args[i];
        }
        StoreServer store = null;
        // A local store server starts only when no "--server" was given. It gets a free loopback
        // port and serves the "catalogue" folder beside the executable under the server URL plus a
        // trailing slash.
        if (server == null)
        {
            server = "http://127.0.0.1:" + FreePort();
            store = new StoreServer(Path.Combine(AppContext.BaseDirectory, "catalogue"), server + "/");
            store.Start();
        }
        // The server URL goes into the process environment before the engine is reset and the
        // first scene is registered and loaded.
        Environment.SetEnvironmentVariable("WELRENO_SERVER", server);
        Engine.Reset(data);
        Scenes.Register();
        Engine.LoadLevel(scene);
        Console.WriteLine("Scene " + scene + ", store server " + server + ", data " + data + ". Type a command (help lists them).");

        // A background thread blocks on standard input and queues the lines, so the main loop can
        // keep running frames while no command has arrived. End of input completes the collection,
        // which ends the loop.
        BlockingCollection<string> input = new BlockingCollection<string>();
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) input.Add(line); input.CompleteAdding(); }) { IsBackground = true }.Start();
        while (!input.IsCompleted)
        {
            try
            {
                // TryTake does not block. A command that returns false, which is quit, leaves the
                // loop.
                if (input.TryTake(out string line) && !Host.Run(line))
                    break;
            }
            catch (Exception e)
            {
                // A failing command, such as an unknown KeyCode name or an unparsable number for
                // wait, prints its message and the loop carries on.
                Console.WriteLine(e.Message);
            }
            // About 10 ms of frames runs on every pass, with or without a command, so the scene
            // keeps animating between inputs.
            Host.Wait(0.01f);
        }
        if (store != null)
            store.Dispose();
        return 0;
    }

    /// <summary>
    /// Binding to port 0 lets the operating system choose a free loopback port. The port is read
    /// back and the listener is released so the store server can take it.
    /// </summary>
    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
