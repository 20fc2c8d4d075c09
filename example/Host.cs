// The host's side of the engine: runs frames in real time and turns the user's commands into gaze, gamepad and clicks.
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Host
{
    // Runs one command; false on quit.
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "look": Console.WriteLine(Look(arg, words.Length > 2 ? words[2] : null) ? "looking at " + arg : "nothing named " + arg); break;
            case "pad": Engine.Gamepad = arg == "on"; break;
            case "key": Key(Enum.Parse<KeyCode>(arg)); break;
            case "click": Console.WriteLine(Click(arg) ? "clicked " + arg : "can't click " + arg); break;
            case "net": Engine.Network = arg == "on"; break;
            case "show": Console.Write(Show()); break;
            case "wait": Wait(float.Parse(arg)); break;
            case "quit": return false;
            default: Console.WriteLine("commands: look <object> [left|right], pad on|off, key <KeyCode>, click <object>, net on|off, show, wait <seconds>, quit"); break;
        }
        return true;
    }

    // The active object at that path ("Sceen_1/Card1/QD"; a copy's "(Clone)" may be left out), the one nearest the
    // middle of the view, or nearest to its left or right.
    public static GameObject Find(string path, string side = null)
    {
        string[] names = path.Split('/');
        GameObject best = null;
        foreach (GameObject go in Engine.Objects)
        {
            Transform t = go.transform;
            int i = names.Length - 1;
            while (i >= 0 && t != null && (t.name == names[i] || t.name == names[i] + "(Clone)"))
            {
                t = t.parent;
                i--;
            }
            Vector3 p = go.transform.position;
            if (i >= 0 || !go.activeInHierarchy || side == "left" && p.x > -0.5f || side == "right" && p.x < 0.5f)
                continue;
            if (best == null || Off(p) < Off(best.transform.position))
                best = go;
        }
        return best;
    }

    static float Off(Vector3 p)
    {
        return (p.x * p.x + p.y * p.y) / (p.z * p.z + 0.01f);
    }

    // The head turns so that the gaze rests on the object ("away": on nothing).
    public static bool Look(string path, string side = null)
    {
        GameObject camera = Find("Camera"), target = path == "away" ? null : Find(path, side);
        if (camera == null || target == null && path != "away")
            return false;
        camera.transform.forward = target == null ? new Vector3(0, 0, -1) : target.transform.position - camera.transform.position;
        return true;
    }

    // A gamepad or keyboard key pressed, held a few frames and released.
    public static void Key(KeyCode key)
    {
        Engine.Press(key);
        Wait(0.1f);
        Engine.Release(key);
        Wait(0.3f);
    }

    // An NGUI click on an object with an enabled collider.
    public static bool Click(string path)
    {
        GameObject go = Find(path);
        if (go == null || go.collider == null || !go.collider.enabled || !Scenes.Clicks.ContainsKey(go))
            return false;
        Scenes.Clicks[go]();
        return true;
    }

    // What the renderer would draw: a line per active object with a texture or a text.
    public static string Show()
    {
        StringBuilder lines = new StringBuilder();
        foreach (GameObject go in Engine.Objects)
        {
            Texture texture = go.renderer != null ? go.renderer.material.mainTexture : go.GetComponent<UITexture>() != null ? go.GetComponent<UITexture>().mainTexture : null;
            string text = go.GetComponent<TextMesh>() != null ? go.GetComponent<TextMesh>().text : go.GetComponent<UILabel>() != null ? go.GetComponent<UILabel>().text : null;
            if (!go.activeInHierarchy || texture == null && string.IsNullOrEmpty(text))
                continue;
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            lines.AppendLine(path + " [" + go.tag + "]" + (texture != null ? " texture=" + texture.name : "") + (string.IsNullOrEmpty(text) ? "" : " text=\"" + text.Replace("\n", "\\n") + "\""));
        }
        return lines.ToString();
    }

    public static void Wait(float seconds)
    {
        WaitFor(() => false, seconds);
    }

    // Runs frames until done() or the time is up; whether done.
    public static bool WaitFor(Func<bool> done, float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            Engine.Frame();
            if (done())
                return true;
            Thread.Sleep(10);
        }
        return done();
    }
}
