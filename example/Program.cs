using System;
using UnityEngine;

/// <summary>
/// Plays the host's part: registers the scenes, loads scene 0 and runs one command a line until
/// input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Game.Build();
        Host.Load(0);
        Host.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Game.Do(line);
        }
    }
}
