// The start: does the Unity player's part and no more. Sets the build's game mode, loads the
// launcher's view (the first screen), runs frames, and reads the player's commands from standard
// input, one a line (see README.md).
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// A --mode flag must be followed by a GameMode member name. Enum.Parse matches it
    /// case-sensitively and throws on an unknown name before the launcher is made. PlayerPrefs are
    /// written only after input ends or a quit line.
    /// </summary>
    static void Main(string[] args)
    {
        // Non-ASCII Text contents printed by the screen command come out as UTF-8.
        Console.OutputEncoding = Encoding.UTF8;
        int m = Array.IndexOf(args, "--mode");
        if (m >= 0) GlobalConst.gameMode = (GameMode)Enum.Parse(typeof(GameMode), args[m + 1]);
        var launcher = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Launcher"));
        // The copy comes back named "Launcher(Clone)", so it is renamed to make paths starting at
        // "Launcher" find it.
        launcher.name = "Launcher";
        Player.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, so "click  A  B" yields three words, and a blank
            // line yields none and is skipped.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "quit") break;
            // A failing command is reported and the loop goes on. When an exception wraps another,
            // as reflection-based calls do, the inner message is printed.
            try { Run(words, line.Trim()); }
            catch (Exception e) { Console.WriteLine("[error] " + line.Trim() + ": " + (e.InnerException ?? e).Message); }
            // A player's input lands in a frame of its own.
            if (words[0] != "wait" && words[0] != "screen") Player.Frame();
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so an inactive target fails here with the path in
    /// the message.
    /// </summary>
    static GameObject Find(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object at " + path);

    static void Run(string[] w, string line)
    {
        switch (w[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse with a dot whatever the machine's
                // locale.
                Player.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                // The optional fourth word is sent as an int if it parses and as a string
                // otherwise, or null if it is absent. For example, "click Canvas/Btn OnClick 3"
                // sends the int 3, and any words after the fourth are ignored.
                object arg = w.Length > 3 ? (int.TryParse(w[3], out int n) ? n : (object)w[3]) : null;
                Find(w[1]).SendMessage(w[2], arg);
                break;
            case "toggle":
                Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on";
                break;
            case "type":
                // The text is everything after the first occurrence of the path in the trimmed
                // line, so inner spaces survive: "type Panel/Name hello  world" sets "hello
                // world".
                Find(w[1]).GetComponent<InputField>().text = line.Substring(line.IndexOf(w[1]) + w[1].Length).Trim();
                break;
            case "drag":
                var from = Find(w[1]);
                // A target of "-" means a drop on nothing: the raycast carries no object and depth
                // 0, and the position is the source's own.
                var to = w[2] == "-" ? null : Find(w[2]);
                var data = new PointerEventData(EventSystem.current)
                {
                    position = (to ?? from).transform.position,
                    pointerCurrentRaycast = new RaycastResult { gameObject = to, depth = to == null ? 0 : 1 },
                };
                // All three phases go to the source object with the same event data, in this
                // order. The target is reached only through pointerCurrentRaycast.
                ExecuteEvents.Execute(from, data, ExecuteEvents.beginDragHandler);
                ExecuteEvents.Execute(from, data, ExecuteEvents.dragHandler);
                ExecuteEvents.Execute(from, data, ExecuteEvents.endDragHandler);
                break;
            case "pause":
            case "resume":
                Player.ApplicationPause(w[0] == "pause");
                break;
            case "screen":
                // This only reads the tree, so the loop runs no frame after it.
                foreach (var root in Player.Roots) Print(root.transform, 0);
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    // The active objects as an indented tree, each Text's text beside its object.
    static void Print(Transform t, int depth)
    {
        // An inactive object hides its whole subtree, children included.
        if (!t.gameObject.activeInHierarchy) return;
        var text = t.GetComponent<Text>();
        // A disabled Text prints nothing, while an enabled empty one prints "".
        Console.WriteLine(new string(' ', depth * 2) + t.gameObject.name + (text != null && text.enabled ? " \"" + text.text + "\"" : ""));
        foreach (Transform c in t) Print(c, depth + 1);
    }
}
