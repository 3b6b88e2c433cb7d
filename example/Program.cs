// The start: does Unity's part (builds the scenes, runs the frames) and the headset's (typed commands).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.Open("playerprefs.txt");
        Scenes.Register();
        Engine.Open(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line))
        {
        }
        PlayerPrefs.Save();
    }
}
