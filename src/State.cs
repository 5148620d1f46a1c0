/*
 * Integer codes for the game states stored in Globals.gameState; Globals.Start sets menu (0) at
 * startup.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class State
{
    [NonSerialized]
    public static int menu = 0;
    [NonSerialized]
    public static int game = 1;
    [NonSerialized]
    public static int paused = 2;
    [NonSerialized]
    public static int gameOver = 3;
    [NonSerialized]
    public static int startAnim = 4;
}
