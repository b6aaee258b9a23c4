using System;
using System.IO;
using UnityEngine;

// The start program: the host's part of the game. It builds the scene (SceneBuilder), runs frames of
// 1/60 s and turns the typed commands of standard input into what a player's taps would cause.
public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else
            {
                Console.WriteLine("usage: start [--data DIR]  (commands on standard input)");
                return 2;
            }
        }
        var commands = new Commands(Console.Out);
        commands.Start(Path.GetFullPath(data));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!commands.Run(line)) break;
        }
        commands.Quit();
        return 0;
    }
}
