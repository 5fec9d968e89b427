// The start: the engine launches the splash scene and runs frames; this program does the engine's
// part (the persistent data path, the scenes and prefabs built in code, frames and touches), plays
// the first room as a player would, and prints what happens as it happens.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Plays the game as a player would: the splash, the map, then the intro tutorial and room
        /// 1 on a new game. It prints the final level, coins and save file and returns 0. Any wait
        /// that never ends throws instead.
        /// </summary>
        public static int Main(string[] args)
        {
            // The first argument, if given, names the save folder; otherwise a "save" folder
            // beside the program is used. GetFullPath makes it absolute, so the printed path and
            // PersistentDataPath are the same string.
            string dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save"));
            Directory.CreateDirectory(dataPath);
            // Set before Scenes.Setup and the first LoadScene, so everything that runs later sees
            // this folder.
            Player.PersistentDataPath = dataPath;
            Scenes.Setup();
            Console.WriteLine("Persistent data path: " + dataPath);

            Player.LoadScene("SplashScene");
            Say("Splash scene: the logo fades in and grows");
            Player.Run(1f);
            // Read after one second of frames; alpha is printed with one decimal and the x scale
            // with two.
            Say("Splash: logo alpha " + GameObject.Find("Logo").GetComponent<SpriteRenderer>().color.a.ToString("0.0") + ", scale " + GameObject.Find("Logo").transform.localScale.x.ToString("0.00"));
            // Nothing here triggers the switch: the splash scene moves on to MapScene through its
            // own frames, and Until throws if that never happens within its limit.
            Until(() => Application.loadedLevelName == "MapScene", "the map");
            Say("MapScene loaded: " + State() + ", story at " + Engine.StoryLinePhase + ", language " + Engine.Settings.Language);
            // Only reports whether the Preloader object is active; the wording in brackets is just
            // a label for each case.
            Say("Map: the clouds part (" + (Find("Preloader").activeSelf ? "first visit" : "no clouds") + ")");
            Player.Run(1.7f);
            Say("Map: clouds at x " + Find("Preloader/upper").transform.localPosition.x.ToString("0.0") + " and " + Find("Preloader/lower").transform.localPosition.x.ToString("0.0") + ", map music playing");

            var map = Camera.main.GetComponent<MapView>();
            // A new game is recognised by an IntroTutorial component on the map camera. With saved
            // progress there is none, and the else branch below runs.
            bool newGame = map.GetComponent<IntroTutorial>() != null;
            if (newGame)
            {
                Say("Intro tutorial: touches are restricted to its objects");
                // Three rounds: wait for the OK button to show, wait until the message stops
                // changing, print it, then tap OK.
                for (int i = 0; i < 3; i++)
                {
                    Until(() => OkButton().activeInHierarchy, "the tutorial's OK button");
                    Typed();
                    Say("Tutorial says: \"" + Message() + "\"");
                    Player.Tap(OkButton());
                    Say("Tapped OK");
                }
                Player.Tap(Find("Map/HomeTown/FortuneWheel"));
                // Prints whether the locked-house popup is active; the claim in the text is not
                // asserted.
                Say("Tapped the fortune wheel: nothing happens while the tutorial points at the first location (locked-house popup shown: " + map.LockedHousePopup.gameObject.activeSelf + ")");
            }

            Player.Tap(Find("Map/Locations/Loc1"));
            Until(() => map.LocationPopup.gameObject.activeSelf, "the location popup");
            // Runs 0.6 more after the popup activates, before the doors are counted.
            Player.Run(0.6f);
            Say("Tapped the first location: its popup opens; " + Doors());
            // Taken before room 1 is played, so the else branch reports the level as loaded from
            // the save.
            int level = Engine.OpenedLevel;
            if (newGame)
            {
                Typed();
                Say("Tutorial says: \"" + Message() + "\" (story now at " + Engine.StoryLinePhase + ")");
                Player.Tap(Find("LevelDoor1"));
                Say("Tapped door 1: the fade's hide clip plays, music fades out");
                Until(() => Application.loadedLevelName == "Stage1Scene", "room 1");
                Say("Stage1Scene loaded; the show clip runs and the game music fades in");
                Player.Run(1f);
                Say("Room 1: the tutorial points at the door (" + (Camera.main.GetComponent<Stage1Tutorial>() != null ? "running" : "none") + ")");
                // The first tap on the door opens it, and the second tap on the open door passes
                // the room.
                Player.Tap("Door");
                Say("Tapped the door: it opens (" + Camera.main.GetComponent<GameView>().IsDoorOpened() + ")");
                Player.Tap("Door");
                Say("Tapped the open door: room 1 is passed, back to the map");
                Until(() => Application.loadedLevelName == "MapScene", "the map");
                Player.Run(1f);
                // Must be fetched again: the reloaded MapScene has a new camera, and the old
                // reference belonged to the unloaded scene.
                map = Camera.main.GetComponent<MapView>();
                Player.Tap(Find("Map/Locations/Loc1"));
                Until(() => map.LocationPopup.gameObject.activeSelf, "the location popup");
                Player.Run(0.6f);
                Say("Map again: " + Doors());
            }
            else
            {
                Say("Saved progress: the intro is over, level " + level + " is the newest open door");
            }

            Console.WriteLine();
            Console.WriteLine("Opened level: " + Engine.OpenedLevel);
            Console.WriteLine("Coins: " + Engine.Money.Amount);
            Console.WriteLine("Save file: " + GameEngine.PropertiesPath);
            return 0;
        }

        /// <summary>
        /// Reads GameEngine.Instance anew on every use.
        /// </summary>
        private static GameEngine Engine { get { return GameEngine.Instance; } }

        private static void Say(string what)
        {
            // {0,5:0.00} right-aligns the time in five characters with two decimals, so 1.7 prints
            // as " 1.70".
            Console.WriteLine("[{0,5:0.00}s] {1}", Time.time, what);
        }

        private static void Until(Func<bool> condition, string what)
        {
            // Gives up at the 15f limit passed to RunUntil. Throwing stops Main with the name of
            // what it waited for.
            if (!Player.RunUntil(condition, 15f)) throw new InvalidOperationException("Waited in vain for " + what);
        }

        private static GameObject Find(string path)
        {
            var go = GameObject.Find(path);
            // Throws instead of returning null, so a missing object reports its path.
            if (go == null) throw new InvalidOperationException("No object " + path);
            return go;
        }

        private static string State()
        {
            return "opened level " + Engine.OpenedLevel + ", coins " + Engine.Money.Amount;
        }

        /// <summary>Runs frames until the tutorial's message is typed out.</summary>
        private static void Typed()
        {
            // Reads the text, runs one frame, then reads it again. It is done when the text is
            // non-empty and unchanged across that frame. For example, "Hel" then "Hell" keeps
            // waiting, while "Hello" twice stops.
            Until(() => { string text = Message(); Player.Frame(); return text.Length > 0 && text == Message(); }, "the tutorial's message");
        }

        /// <summary>
        /// Transform.Find also finds inactive children, so this works before the button shows; only
        /// TutorialLayer must be active.
        /// </summary>
        private static GameObject OkButton() { return Find("TutorialLayer").transform.Find("MessagePopup/Content/OkBtn/btn").gameObject; }

        private static string Message() { return Find("TutorialLayer").transform.Find("MessagePopup/Content/MessageText").GetComponent<TypogenicText>().Text; }

        private static string Doors()
        {
            var doors = UnityEngine.Object.FindObjectsOfType<LevelDoor>().OrderBy(d => d.LevelNumber).ToList();
            int open = doors.Count(d => !d.Locked);
            // Counts the unlocked doors and names the next one locked. With 1 open it prints "door
            // 1 open, door 2 locked"; with 3 it prints "doors 1-3 open, door 4 locked".
            return (open == 1 ? "door 1" : "doors 1-" + open) + " open, door " + (open + 1) + " locked";
        }
    }
}
