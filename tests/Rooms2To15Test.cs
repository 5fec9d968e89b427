/*
 * Each test builds one room with Room<T> and a setup lambda, then drives it with taps, drags,
 * shakes, tilts and directly fired collisions, checking state before PassThroughDoor; the room 9
 * test instead follows the story on to the map scene. The helpers build solid sprites and
 * collision handlers under Rooms.Interactions. They read results back by object name, or through
 * the GameView on the main camera when a test keeps no view.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>Rooms 2 to 15 played through their own scripts, each with a harmless mistake.</summary>
    public class Rooms2To15Test : GameTest
    {
        /// <summary>
        /// Finds the GameView on the main camera, so tests that don't keep the returned view can
        /// still check the door.
        /// </summary>
        static bool Opened { get { return Camera.main.GetComponent<GameView>().IsDoorOpened(); } }

        static GameObject Click(string name, string onClick, float x, float y, string tag = "")
        {
            return Build.Click(name, onClick, Rooms.Interactions, x, y, tag);
        }

        /// <summary>
        /// Builds a sprite with a 0.5 by 0.5 box collider, tinted white at the given alpha, placed
        /// at (2, 3.5) by default. Room 13 builds its lights at alpha 0, so a later alpha of 1
        /// shows they were lit.
        /// </summary>
        static GameObject Solid(string name, float x = 2, float y = 3.5f, float alpha = 1)
        {
            var go = Build.Sprite(name, Rooms.Interactions, x, y);
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            go.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
            return go;
        }

        /// <summary>
        /// Each name is a handler for collision enter, trigger stay or trigger exit; room 11's
        /// lasers pass null for enter and use only the trigger pair.
        /// </summary>
        static CollisionTrigger OnHit(GameObject go, string enter, string stay = null, string exit = null)
        {
            var trigger = go.AddComponent<CollisionTrigger>();
            trigger.CollisionEnter = enter;
            trigger.TriggerStay = stay;
            trigger.TriggerExit = exit;
            return trigger;
        }

        static float Alpha(string name) { return Find(name).GetComponent<SpriteRenderer>().color.a; }

        static bool Kinematic(string name) { return Find(name).GetComponent<Rigidbody2D>().isKinematic; }

        /// <summary>Taps an item into the inventory and selects its slot.</summary>
        static void Take(string item)
        {
            // Slot1 is tapped whatever the item, which matches the rooms here that call Take: each
            // holds one item at a time.
            Player.Tap(item);
            Player.Run(0.5f);
            Player.Tap("Slot1");
        }

        static void Tap(params string[] names)
        {
            foreach (var name in names) Player.Tap(name);
        }

        [Fact]
        public void Room2KeyOpensTheDoor()
        {
            Room<Stage2Script>(2, v => Click("Key", "OnKeyClick", 1.5f, 2.5f));
            Take("Key");
            // Take has already selected the key, so this extra Slot1 tap leaves the door shut; one
            // more Slot1 tap makes the next door tap open it.
            Tap("Slot1", "Door");
            Assert.False(Opened);
            Tap("Slot1", "Door");
            PassThroughDoor();
        }

        [Fact]
        public void Room3PictureFallsAndTheKeyOpens()
        {
            Room<Stage3Script>(3, v =>
            {
                OnHit(Click("picture", "OnPictureClick", -1.5f, 2.5f), "OnPictureFall").gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
                Solid("floor");
                Click("key", "OnKeyClick", -1.5f, -1);
            });
            // Tapping the door while the picture falls is the mistake: the picture is dynamic and
            // the door is still shut.
            Tap("picture", "Door");
            Assert.False(Kinematic("picture"));
            Assert.False(Opened);
            // The collision with floor is fired directly and must play the ItemFall sound.
            Player.Collide(Find("picture"), Find("floor"));
            Assert.Contains(Player.PlayedSounds, c => c.name == "ItemFall");
            Take("key");
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact]
        public void Room4ShakeDropsTheVaseWhichBreaksOnlyOnTheFloor()
        {
            Room<Stage4Script>(4, v =>
            {
                v.Vase = OnHit(Solid("Vase", -1.5f, 2.5f), "OnVaseCollision").gameObject;
                v.Vase.AddComponent<Rigidbody2D>().isKinematic = true;
                v.BrokenVase = Build.Sprite("BrokenVase", Rooms.Interactions, -1.5f, -1);
                v.Key = Click("Key", "OnKeyClick", 1.5f, -1);
                v.BrokenVase.SetActive(false);
                v.Key.SetActive(false);
                Solid("floor");
                Solid("shelf", -2);
            });
            var vase = Find("Vase");
            Player.Shake();
            Assert.False(Kinematic("Vase"));
            // Hitting the shelf neither destroys the vase nor reveals the key.
            Player.Collide(vase, Find("shelf"));
            Player.Frame();
            Assert.True(vase != null && GameObject.Find("Key") == null);
            // Hitting the floor destroys the vase: Unity's == reports a destroyed object as null,
            // and Player.Frame lets the destruction take effect.
            Player.Collide(vase, Find("floor"));
            Player.Frame();
            Assert.True(vase == null && Find("BrokenVase").activeSelf);
            Take("Key");
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact]
        public void Room5TiltPushesTheBusOffTheKey()
        {
            Room<Stage5Script>(5, v =>
            {
                Build.Sprite("VW", Rooms.Interactions, 1.5f, -1).AddComponent<Rigidbody2D>();
                Click("Key", "OnKeyClick", -1.5f, -1);
            });
            var bus = Find("VW").GetComponent<Rigidbody2D>();
            // An accelerometer x of 0.5 pushes the bus with positive x force, and -0.5 reverses
            // it.
            Player.Acceleration = new Vector3(0.5f, 0, -0.8f);
            Player.Run(0.2f);
            Assert.True(bus.force.x > 0);
            Player.Acceleration = new Vector3(-0.5f, 0, -0.8f);
            Player.Run(0.5f);
            Assert.True(bus.force.x < 0);
            Take("Key");
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact]
        public void Room7PairedCellsTurnTogether()
        {
            var view = Room<Stage7Script>(7, v =>
            {
                for (int i = 1; i <= 4; i++)
                {
                    var cell = Build.Trigger<ClickTrigger>("Cell" + i, "OnCellClick", Rooms.Interactions, i * 1.1f - 2.75f, -1, i.ToString()).gameObject.AddComponent<CellScript>();
                    cell.CellStatesCount = 2;
                    cell.StatesImages = new[] { Build.Blank };
                }
                v.CurrentCellsState = new int[4];
                v.CorrectCellsState = new[] { 1, 1, 1, 1 };
            });
            // Two taps on Cell1 alone leave Cell1 and Cell2 both at state 1.
            Tap("Cell1", "Cell1");
            Assert.Equal(new[] { 1, 1, 0, 0 }, view.CurrentCellsState);
            Tap("Cell2", "Cell1", "Cell3");
            Assert.True(Opened);
            // Once the door is open, a Cell4 tap no longer changes the state.
            Player.Tap("Cell4");
            Assert.Equal(new[] { 1, 1, 1, 1 }, view.CurrentCellsState);
            PassThroughDoor();
        }

        [Fact]
        public void Room8StickAboveTheBlocksFallsToTheFloor()
        {
            Room<Stage8Script>(8, v =>
            {
                Solid("1", 1.1f, 1.116f);
                Solid("2", 2.3f, 1.116f);
                Solid("floor");
                var stick = Build.With<DragTrigger>("stick", Rooms.Interactions, 1.7f, 1.116f);
                stick.OnEndDragEvent = "OnStickEndDrag";
                stick.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
                OnHit(stick.gameObject, "OnStickCollisionEnter");
            });
            var stick = Find("stick");
            // Dropped at y 1.3, the stick stays kinematic and block 1 keeps its collider; dropped
            // at y 1.8, block 2's collider goes off.
            Player.Drag(stick, new Vector3(1.7f, 1.3f));
            Assert.True(Find("1").GetComponent<BoxCollider2D>().enabled && Kinematic("stick"));
            Player.Drag(stick, new Vector3(1.7f, 1.8f));
            Assert.False(Find("2").GetComponent<BoxCollider2D>().enabled);
            // Hitting block 1 leaves the door shut; hitting the floor disables the stick's drag.
            Player.Collide(stick, Find("1"));
            Assert.False(Opened);
            Player.Collide(stick, Find("floor"));
            Assert.False(stick.GetComponent<DragTrigger>().enabled);
            PassThroughDoor();
        }

        [Fact]
        public void Room9BoxesOfTheRightWeightOnTheScalesOpenTheDoorForTheStoryStep()
        {
            // The story phase is set before the room is built; the door tap later adds a
            // WheelIntroTutorial to the view.
            Engine.StoryLinePhase = StoryLine.WheelIntro;
            var scales = new Vector3(1.5f, -1.4f);
            var view = Room<Stage9Script>(9, v =>
            {
                v.Scales = Build.With<ScalesScript>("Scales", Rooms.Interactions, scales.x, scales.y, 1);
                Build.Sprite("indicator", v.Scales.gameObject);
                v.DoorWeight = 3;
                foreach (var weight in new[] { 1, 2, 4 })
                    Build.With<BoxScript>(weight.ToString(), Rooms.Interactions, weight * 0.8f - 2.8f, -2).OnEndDragEvent = "OnBoxEndDrag";
            });
            Player.Drag(Find("4"), scales);
            Player.Drag(Find("1"), scales);
            Assert.Equal(5, view.Scales.TotalWeight);
            Assert.False(Opened);
            // Dragged off while box 1 is still on the scales, box 4 stays at (1.5, -0.869); box 1
            // returns to its start (-2, -2) and is no longer on the scales.
            Player.Drag(Find("4"), new Vector3(-2, 3));
            Assert.Equal(new Vector3(1.5f, -0.869f), Find("4").transform.position);
            Player.Drag(Find("1"), new Vector3(-2, 3));
            Assert.Equal(new Vector3(-2, -2), Find("1").transform.position);
            Assert.False(Find("1").GetComponent<BoxScript>().IsOnScales);
            Player.Drag(Find("4"), new Vector3(-2, 3));
            Player.Drag(Find("2"), scales);
            Player.Drag(Find("1"), scales);
            Player.Run(0.3f);
            // Weight 3 equals DoorWeight and moves the indicator to 1.051 + 0.31 × 3 = 1.981 local
            // y, checked to three decimals.
            Assert.Equal(1.051f + 0.31f * 3, Find("indicator").transform.localPosition.y, 3);
            Player.Tap("Door");
            Assert.NotNull(view.GetComponent<WheelIntroTutorial>());
            Assert.Equal(10, Engine.OpenLevelsRaw);
            // Two btn taps a second apart, after which the story must load MapScene and set the
            // phase to WheelMap.
            for (int i = 0; i < 2; i++)
            {
                Player.Run(1);
                Player.Tap("btn");
            }
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "MapScene"), "the story did not return to the map");
            Assert.Equal(StoryLine.WheelMap, Engine.StoryLinePhase);
            Player.Run(0.1f);
            Assert.NotNull(Camera.main.GetComponent<WheelMapTutorial>());
        }

        [Fact]
        public void Room10ButtonCodeOpensTheDoor()
        {
            Room<Stage10Script>(10, v =>
            {
                for (int i = 1; i <= 5; i++) Build.Trigger<ButtonScript>("Btn" + i, "OnBtnClick", Rooms.Interactions, i - 3, -1, i.ToString());
            });
            // Buttons 1, 3, 5 in that order leave the door shut; the order 1, 5, 3 lets the player
            // through.
            Tap("Btn1", "Btn3", "Btn5");
            Assert.False(Opened);
            Tap("Btn1", "Btn5", "Btn3");
            PassThroughDoor();
        }

        [Fact]
        public void Room11LasersOnAllPrisonersOpenTheDoorAndTheCaseShowsTheKey()
        {
            var frames = new Texture2D(100, 100) { name = "prisoner" };
            var view = Room<Stage11Script>(11, v =>
            {
                for (int i = 1; i <= 3; i++) Solid("control" + i, i - 3, 2.5f);
                var control = Find("control3").AddComponent<DragTrigger>();
                control.OnBeginDragEvent = "OnControlBeginDrag";
                control.OnDragEvent = "OnControlDrag";
                for (int i = 1; i <= 2; i++) OnHit(Build.Sprite("lazer" + i, Rooms.Interactions, i * 2 - 3, 3.5f), null, "OnLaserTriggerStay", "OnLaserTriggerExit");
                for (int i = 1; i <= 4; i++)
                {
                    var prisoner = Solid("prisoner" + i, i - 2.5f, -1);
                    prisoner.tag = "prisoner";
                    prisoner.AddComponent<TileScript>().TileTexture = frames;
                }
                Click("case", "OnCaseClick", -1.5f, -2).renderer.enabled = false;
                v.Key = Solid("Key", 1.5f, -2);
                v.Key.renderer.enabled = v.Key.collider2D.enabled = false;
            });
            Player.Drag(Find("control3"), new Vector3(1, 2));
            var lazer = Find("lazer1").transform;
            // Dragging control3 stretches lazer1: its y scale is 100 times the distance between
            // them, checked to three decimals.
            Assert.Equal(Vector3.Distance(lazer.position, Find("control3").transform.position) * 100, lazer.localScale.y, 3);
            Light("lazer1", 1, 2, 3);
            // A trigger exit takes lazer1 off prisoner3, and lazer2 resting on control1 instead of
            // a prisoner does not open the door; it opens once lazer2 lights prisoner3.
            Player.Collide(Find("lazer1"), Find("prisoner3"), "OnTriggerExit2D");
            Light("lazer2", 4);
            Player.Collide(Find("lazer2"), Find("control1"), "OnTriggerStay2D");
            Assert.False(Opened);
            Light("lazer2", 3);
            Assert.True(Opened);
            // 2.1 s after the door opens, prisoner1 is fully transparent.
            Player.Run(2.1f);
            Assert.Equal(0f, Alpha("prisoner1"));
            Player.Tap("case");
            Assert.True(view.Key.renderer.enabled && view.Key.collider2D.enabled);
            PassThroughDoor();
        }

        /// <summary>
        /// Fires OnTriggerStay2D between the laser and each listed prisoner in turn.
        /// </summary>
        static void Light(string lazer, params int[] prisoners)
        {
            foreach (int i in prisoners) Player.Collide(Find(lazer), Find("prisoner" + i), "OnTriggerStay2D");
        }

        [Fact]
        public void Room12StarPairsAndAMismatchResetsAll()
        {
            Room<Stage12Script>(12, v =>
            {
                var stars = Build.Obj("Stars", Rooms.Interactions);
                // Stars 0 to 2 form the top row at x -1.5, 0 and 1.5, and stars 3 to 5 the bottom
                // row. The tag from i % 3 pairs Star0 with Star3, Star1 with Star4 and Star2 with
                // Star5; each star starts transparent.
                for (int i = 0; i < 6; i++)
                    Build.Click("Star" + i, "OnStarClick", stars, i % 3 * 1.5f - 1.5f, i < 3 ? 2.5f : -1, "abc"[i % 3].ToString()).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            });
            // Star0 and Star3 match, then Star1 and Star2 don't; 0.6 s later the matched pair is
            // reset too, with Star0 clickable and Star3 transparent again.
            Tap("Star0", "Star3", "Star1", "Star2");
            Player.Run(0.6f);
            Assert.True(Find("Star0").collider2D.enabled);
            Assert.Equal(0f, Alpha("Star3"));
            Tap("Star0", "Star3", "Star1", "Star4", "Star2", "Star5");
            Player.Run(0.6f);
            PassThroughDoor();
        }

        [Fact]
        public void Room13LampSetAndTheSwitchLightsAt2And6And12()
        {
            Room<Stage13Script>(13, v =>
            {
                v.Lights = Enumerable.Range(1, 3).Select(i => Solid("Light" + i, i - 2, 3.5f, 0)).ToArray();
                v.LampLight = Solid("LampLight", 2, 2.5f, 0);
                Click("lamp", "OnLampClick", -1.5f, -1);
                Click("LampPlace", "OnLampSetup", 1.5f, -1).renderer.enabled = false;
                Click("Switch", "OnSwitchClick", -1.5f, 2.5f);
            });
            // With no lamp set, tapping LampPlace leaves it hidden; after the lamp is set, two
            // switch taps light Light1 alone.
            Tap("Switch", "Switch", "LampPlace");
            Assert.False(Find("LampPlace").renderer.enabled);
            Take("lamp");
            Tap("LampPlace", "Switch", "Switch");
            Player.Run(0.6f);
            Assert.True(Find("LampPlace").renderer.enabled);
            Assert.Equal(new float[] { 1, 0, 0 }, new[] { Alpha("Light1"), Alpha("Light2"), Alpha("Light3") });
            // i numbers the switch taps since the lamp was set: taps 3 to 11 keep the door shut
            // and tap 12 opens it.
            for (int i = 3; i <= 11; i++) Player.Tap("Switch");
            Assert.False(Opened);
            Player.Tap("Switch");
            PassThroughDoor();
        }

        [Fact]
        public void Room15CellsSlideDownWithTheirState()
        {
            var view = Room<Stage15Script>(15, v =>
            {
                for (int i = 1; i <= 3; i++)
                {
                    var cell = Build.Trigger<ClickTrigger>("Cell" + i, "OnCellClick", Rooms.Interactions, i * 1.5f - 3, -0.5f, i.ToString()).gameObject.AddComponent<CellScript>();
                    cell.CellStatesCount = 3;
                    cell.StatesImages = new[] { Build.Blank };
                }
                v.CurrentCellsState = new int[3];
                v.CorrectCellsState = new[] { 1, 2, 0 };
            });
            // A cell's local y is -0.5 - 0.4 × state. Cell3 at state 1 sits at -0.9, and three
            // taps bring it round to 0 at -0.5. Two taps on Cell2 give -1.3, matching
            // CorrectCellsState {1, 2, 0}.
            Player.Tap("Cell3");
            Player.Run(0.2f);
            Assert.Equal(-0.9, Find("Cell3").transform.localPosition.y, 3);
            Tap("Cell3", "Cell3", "Cell1", "Cell2", "Cell2");
            Player.Run(0.2f);
            Assert.Equal(-0.5, Find("Cell3").transform.localPosition.y, 3);
            Assert.Equal(-1.3, Find("Cell2").transform.localPosition.y, 3);
            PassThroughDoor();
        }
    }
}
