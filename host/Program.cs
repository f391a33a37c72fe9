using System;
using UnityEngine;

// The start: does Unity's part on a phone. It loads scene 0, then reads the player's commands, one per
// line, from standard input: frames N, touch left|right down|up, key NAME down|up, tilt X Y Z,
// click OBJECT, look, quit.
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "playerprefs.json";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--prefs")
                prefs = args[i + 1];
            else if (args[i] == "--facebook")
                Facebook.Unity.FB.accountName = args[i + 1];
        Game.Boot(prefs);
        Console.WriteLine("Started. Commands: frames N, touch left|right down|up, key NAME down|up, tilt X Y Z, click OBJECT, look, quit");
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Commands.Run(line))
                break;
        return 0;
    }
}
