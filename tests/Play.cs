using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

// Runs the game as a player does: the host in its own process (the game's singletons are
// static), from the launcher, with its own PlayerPrefs file; reads what the screen showed.
public sealed class Play : IDisposable
{
    public const string Home = "SceneHome/Canvas/LayerParent/LayerHome";
    public const string Panels = "SceneHome/Canvas/PanelParent/";
    public const string TipText = "SceneHome/Canvas/PanelMask/PanelTip/par/desc";
    public const string Coin = Home + "/img_coin/text_coin";
    public const string Dia = Home + "/img_gem/text_dia";
    // No wave rows for player level 61: no enemies, so no coins from kills.
    public static readonly (string, object) NoWaves = ("playerLv", 61);
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    // A new player ticks the privacy toggle and starts.
    public const string Start = "toggle Launcher/node_btn/toggle on\nclick Launcher onStartClick\nwait 3\n";

    public static string Cell(int i) => Home + "/node_cellParent/cell" + i + "/NodeCell(Clone)";
    public static string Tower(int i) => Cell(i) + "/Tower(Clone)";
    public static string Lv(int i) => Cell(i) + "/lv/text_lv";

    public string Run(string commands, string mode = null)
    {
        var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll") + (mode == null ? "" : " --mode " + mode))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
        };
        psi.Environment["PLAYERPREFS_PATH"] = Prefs;
        using var p = Process.Start(psi);
        p.StandardInput.Write(commands + "\nquit\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    // A player who finished the guide, with saved values changed (its next run starts with
    // "wait 3": the loading bar runs at once).
    public Play Returning(params (string key, object value)[] prefs)
    {
        Run(Start);
        Set(prefs.Prepend(("guide", 8)).ToArray());
        return this;
    }

    public Dictionary<string, object> Saved() => JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(Prefs));

    public void Set(params (string key, object value)[] prefs)
    {
        var saved = Saved();
        foreach (var (key, value) in prefs)
            saved[key] = value is BigInt || value is data_cell[] ? JsonConvert.SerializeObject(value) : value;
        File.WriteAllText(Prefs, JsonConvert.SerializeObject(saved));
    }

    // Cells 0..4 at these levels (0 empty), 5..11 locked.
    public static data_cell[] Cells(params int[] lv) => Enumerable.Range(0, 12).Select(i => new data_cell(i, i < lv.Length ? lv[i] : i < 5 ? 0 : -1)).ToArray();

    // Each `screen` the output holds: object path -> its Text's text ("" without one).
    public static List<Dictionary<string, string>> Screens(string output)
    {
        var screens = new List<Dictionary<string, string>>();
        var path = new List<string>();
        Dictionary<string, string> cur = null;
        foreach (var raw in output.Split('\n'))
        {
            var line = raw.TrimEnd('\r');
            int depth = (line.Length - line.TrimStart(' ').Length) / 2;
            string name = line.Trim(), text = "";
            int q = name.IndexOf(" \"");
            if (q > 0) { text = name.Substring(q + 2).TrimEnd('"'); name = name.Substring(0, q); }
            bool root = depth == 0;
            if (root && (name == "UIMgr" || name == "Launcher") && (cur == null || cur.ContainsKey(name)))
                screens.Add(cur = new Dictionary<string, string>());
            else if (cur == null) continue;
            else if (depth > path.Count || root && name != "UIMgr" && name != "SceneHome" && !name.EndsWith("(Clone)"))
            {
                cur = null;
                continue;
            }
            path.RemoveRange(depth, path.Count - depth);
            // Objects of one name under one parent: the second is "name#2", and so on.
            string prefix = string.Join("/", path.Append(""));
            for (int n = 2; cur.ContainsKey(prefix + name); n++) name = name.Split('#')[0] + "#" + n;
            path.Add(name);
            cur.Add(prefix + name, text);
        }
        return screens;
    }

    public static Dictionary<string, string> Screen(string output) => Screens(output).Last();

    public void Dispose() { if (File.Exists(Prefs)) File.Delete(Prefs); }
}
