using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The stand-in engine is one world: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>
    /// Runs the player as a user does, on a fresh install (no PlayerPrefs), and returns what it
    /// printed; unless errors are expected, no script may throw and no command may fail.
    /// </summary>
    public static string Run(string args, string commands, bool errorsExpected = false)
    {
        // A fresh start: what an earlier run kept with DontDestroyOnLoad goes, but the music
        // object, as its class sets it up once a process.
        foreach (string name in new[] { "Main Camera", "WeRecCaptureCamera" })
            while (EngineLoop.FindAny(name) != null)
                UnityEngine.Object.Destroy(EngineLoop.FindAny(name));
        PlayerPrefs.DeleteAll();
        return Checked(Capture(() => Player.Run(args.Split(' '), new StringReader(commands))), errorsExpected);
    }

    /// <summary>
    /// Goes on in the scene that is loaded, as Run does.
    /// </summary>
    public static string Do(string commands, bool errorsExpected = false)
    {
        return Checked(Capture(() => { foreach (string line in commands.Split('\n')) Player.Execute(line); }), errorsExpected);
    }

    static string Checked(string printed, bool errorsExpected)
    {
        if (!errorsExpected)
            Assert.DoesNotMatch(new Regex("Exception|^error:", RegexOptions.Multiline), printed);
        return printed;
    }

    /// <summary>
    /// What the engine prints while the action runs.
    /// </summary>
    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Asserts that the texts are printed in this order.
    /// </summary>
    public static void InOrder(string printed, params string[] texts)
    {
        int at = 0;
        foreach (string text in texts)
        {
            int found = printed.IndexOf(text, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "not printed after position " + at + ": " + text + "\n" + printed);
            at = found + text.Length;
        }
    }

    public static int Count(string printed, string text)
    {
        return Regex.Matches(printed, Regex.Escape(text)).Count;
    }
}
