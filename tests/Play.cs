using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Runs the game as a player does: the host in its own process (the game's singletons are
// static), from the launcher, with its own PlayerPrefs file; returns what it printed.
public sealed class Play : IDisposable
{
    public const string Home = "SceneHome/Canvas/LayerParent/LayerHome";
    public const string Panels = "SceneHome/Canvas/PanelParent";
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    // Starting commands: a new player ticks the privacy toggle and starts.
    public const string Start = "toggle Launcher/node_btn/toggle on\nclick Launcher onStartClick\nwait 3\n";

    public static string Cell(int i) => Home + "/node_cellParent/cell" + i + "/NodeCell(Clone)";
    public static string Tower(int i) => Cell(i) + "/Tower(Clone)";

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
        p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    // The text after the last `screen` command's line for the object named, e.g. text_coin "2K".
    public static string Text(string output, string name)
    {
        var line = output.Split('\n').LastOrDefault(l => l.TrimStart().StartsWith(name + " \""));
        return line == null ? null : line.Substring(line.IndexOf('"') + 1).TrimEnd('\r', '"');
    }

    public void Dispose() { if (File.Exists(Prefs)) File.Delete(Prefs); }
}
