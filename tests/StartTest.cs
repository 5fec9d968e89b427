/*
 * Plays the program's start through the splash, the map's intro tutorial and the first room. It
 * then checks the saved state of a new or restarted player. Door reads the map's location doors.
 * Scenes.Setup acts as a restart that reads the save file again.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>The program's start: splash, map, the intro and room 1; a new player; the save file.</summary>
    public class StartTest : MapGame
    {
        [Fact]
        public void StartPlaysSplashMapIntroAndTheFirstRoom()
        {
            Player.LoadScene("SplashScene");
            // The splash stays for 2.9 s, and the map loads within the next 0.3 s.
            Player.Run(2.9f);
            Assert.Equal("SplashScene", Application.loadedLevelName);
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "MapScene", 0.3f));
            Player.Run(0.1f);
            var map = Camera.main.GetComponent<MapView>();
            Ok();
            Ok();
            Ok();
            // After the intro messages, the tutorial hand stands between x 1.2 and 1.6.
            Assert.InRange(Find("hand").transform.position.x, 1.2f, 1.6f);
            Player.PressBack();
            Tap("FortuneWheel");
            // During the intro, neither the back key nor the wheel opens a popup. Only the first
            // location responds.
            Assert.False(Shown(map.ExitPopup) || Shown(map.LockedHousePopup));
            Tap("Loc1");
            Assert.True(Shown(map.LocationPopup));
            // For a new player at level 1, door 1 is open and door 2 is locked.
            Assert.True(!Door(1).Locked && Door(2).Locked);
            Player.Run(1f);
            // One second on the location popup moves the story to WheelIntro.
            Assert.Equal(StoryLine.WheelIntro, Engine.StoryLinePhase);
            Tap(Door(1).gameObject);
            // Entering the room fades the map music below 0.2 before the room scene loads.
            Assert.True(Music().volume < 0.2f, "the music did not fade out");
            Scene("Stage1Scene");
            var transition = SceneManager.Instance.GetComponentInChildren<Animator>();
            // The transition animator reaches its Show state within half a second of the load.
            Assert.True(Player.RunUntil(() => transition.GetCurrentAnimatorStateInfo(0).IsName("Show"), 0.5f));
            Player.Run(1f);
            Assert.Equal("GameMusic", Music().clip.name);
            // The room plays GameMusic at a volume between 0.2 and 0.3.
            Assert.InRange(Music().volume, 0.2f, 0.3f);
            Player.Tap("Door");
            Player.Run(0.2f);
            Assert.True(Camera.main.GetComponent<Stage1Tutorial>().IsComplete);
            PassThroughDoor();
            Player.Run(1f);
            Tap("Loc1");
            // Passing room 1 opens door 2 and leaves door 3 locked.
            Assert.True(!Door(2).Locked && Door(3).Locked);
        }

        [Fact]
        public void ReloadingTheCurrentSceneShowsItAfterTheLoad()
        {
            var map = Map();
            SceneManager.Instance.Load("MapScene");
            // A different MapView after loading the same scene shows that the map was loaded and
            // shown again.
            Assert.True(Player.RunUntil(() => Camera.main.GetComponent<MapView>() != map, 2f), "the map did not reload");
        }

        [Theory]
        [InlineData(SystemLanguage.Ukrainian, "ru")]
        [InlineData(SystemLanguage.German, "en")]
        public void NewPlayerStartsAtLevelOneWith50CoinsInTheSystemLanguage(SystemLanguage system, string language)
        {
            // The Ukrainian system language selects "ru", and German falls back to "en".
            Player.SystemLanguage = system;
            Assert.Equal(1, Engine.OpenedLevel);
            Assert.Equal(50, Engine.Money.Amount);
            Assert.Equal(StoryLine.Intro, Engine.StoryLinePhase);
            Assert.True(Engine.Settings.Sounds && Engine.Settings.Music && Engine.Settings.Notifications);
            Assert.Equal(language, Engine.Settings.Language);
            Assert.Equal(language, SmartLocalization.LanguageManager.Instance.LoadedLanguage);
        }

        [Fact]
        public void BalancesAndLevelsAreWrittenAtOnceAndReadBackAfterARestart()
        {
            Engine.Money.Give(25);
            Engine.Hints.PassCount.Give(2);
            Engine.OpenedLevel = 7;
            Scenes.Setup();
            // Setup reloads from the save file, giving 50 + 25 = 75 coins, 2 passes and level 7.
            Assert.Equal(75, Engine.Money.Amount);
            Assert.Equal(2, Engine.Hints.PassCount.Amount);
            Assert.Equal(7, Engine.OpenedLevel);
        }

        [Fact]
        public void UnreadableSaveFileGivesANewPlayer()
        {
            // The JSON is cut off after its first field, so its level 9 is not used and the player
            // starts new.
            File.WriteAllText(GameEngine.PropertiesPath, "{ \"OpenedLevel\": 9, ");
            Assert.Equal(1, Engine.OpenedLevel);
            Assert.Equal(50, Engine.Money.Amount);
        }
    }
}
