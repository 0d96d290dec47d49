using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static and shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the example does and plays typed commands, as a player would.
/// </summary>
public abstract class PlayTest
{
    private readonly StringWriter output = new StringWriter();

    protected PlayTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(output);
        Host.Boot();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Play(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Host.Run(command);
        }
        return output.ToString();
    }

    protected static string[] Lines(string text) => text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();

    protected static string[] Repeat(string command, int times) => Enumerable.Repeat(command, times).ToArray();

    protected static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

    protected static Vector3 At(string path) => Host.Find(path).transform.localPosition;

    protected static string Text(string path) => Get<UnityEngine.UI.Text>(path)?.text ?? Get<TMPro.TMP_Text>(path).text;

    protected static float Balance => UnityEngine.Object.FindFirstObjectByType<WorkScript>().balance;

    /// <summary>From the desktop: a million with Ctrl+Shift+D, then the game bought and installed.</summary>
    protected void Install(string game) => Play("click Start", "click Market", "key LeftControl", "key LeftShift", "key D", "unkey D",
        "unkey LeftShift", "unkey LeftControl", "click Buy" + game, "click Install" + game, "click MarketWindow/Close");

    /// <summary>Waits in steps of 0.1 s until the condition holds, at most the given seconds.</summary>
    protected string WaitFor(Func<bool> condition, float seconds)
    {
        string printed = "";
        for (float waited = 0; !condition(); waited += 0.1f)
        {
            Assert.True(waited < seconds, "waited too long");
            printed += Play("wait 0.1");
        }
        return printed;
    }
}
