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
        UnityEngine.Random.InitState(2);
        Game.Boot(dataPath, scene);
        return dataPath;
    }

    // A returning player, past the tutorial (the first launch writes the save, the second starts from it as change
    // leaves it), at the menu once tap-to-play is up.
    public static string Returning(Action<PlayersDataSave> change = null)
    {
        string data = Boot("WorkSceneDev");
        SaveManager.playersDataSave.genTutorial = false;
        if (change != null)
            change(SaveManager.playersDataSave);
        SaveManager.Instance.playersData.SaveData();
        Boot("WorkSceneDev", data);
        Do("wait 6");
        return data;
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Commands.Run(c);
    }

    // Plays a run as a player watching the road: stands up for the cars at the sides, sits in the splits for the rest.
    // With crash set it does the opposite, into the next obstacle.
    public static void Drive(float seconds, bool crash = false)
    {
        bool down = Input.touchCount > 0;
        for (int frame = 0; frame < seconds * Engine.FramesPerSecond; frame++)
        {
            RoadObstacle next = GameController.Instance.roadGenerator.getClothestObstacle();
            if (next != null && next.getHeadMark().Transform.position.z - GameController.Instance.vandDammeNode.transform.position.z < 5)
            {
                bool stand = next.name.EndsWith("_car") != crash;
                if (stand != down)
                {
                    Commands.Run(stand ? "touch" : "release");
                    down = stand;
                    continue;
                }
            }
            Engine.Step();
        }
    }

    // Unity logs an exception and goes on; a job that logged one along the way has not worked. The launch logs the
    // device's memory as an error; nothing else may.
    public static void NoErrors()
    {
        Assert.DoesNotContain(Engine.Errors, e => !e.StartsWith("System memory size"));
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
