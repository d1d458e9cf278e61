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
