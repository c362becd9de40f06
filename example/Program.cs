/*
 * Reads commands line by line from standard input, turns each into mouse input and frames on the
 * scene built at the start, and prints the text view after every handled command. Culture is made
 * invariant first, so parsed floats and printed numbers use a dot.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: builds the scene, runs its frames, turns typed commands into mouse input and prints
// the console lines and a text view after each command.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// Only the exact two arguments --seed N fix the deal, and int.Parse throws if N is not a number;
// any other arguments give a seed from the clock.
UnityEngine.Random.InitState(args is ["--seed", var s] ? int.Parse(s) : Environment.TickCount);
GameScene.Build();
Host.Start();
Host.Frame();
Console.WriteLine(GameScene.View());
for (string line; (line = Console.ReadLine()) != null;)
{
    switch (line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        case ["quit"]:
            return;
        case ["click", var col, var row] when int.TryParse(col, out int c) && int.TryParse(row, out int r):
            GameScene.Click(c, r);
            Host.Frame();
            break;
        case ["turn", var dx] when float.TryParse(dx, out float d):
            Host.MoveMouse(d);
            Host.Frame();
            break;
        // Host.Frames rounds to whole 0.02-second frames, so wait 1 runs 50 frames and wait 0.005
        // runs none.
        case ["wait", var seconds] when float.TryParse(seconds, out float t):
            Host.Frames(t);
            break;
        default:
            Console.WriteLine("commands: click COL ROW, turn DX, wait SECONDS, quit");
            continue;
    }
    // A LoadScene call during the frames ends the program before another view is printed.
    if (Host.SceneAskedFor >= 0)
    {
        Console.WriteLine($"Scene {Host.SceneAskedFor} was asked for; it is not part of this project, so the start ends.");
        return;
    }
    Console.WriteLine(GameScene.View());
}
