// Test helper: starts the host as a person starts the game (PlayerPrefs in a fresh file) and types commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Starts the host at the main menu with empty PlayerPrefs (or the given file) and a fixed seed.</summary>
    public static string Start(string prefs = null)
    {
        // A fresh prefs file per run keeps settings from carrying between tests.
        prefs ??= Path.Combine(Path.GetTempPath(), "pvz-test-" + Guid.NewGuid().ToString("N") + ".txt");
        UnityHost.PrefsPath = prefs;
        UnityHost.Log = TextWriter.Null;
        Program.Start();
        // Startup errors are cleared, so later checks see only errors raised by the typed
        // commands.
        UnityHost.Errors.Clear();
        return prefs;
    }

    /// <summary>Types the commands, one a line, and returns what the host printed.</summary>
    public static string Type(params string[] lines) => string.Join("\n", lines.Select(Program.Do).Where(o => o.Length > 0));
}
