using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start does, in a fresh save folder, and steps the loop as a player's time passes.
public static class Play
{
    public static string NewDataPath()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    public static string Boot(string scene, string dataPath = null)
    {
        dataPath = dataPath ?? NewDataPath();
        Game.Boot(dataPath, scene);
        return dataPath;
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Commands.Run(c);
    }

    public static string Output(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return sw.ToString();
    }
}
