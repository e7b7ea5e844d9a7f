// Test helper: starts the host's game and plays commands as a user would from standard input.
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A fresh start (prefs in memory unless a file is given), then SCENE through SceneLoading.</summary>
    public static void Start(string scene = null, string prefsFile = null, string lang = "zh", int seed = 1, [CallerFilePath] string here = "")
    {
        Directory.SetCurrentDirectory(Path.GetDirectoryName(Path.GetDirectoryName(here)));
        Engine.Output = null;
        Game.Start(lang, seed, prefsFile);
        if (scene != null) { Game.Go(scene); }
    }

    /// <summary>Runs command lines, one a line, as the host reads them.</summary>
    public static void Run(string commands)
    {
        foreach (string line in commands.Split('\n')) { Game.Command(line); }
    }

    public static bool Printed(string text) { return Engine.Lines.Any(l => l.Contains(text)); }
    public static int Count(string text) { return Engine.Lines.Count(l => l.Contains(text)); }

    public static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    public static bool Active(string name) { return GameObject.Find(name) != null; }

    public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    public static string TempPrefs()
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
        return file;
    }
}
