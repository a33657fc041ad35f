using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: the Unity player's part. It builds the Game scene's root objects and runs the frame
/// loop for the seconds given on the command line (5 by default); the game's log is printed as
/// it runs.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        GameScene.Create();
        EngineLoop.Run(seconds);
        // Quitting the player destroys the scene, so OnDestroy runs as it does in Unity.
        EngineLoop.Reset();
    }
}
