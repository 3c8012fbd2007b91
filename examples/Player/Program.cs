// The start: does the Unity player's part for the first scene, and no more. It creates the scene's
// camera and Main object, runs frames of simulated time until the program waits, and prints the screen.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("Main").AddComponent<global::Main>();
        // The splash takes about 16.5 s; a minute of simulated time leaves the program waiting.
        EngineLoop.RunSeconds(60f);
        Console.Write(EngineLoop.DumpScreen());
        foreach (Exception e in EngineLoop.Exceptions)
        {
            Console.Error.WriteLine(e);
        }
        // As the player does on quit, the game's own threads end with the process.
        Environment.Exit(EngineLoop.Exceptions.Count == 0 ? 0 : 1);
        return 0;
    }
}
