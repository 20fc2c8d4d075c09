// One run of the launcher for a test: a store server stand-in on a loopback port serving a catalogue the test makes,
// a fresh data folder, and the example's scenes on the engine stand-in with short gaze times.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Launcher : IDisposable
{
    /// <summary>
    /// Each run gets its own folder under the temp path, which Dispose deletes again.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "welreno-test-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Holds each logged line that starts with "Error", as collected by Log.
    /// </summary>
    public readonly List<string> Errors = new List<string>();
    readonly StoreServer server;

    // Apps com.test.app1..appN (home: the first six; store: all, with one essence app com.test.eK per page).
    public Launcher(int apps = 11, params string[] installed)
    {
        JsonObject packages = new JsonObject(), catalogue = new JsonObject { ["delay"] = new JsonObject() };
        JsonArray list = new JsonArray(), essence = new JsonArray();
        // Adds one essence app per five apps, rounded up: 11 apps give (11 + 4) / 5 = 3, so i runs
        // 1 to 14 and i 12 to 14 become e1 to e3.
        for (int i = 1; i <= apps + (apps + 4) / 5; i++)
        {
            string name = i <= apps ? "app" + i : "e" + (i - apps), package = "com.test." + name;
            Write("logos/" + name + ".png", new byte[] { 1, 2, 3 });
            Write("shots/" + name + "-shot.png", new byte[] { 4, 5, 6 });
            Write("apks/files/" + package + ".apk", Apk(i));
            // The star rating i % 5 + 1 cycles through 1 to 5.
            packages[package] = new JsonObject { ["name"] = "App " + i, ["star"] = i % 5 + 1, ["desc"] = "About app " + i, ["logo"] = "logos/" + name + ".png", ["screenshot"] = "shots/" + name + "-shot.png", ["file"] = "apks/files/" + package + ".apk" };
            if (i <= apps) list.Add(package);
            else essence.Add(new JsonObject { ["package_name"] = package, ["pic"] = "shots/" + name + "-shot.png" });
        }
        // Each home entry is a new string node because a node already in list can't be added to a
        // second parent.
        catalogue["home"] = new JsonArray(list.Take(6).Select(p => (JsonNode)p.ToString()).ToArray());
        catalogue["apps"] = list;
        catalogue["essence"] = essence;
        catalogue["packages"] = packages;
        Write("catalogue.json", System.Text.Encoding.UTF8.GetBytes(catalogue.ToJsonString()));
        string address = "http://127.0.0.1:" + Program.FreePort();
        server = new StoreServer(Path.Combine(Root, "catalogue"), address + "/");
        server.Start();
        // The launcher finds the server through this variable, and the engine is reset onto the
        // fresh data folder before the installed list inside it is written.
        Environment.SetEnvironmentVariable("WELRENO_SERVER", address);
        Engine.Reset(Path.Combine(Root, "data"));
        Engine.Logged += Log;
        Scenes.GazeSeconds = 0.3f;
        Scenes.Register();
        File.WriteAllLines(Engine.InstalledFile, installed);
    }

    public static byte[] Apk(int i)
    {
        // The content depends on i so each app's apk can be compared by bytes, and the size is
        // 3000 + 100 × i, e.g. 3200 for app 2.
        return Enumerable.Range(0, 3000 + 100 * i).Select(k => (byte)(k * 7 + i)).ToArray();
    }

    void Write(string path, byte[] bytes)
    {
        path = Path.Combine(Root, "catalogue", path);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    void Log(string line)
    {
        // Debug.LogError is what adds the "Error: " prefix, so this picks up only error lines.
        if (line.StartsWith("Error"))
            Errors.Add(line);
    }

    // Changes the catalogue the server reads at each request.
    public void Edit(Action<JsonNode> change)
    {
        string path = Path.Combine(Root, "catalogue", "catalogue.json");
        JsonNode catalogue = JsonNode.Parse(File.ReadAllText(path));
        change(catalogue);
        File.WriteAllText(path, catalogue.ToJsonString());
    }

    public void Start(string scene)
    {
        Engine.LoadLevel(scene);
    }

    public static bool Until(Func<bool> done, float seconds = 10)
    {
        return Host.WaitFor(done, seconds);
    }

    public static bool Near(float a, float b)
    {
        return System.Math.Abs(a - b) < 0.01f;
    }

    public static void Look(string path, string side = null)
    {
        Assert.True(Host.Look(path, side), "nothing to look at: " + path);
    }

    public static GameObject Get(string path)
    {
        return Host.Find(path);
    }

    public static string Tex(string path)
    {
        GameObject go = Get(path);
        // Gives the texture name from the renderer's material, or else from a UITexture; the
        // result is null when the object or its texture is missing.
        return go == null ? null : go.renderer != null ? go.renderer.material.mainTexture?.name : go.GetComponent<UITexture>().mainTexture?.name;
    }

    public static string Text(string path)
    {
        GameObject go = Get(path);
        // Reads a TextMesh if present, otherwise a UILabel; null when the object is missing.
        return go == null ? null : go.GetComponent<TextMesh>() != null ? go.GetComponent<TextMesh>().text : go.GetComponent<UILabel>().text;
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public string Apks(string folder)
    {
        return Path.Combine(Root, "data", "WelrenoApks", folder);
    }

    public void Dispose()
    {
        // The log handler is removed before the engine reset, so errors from the reset don't land
        // in this run's list.
        Engine.Logged -= Log;
        Engine.Reset(Path.Combine(Root, "data"));
        server.Dispose();
        // An IOException while deleting the folder is ignored, so cleanup can't fail the test.
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
