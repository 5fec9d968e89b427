// The start: the engine launches the splash scene and runs frames; this program does the engine's
// part, plays the first room as a player would, and prints what happened.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
            Directory.CreateDirectory(dataPath);
            Player.PersistentDataPath = Path.GetFullPath(dataPath);
            Scenes.Setup();

            Player.LoadScene("SplashScene");
            Console.WriteLine("Splash: the logo fades in");
            Player.RunUntil(() => Application.loadedLevelName == "MapScene", 10f);
            Player.Run(1.5f);
            Console.WriteLine("Map: opened level " + GameEngine.Instance.OpenedLevel + ", coins " + GameEngine.Instance.Money.Amount);
            Console.WriteLine("Saved progress: " + GameEngine.PropertiesPath);
            return 0;
        }
    }
}
