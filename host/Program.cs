using System;
using UnityEngine;

// The start: does the engine's part and runs frames.
public static class Program
{
    public static int Main(string[] args)
    {
        Engine.Run(60);
        Console.WriteLine("Ran 60 frames of an empty scene.");
        return 0;
    }
}
