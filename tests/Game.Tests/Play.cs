// Test helper: boots the example's game on its own prefs file and plays typed commands.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests.prefs");

    /// <summary>A clean engine and prefs, then the game started at build index 0.</summary>
    public static void Boot(bool keepPrefs = false)
    {
        if (!keepPrefs) File.Delete(PrefsPath);
        PlayerPrefs.path = PrefsPath;
        Host.Boot();
    }

    /// <summary>Runs the commands, one a line; returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string c in commands) Host.Run(c, output);
        return output.ToString();
    }
}
