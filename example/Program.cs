// The start: builds the scene, as Unity would load it, then plays it from console commands read from
// standard input (wait S, key NAME [S], click PATH [S], look).
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Run(Console.In);
    }
}
