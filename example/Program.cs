// The start: does the engine's part. Loads the scene named on the command line, then runs one typed
// command a line from standard input, a frame after each, until `quit` or the end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.Start(args.Length > 0 ? args[0] : "FirstLoad");
        var commands = new Commands();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "")
                commands.Execute(line);
        }
        if (!Engine.HasQuit)
            Application.Quit();
    }
}
