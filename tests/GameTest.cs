using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts a new player: the world reset, the prefabs and scenes registered, no save file.
    /// </summary>
    public abstract class GameTest
    {
        static GameTest()
        {
            var path = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(path);
            Player.PersistentDataPath = path;
        }

        protected GameTest()
        {
            Scenes.Setup();
            File.Delete(GameEngine.PropertiesPath);
        }

        protected static GameEngine Engine { get { return GameEngine.Instance; } }

        /// <summary>Loads a scene built in a test as the engine loads a scene, under the given name.</summary>
        protected static void Load(string sceneName, Action build)
        {
            Player.RegisterScene(sceneName, build);
            Player.LoadScene(sceneName);
            Player.Frame();
        }

        /// <summary>Opens the level, builds its room (camera with script T, inventory, door) and loads it.</summary>
        protected static T Room<T>(int level, Action<T> build = null) where T : GameView
        {
            Engine.OpenedLevel = level;
            T view = null;
            Load("Stage" + level + "Scene", () =>
            {
                view = Rooms.Room<T>();
                if (build != null) build(view);
            });
            return view;
        }

        /// <summary>The door is open; a tap on it counts the level and returns to the map.</summary>
        protected static void PassThroughDoor()
        {
            int level = Engine.GetCurrentLevelNumber();
            Assert.True(Camera.main.GetComponent<GameView>().IsDoorOpened(), "the door is closed");
            Player.Tap("Door");
            Assert.Equal(level + 1, Engine.OpenLevelsRaw);
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "MapScene"), "the map did not load");
        }

        protected static GameObject Find(string name)
        {
            var go = GameObject.Find(name);
            Assert.True(go != null, "no active object " + name);
            return go;
        }
    }
}
