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
        // Leaving the game: the app goes to the background, then quitting the player destroys the
        // scene, so the pause and OnDestroy work runs as it does on a phone.
        EngineLoop.Pause(true);
        EngineLoop.Reset();
    }
}
