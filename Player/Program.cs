// The start: the host's part of the engine — boots the game's root object, then hands stdin to the typed commands.
using System;
using UnityEngine;
using UnityStandIn;

public static class Program
{
    public static void Main()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        Player.Wait(1);
        Player.Run(Console.In, Console.Out);
    }
}
