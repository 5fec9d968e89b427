/*
 * Walks the story tutorials on the map and in room 13, then the tutorials of rooms 2 to 8. Each
 * test checks that a tutorial ignores taps outside its current step and that it completes, or
 * moves Engine.StoryLinePhase on, once its steps are done. The map tests open the map at a given
 * level and phase. The room tests build a room with Room, add the tutorial through Tutorial, which
 * checks that it started and shows a pointer, and then tap or shake through its steps.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>The story tutorials on the map and in room 13, and the tutorials of rooms 2 to 8.</summary>
    public class StoryTest : MapGame
    {
        [Fact]
        public void RoomThirteenIntroducesTheInnAndReturnsToTheMap()
        {
            Engine.StoryLinePhase = StoryLine.InnIntro;
            Room<Stage13Script>(13).OpenDoors();
            Player.Tap("Door");
            // Passing room 13 raises the opened level count to 14.
            Assert.Equal(14, Engine.OpenLevelsRaw);
            Ok();
            Ok();
            // After two messages the phase is InnMap, and the next map carries an InnMapTutorial.
            Assert.Equal(StoryLine.InnMap, Engine.StoryLinePhase);
            Scene("MapScene");
            Player.Run(0.1f);
            Assert.NotNull(Camera.main.GetComponent<InnMapTutorial>());
        }

        [Theory]
        [InlineData(10, StoryLine.WheelMapFinal, 3, StoryLine.InnIntro, "Stage10Scene")]
        [InlineData(61, StoryLine.LastLevel, 2, StoryLine.Finished, "MapScene")]
        public void MapStoryMessagesIgnoreOtherTouchesThenMoveTheStoryOn(int level, StoryLine phase, int messages, StoryLine next, string scene)
        {
            // Dummy is called only for the level 10 case, whose story ends in Stage10Scene. The
            // level 61 case ends on the map.
            if (level < 61) Dummy(scene);
            var map = Map(level, phase);
            Player.PressBack();
            Tap("Loc1");
            // While the messages are up, neither the back key nor the first location opens a
            // popup.
            Assert.False(Shown(map.ExitPopup) || Shown(map.LocationPopup));
            for (int i = 0; i < messages; i++)
                Ok();
            Assert.Equal(next, Engine.StoryLinePhase);
            Scene(scene);
            // The level 61 case finishes the map tutorial, so the check applies only to it.
            Assert.True(level < 61 || map.GetComponent<TutorialController>().IsComplete);
        }

        [Fact]
        public void WheelMapTutorialLetsOnlyTheWheelBeTouched()
        {
            var map = Map(10, StoryLine.WheelMap);
            Tap("Mini Games House");
            // The mini games house is ignored, and only the wheel tap loads its scene.
            Assert.False(Shown(map.LockedHousePopup));
            Tap("FortuneWheel");
            Scene("FortuneWheelScene");
        }

        [Fact]
        public void InnMapTutorialPointsAtTheInnThenTheFirstMinigame()
        {
            Dummy("Stage14Scene");
            var map = Map(14, StoryLine.InnMap);
            Tap("FortuneWheel");
            Tap("Mini Games House");
            // The wheel tap is ignored, and the mini games house opens its popup.
            Assert.True(Shown(map.MiniGamesPopup));
            Player.Run(1f);
            Tap("LockPickingPreview/PlayBtn/ReadyState");
            // The lock picking play button is ignored and the map stays loaded. Only card stacking
            // starts.
            Assert.Equal("MapScene", Application.loadedLevelName);
            Tap("StackCardsPreview/PlayBtn/ReadyState");
            Scene("CardStackGameScene");
            Player.Run(1);
            Assert.StartsWith("Arrange the red cards", Object.FindObjectOfType<MiniGameInventory>().Description.Text);
            // Starting the card game moves the phase to InnMapFinal.
            Assert.Equal(StoryLine.InnMapFinal, Engine.StoryLinePhase);
            Player.Tap("PauseBtn");
            Player.Run(0.5f);
            Player.Tap("MenuBtn");
            Scene("MapScene");
            Player.Run(0.1f);
            Ok();
            Ok();
            // Back on the map, two messages move the story to NewLocation, after which
            // Stage14Scene loads.
            Assert.Equal(StoryLine.NewLocation, Engine.StoryLinePhase);
            Scene("Stage14Scene");
        }

        [Fact]
        public void NewLocationTutorialPointsAtTheSecondLocationUnlessItsQuestIsRewarded()
        {
            var map = Map(16, StoryLine.NewLocation);
            Tap("Loc1");
            // Loc1 is ignored during this tutorial.
            Assert.False(Shown(map.LocationPopup));
            Tap("Loc2");
            Assert.True(Shown(map.LockedLocationPopUp));
            Assert.True(map.GetComponent<NewLocationTutorial>().IsComplete);
            // Reaching the locked second location completes the tutorial and sets LastLevel.
            Assert.Equal(StoryLine.LastLevel, Engine.StoryLinePhase);
            Engine.questManager.SkipQuest(QuestsHelper.OPEN_LOCATION2_PART2);
            // Once the location quest is skipped, a map opened at the same level and phase adds no
            // NewLocationTutorial, and the phase still ends at LastLevel.
            Assert.Null(Map(16, StoryLine.NewLocation).GetComponent<NewLocationTutorial>());
            Assert.Equal(StoryLine.LastLevel, Engine.StoryLinePhase);
        }

        /// <summary>
        /// Adds the tutorial to the room and runs 0.7 s of frames. It then checks that the tutorial
        /// is not complete yet and that one of its pointer objects is in the scene.
        /// </summary>
        private static T Tutorial<T>(GameView room) where T : TutorialController
        {
            var tutorial = room.gameObject.AddComponent<T>();
            Player.Run(0.7f);
            Assert.False(tutorial.IsComplete);
            Assert.True(new[] { "hand", "phone", "highlight", "highlight_wall" }.Any(n => GameObject.Find(n) != null), "nothing is shown");
            return tutorial;
        }

        [Fact]
        public void RoomTwoAndThreeTutorialsLeadToTheKeyAndThePicture()
        {
            var two = Room<Stage2Script>(2, v => Build.Click("Key", "OnKeyClick", Rooms.Interactions, -1.5f, -1.5f));
            TutorialController tutorial = Tutorial<Stage2Tutorial>(two);
            foreach (var step in new[] { "Key", "Slot1", "Door" })
            {
                // Each step is tapped in order, with half a second of frames after each.
                Tap(step);
                Player.Run(0.5f);
            }
            Assert.True(tutorial.IsComplete && two.IsDoorOpened());
            var three = Room<Stage3Script>(3, v =>
            {
                Build.Click("picture", "OnPictureClick", Rooms.Interactions, -1.5f, 1.5f).AddComponent<Rigidbody2D>().isKinematic = true;
                Build.Click("key", "OnKeyClick", Rooms.Interactions, 1.5f, -1.5f);
            });
            tutorial = Tutorial<Stage3Tutorial>(three);
            Tap("key");
            // The key tap is refused before the picture has been tapped.
            Assert.False(three.Inventory.ContainsItem("key"));
            Tap("picture");
            Assert.True(tutorial.IsComplete);
        }

        [Fact]
        public void RoomFourAndFiveTutorialsShowTheShakeAndTheTilt()
        {
            var four = Room<GameView>(4);
            TutorialController tutorial = Tutorial<Stage4Tutorial>(four);
            Assert.NotNull(Find("phone"));
            Player.Shake();
            Player.Run(0.2f);
            // A shake completes the room 4 tutorial.
            Assert.True(tutorial.IsComplete);
            Player.Run(0.5f);
            Tutorial<Stage4Tutorial>(four);
            // A second tutorial on the same room shows the phone at full alpha.
            Assert.Equal(1f, Find("phone").GetComponent<SpriteRenderer>().color.a);
            var five = Room<Stage5Script>(5, v =>
            {
                Build.Sprite("VW", Rooms.Interactions, 1.5f, -1.5f).AddComponent<Rigidbody2D>();
                Build.Click("Key", "OnKeyClick", Rooms.Interactions, 1.5f, 1.5f);
                Build.Click("Box", "OnKeyClick", Rooms.Interactions, -1.5f, 1.5f);
            });
            tutorial = Tutorial<Stage5Tutorial>(five);
            // Moving VW from x 1.5 to -0.5 completes the tilt step, and the phone is gone a second
            // later.
            Find("VW").transform.position = new Vector3(-0.5f, -1.5f);
            Player.Run(1f);
            Assert.Null(GameObject.Find("phone"));
            Tap("Box");
            // The box is refused, and the key then ends the tutorial.
            Assert.False(five.Inventory.ContainsItem("Box"));
            Tap("Key");
            Assert.True(tutorial.IsComplete);
        }

        [Fact]
        public void RoomSixTutorialShowsTheCodeUntilTheDoorOpens()
        {
            var six = Room<CodeGameView>(6, v =>
            {
                // The code tab expects 82, which matches the eight and two sprites hidden under
                // TutorialStuff.
                v.CodeTab = Rooms.CodeTab("82");
                var stuff = Build.Obj("TutorialStuff");
                Build.Sprite("eight", stuff).SetActive(false);
                Build.Sprite("two", stuff).SetActive(false);
                Build.Click("Code Toggle Button", "OnCodeTabToggleClick", null, -1.8f, 0.6f);
            });
            var tutorial = Tutorial<Stage6Tutorial>(six);
            Tap("Code Toggle Button");
            // The first toggle tap is refused, and after 6 s the tab can be opened.
            Assert.False(six.IsCodeTabActive());
            Player.Run(6f);
            Tap("Code Toggle Button");
            Player.Run(0.5f);
            Tap("Digit8");
            Tap("Digit2");
            Tap("Code Toggle Button");
            // Entering 8 and then 2 and closing the tab opens the door and ends the tutorial.
            Assert.True(six.IsDoorOpened() && tutorial.IsComplete);
        }

        [Fact]
        public void RoomSevenAndEightTutorialsShowTheTilesAndTheHints()
        {
            var seven = Room<GameView>(7, v =>
            {
                var stuff = Build.Obj("TutorialStuff");
                Build.Sprite("highlight_wall", stuff).SetActive(false);
                Build.Sprite("highlight_floor", stuff).SetActive(false);
            });
            TutorialController tutorial = Tutorial<Stage7Tutorial>(seven);
            Assert.NotNull(Find("highlight_wall"));
            // The tile tutorial starts by highlighting the wall and completes on its own within 13
            // s.
            Player.Run(13f);
            Assert.True(tutorial.IsComplete);
            var eight = Room<GameView>(8);
            tutorial = Tutorial<Stage8Tutorial>(eight);
            Tap("open");
            Player.Run(1f);
            Tap("info");
            // Tapping open and then info ends the hints tutorial.
            Assert.True(tutorial.IsComplete);
        }
    }
}
