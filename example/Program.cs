// The start: builds the scene, then reads one command a line from standard input and prints the
// status after each. The first argument "Android" runs the game as the Android platform.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "Android")
        {
            Application.platform = RuntimePlatform.Android;
        }
        Scene.Build();
        Console.WriteLine(Scene.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "")
            {
                Scene.Command(line);
                Console.WriteLine(Scene.Status());
            }
        }
    }
}
