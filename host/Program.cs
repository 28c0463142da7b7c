using System;
using System.IO;

// The start: builds the scene the engine would load, runs the player loop at 60 frames a second and reads typed commands.
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Loading";
        string data = Path.Combine(Environment.CurrentDirectory, "save");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else
                scene = args[i];
        }
        Game.Boot(data, scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line))
                break;
        }
        Game.Quit();
        return 0;
    }
}
