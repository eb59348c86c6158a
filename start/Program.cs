// The start: builds the scene and runs it at 60 frames a second of game time, one input command a line from
// standard input; at the end of input it quits as Unity would. The game's logs go to standard error.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var screen = Console.Out;
        Host.Output = screen.WriteLine;
        Console.SetOut(Console.Error);

        Scene.Build();
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
            Host.Run(line);
        Engine.Quit();
    }
}
