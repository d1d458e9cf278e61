using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, each from a fresh scene load.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
    static Host() { Program.Register(); }

    public static T Load<T>(string scene) where T : MonoBehaviour
    {
        PlayerLoop.Load(scene);
        return (T)Program.target;
    }

    // A match with fighter 0, whichever fighter an earlier test chose.
    public static UIController Match()
    {
        PlayerPrefs.SetInt("Player", 0);
        return Load<UIController>("GamePlay");
    }

    public static ActionController Player { get { return GameObject.FindGameObjectWithTag("Player").GetComponent<ActionController>(); } }
    public static EnemyController Enemy { get { return GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyController>(); } }

    public const string CoreInit = "AndroidJavaClass com.firebase.client.core.Core CallStatic init(com.unity3d.player.UnityPlayer.currentActivity)";

    // Frames, at the most the given number, until done.
    public static void Until(int most, Func<bool> done)
    {
        for (int i = 0; i < most && !done(); i++) {
            Program.Play("1");
        }
    }

    // Frames until the enemy stands within reach of the player.
    public static void Close()
    {
        Until(500, () => Vector2.Distance(Enemy.myTranform.position, Player.myTranform.position) < 1.19f);
    }

    // What the stand-in printed in this process while the steps ran.
    public static string Said(Action steps)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try {
            steps();
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // The example in a process of its own, as a player starts it: what it printed for the typed lines.
    public static string Run(string scene, params string[] lines)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + scene) {
            RedirectStandardInput = true, RedirectStandardOutput = true
        };
        using (Process example = Process.Start(start)) {
            example.StandardInput.Write(string.Join("\n", lines) + "\n");
            example.StandardInput.Close();
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();
            return output;
        }
    }

    public static int Count(string output, string line)
    {
        return output.Split('\n').Count(l => l.Trim() == line);
    }
}
