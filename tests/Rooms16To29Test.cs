/*
 * Each test builds one room's objects through Room<T> and a setup lambda, then plays it with taps,
 * drags, swipes, tilts, shakes and directly fired collisions, checking state on the way before
 * PassThroughDoor. The static helpers wrap Build calls so the objects they make hang under
 * Rooms.Interactions and carry their handler names as strings. Code, called during setup, gives
 * the view a code tab and the toggle button that EnterCode taps later, so the two are used as a
 * pair. Items are picked up with a tap, then used by tapping an inventory slot and then the
 * target.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>Rooms 16 to 29 played as a player would, each with a harmless mistake on the way.</summary>
    public class Rooms16To29Test : GameTest
    {
        static GameObject Click(string name, string onClick, float x, float y)
        {
            return Build.Click(name, onClick, Rooms.Interactions, x, y);
        }

        /// <summary>
        /// Adds a kinematic Rigidbody2D, so physics leaves the body in place until the room makes
        /// it dynamic; tests read isKinematic turning false as the sign that it was released. A
        /// ClickTrigger is added only when onClick is given.
        /// </summary>
        static GameObject Body(string name, float x, float y, string onCollide = "", string onClick = null)
        {
            var trigger = Build.With<CollisionTrigger>(name, Rooms.Interactions, x, y);
            trigger.CollisionEnter = onCollide;
            if (onClick != null) trigger.gameObject.AddComponent<ClickTrigger>().OnClick = onClick;
            trigger.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            return trigger.gameObject;
        }

        static DragTrigger Drag(string name, float x, float y, string onEnd = null)
        {
            var drag = Build.With<DragTrigger>(name, Rooms.Interactions, x, y);
            drag.OnEndDragEvent = onEnd;
            return drag;
        }

        /// <summary>
        /// Uses the same toggle-button name that EnterCode taps, placed at (2.1, -2.2).
        /// </summary>
        static void Code(CodeGameView view, string code)
        {
            view.CodeTab = Rooms.CodeTab(code);
            Build.Click("Code Toggle Button", "OnCodeTabToggleClick", null, 2.1f, -2.2f);
        }

        /// <summary>
        /// Taps one Digit object per character: "2580" taps Digit2, Digit5, Digit8 and Digit0 in
        /// turn.
        /// </summary>
        static void EnterCode(string code)
        {
            Player.Tap("Code Toggle Button");
            foreach (char digit in code) Player.Tap("Digit" + digit);
        }

        static void Take(string name) { Player.Tap(name); Player.Run(0.4f); }

        /// <summary>
        /// Sets the accelerometer to x sideways with a fixed z of -0.6, then plays for the given
        /// seconds; a negative x tilts left, a positive one right.
        /// </summary>
        static void Tilt(float x, float seconds = 0.1f) { Player.Acceleration = new Vector3(x, 0, -0.6f); Player.Run(seconds); }

        [Fact]
        public void Room16_SawCutsTheRopeTheCatchFallsAndTheGearRollsTheRail()
        {
            var v = Room<Stage16Script>(16, v =>
            {
                Click("Poster", "OnPosterClick", 1.5f, 3);
                // The saw is a button, picked up by a click, and also a drag target; the drag
                // starts off, and the saw is only dragged after it has been used on the rope.
                v.Saw = Build.Trigger<ButtonScript>("Saw", "OnSawClick", Rooms.Interactions, -1.5f, 3).gameObject;
                var drag = v.Saw.AddComponent<DragTrigger>();
                drag.OnDragEvent = "OnSawDrag";
                drag.enabled = false;
                v.Rope = Click("Rope", "OnRopeClick", -1.5f, 2);
                v.Rope.AddComponent<LineRenderer>();
                v.RopeConnection = Build.Obj("RopeConnection", Rooms.Interactions);
                v.Load = Body("Load", 1.5f, 2.5f);
                v.Catch = Body("Catch", 1.5f, 2, "OnCatchCollide");
                v.Gear = Body("Gear", 1.8f, -2.2f);
                v.Gear.collider2D.enabled = false;
                v.Rail = Build.Obj("Rail", Rooms.Interactions, 1, -2.5f);
                Body("Floor", -1.8f, -2.2f);
            });
            Player.Tap("Poster");
            Assert.False(Find("Poster").collider2D.enabled);
            Take("Saw");
            // A rope tap with no slot selected must not put the taken saw back into the room.
            Player.Tap("Rope");
            Assert.False(v.Saw.activeSelf);
            Player.Tap("Slot1");
            Player.Tap("Rope");
            Player.Run(0.3f);
            // Two strokes, right then back left, leave the load hanging; a third stroke makes both
            // the load and the catch dynamic.
            Player.Drag(v.Saw, v.Saw.transform.position + new Vector3(2, 0));
            Player.Drag(v.Saw, v.Saw.transform.position - new Vector3(2, 0));
            Assert.True(v.Load.rigidbody2D.isKinematic);
            Player.Drag(v.Saw, v.Saw.transform.position + new Vector3(2, 0));
            Assert.False(v.Load.rigidbody2D.isKinematic || v.Catch.rigidbody2D.isKinematic);
            // The fall isn't simulated: the catch is placed by hand above Floor and the collision
            // fired directly, which makes the gear dynamic.
            v.Catch.transform.position = new Vector3(-1.8f, -1.8f);
            Player.Collide(v.Catch, Find("Floor"));
            Assert.False(v.Gear.rigidbody2D.isKinematic);
            // Moving the rail to x 3.3 makes the gear kinematic again by the next frame.
            v.Rail.transform.position = new Vector3(3.3f, -2.5f);
            Player.Frame();
            Assert.True(v.Gear.rigidbody2D.isKinematic);
            PassThroughDoor();
        }

        [Fact]
        public void Room17_TheTorchLightsTheCartAndATiltHoldsItUnderTheStickFire()
        {
            var v = Room<Stage17Script>(17, v =>
            {
                Build.Obj("Torch Fire", Click("torch", "OnTorchClick", -1.8f, 3)).AddComponent<ParticleSystem>();
                Click("cart", "OnCartClick", -0.08f, -2.2f).AddComponent<Rigidbody2D>();
                Build.Sprite("Stick Fire", Rooms.Interactions, -0.08f, -1).GetComponent<SpriteRenderer>().color = Color.clear;
                Build.Sprite("stick", Rooms.Interactions, -0.08f, -1.2f);
                // Cart Fire starts with maxParticles 0, so a value of 100 after the torch is used
                // shows the cart was lit.
                Build.Obj("Cart Fire").AddComponent<ParticleSystem>().maxParticles = 0;
                Build.Obj("Smoke").AddComponent<ParticleSystem>().maxParticles = 0;
            });
            var fire = Find("Stick Fire").GetComponent<SpriteRenderer>();
            var cart = Find("cart");
            Player.Tap(cart);
            Player.Run(1);
            Assert.Equal(0f, fire.color.a);
            // The cart is first moved away from the stick's x of -0.08.
            cart.transform.position = new Vector3(1.5f, -2.2f);
            Take("torch");
            Player.Tap("Slot1");
            Player.Tap(cart);
            Assert.Equal(100, Find("Cart Fire").GetComponent<ParticleSystem>().maxParticles);
            // A left tilt pushes the cart with negative x force, but the stick fire stays
            // transparent while the cart is away from the stick.
            Tilt(-0.5f, 1);
            Assert.True(cart.rigidbody2D.force.x < 0);
            Assert.Equal(0f, fire.color.a);
            // Placed back at the stick's x, the lit cart must open the door within RunUntil's
            // limit of 11.
            cart.transform.position = new Vector3(-0.08f, -2.2f);
            Assert.True(Player.RunUntil(v.IsDoorOpened, 11));
            PassThroughDoor();
        }

        [Fact]
        public void Room18_LockPartsStackInOrderAndATapTakesTheLastBack()
        {
            var v = Room<Stage18Script>(18, v =>
            {
                v.parts = new[] { Click("doorhandle", "OnItemClick", -1.8f, 3), Body("cover", 0, 3, "OnCoverCollisionEnter", "OnCoverClick"), Click("gear", "OnItemClick", 1.8f, 3) };
                Click("lock", "OnLockClick", -1.8f, 1);
                Body("chair", 1.5f, -2.2f);
            });
            Take("gear");
            Take("doorhandle");
            var cover = Find("cover");
            // A tap makes the cover dynamic; it is placed on the chair by hand and the collision
            // fired before it can be taken.
            Player.Tap(cover);
            Assert.False(cover.rigidbody2D.isKinematic);
            cover.transform.position = new Vector3(1.5f, -1.8f);
            Player.Collide(cover, Find("chair"));
            Take("cover");
            // Two parts go on the lock, then the lock is tapped twice with 0.4 s of play after
            // each tap; the doorhandle ends up back in the inventory and the door stays shut.
            Player.Tap("Slot1");
            Player.Tap("lock");
            Player.Tap("Slot2");
            Player.Tap("lock");
            Player.Run(0.4f);
            Player.Tap("lock");
            Player.Run(0.4f);
            Assert.True(v.Inventory.ContainsItem("doorhandle"));
            Player.Tap("Door");
            Assert.False(v.IsDoorOpened());
            // After two more placements, from slots 3 and 1, no active object named lock remains
            // and the door tap succeeds.
            Player.Tap("Slot3");
            Player.Tap("lock");
            Player.Tap("Slot1");
            Player.Tap("lock");
            Assert.Null(GameObject.Find("lock"));
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact]
        public void Room19_StickAndHammerBreakTilesAShakeDropsTheVaseForTheKnife()
        {
            var v = Room<Stage19Script>(19, v =>
            {
                v.Tiles = new List<GameObject> { Click("Tile1", "OnTileClick", -1.8f, 3), Click("Tile2", "OnTileClick", -1.8f, 2) };
                Click("Stick", "OnStickClick", 1.8f, 3);
                Click("Hammer", "OnHammerClick", 1.8f, 2);
                v.Vase = Body("Vase", 0, 3, "OnVaseCollision");
                v.BrokenVase = Build.Sprite("BrokenVase", Rooms.Interactions, 0, -2.2f);
                v.BrokenVase.SetActive(false);
                v.Knife = Body("Knife", 1, 2.5f);
                v.Knife.renderer.enabled = v.Knife.collider2D.enabled = false;
                Body("floor", -1, -2.2f);
                Code(v, "2580");
            });
            Take("Stick");
            Take("Hammer");
            // Using the hammer straight on a tile is the mistake; no active Stick appears in the
            // room afterwards.
            Player.Tap("Slot2");
            Player.Tap("Tile1");
            Assert.Null(GameObject.Find("Stick"));
            // Each tile takes two steps, 0.4 s apart: the stick from slot 1 is put on the tile,
            // then the hammer from slot 2 is tapped on that Stick.
            foreach (var tile in new[] { "Tile1", "Tile2" })
            {
                Player.Tap("Slot1");
                Player.Tap(tile);
                Player.Run(0.4f);
                Player.Tap("Slot2");
                Player.Tap("Stick");
                Player.Run(0.4f);
            }
            Assert.Empty(v.Tiles);
            // A shake makes the vase dynamic; dropped by hand onto the floor, it swaps in the
            // broken vase and reveals the knife.
            Player.Shake();
            Assert.False(v.Vase.rigidbody2D.isKinematic);
            v.Vase.transform.position = new Vector3(-1, -1.8f);
            Player.Collide(v.Vase, Find("floor"));
            Assert.True(v.BrokenVase.activeSelf && v.Knife.renderer.enabled && v.Knife.collider2D.enabled);
            EnterCode("2580");
            PassThroughDoor();
        }

        [Fact]
        public void Room20_ASwipeLeftOpensTheCoverNippersCutTwoWiresThenTheLampGivesUpTheKey()
        {
            var v = Room<Stage20Script>(20, v =>
            {
                Build.With<SwipeTrigger>("Cover", Rooms.Interactions, -1.8f, 3).OnSwipe = "OnCoverSwipe";
                Click("Nippers", "OnNippersClick", 1.8f, 3);
                Click("Wire1", "OnWireClick", -1.8f, 2.2f);
                Click("Wire2", "OnWireClick", -1.2f, 2.2f);
                Click("Lamp", "OnLampClick", 1.8f, 2.2f);
                Click("Key", "OnKeyClick", 1.2f, 2.2f);
                v.Light = Build.Sprite("Light", Rooms.Interactions, 0, 3);
            });
            var cover = Find("Cover");
            // Only a leftward swipe turns the cover's collider off.
            Player.Swipe(cover, new Vector2(0.6f, 0));
            Assert.True(cover.collider2D.enabled);
            Player.Swipe(cover, new Vector2(-0.6f, 0));
            Assert.False(cover.collider2D.enabled);
            // Tapping the key, and later the lamp, before its turn leaves that object's collider
            // on.
            Player.Tap("Key");
            Assert.True(Find("Key").collider2D.enabled);
            Take("Nippers");
            Player.Tap("Lamp");
            Assert.True(Find("Lamp").collider2D.enabled);
            // With the nippers selected, both wires are cut; after 0.4 s the lamp tap lets the key
            // be taken and used on the door.
            Player.Tap("Slot1");
            Player.Tap("Wire1");
            Player.Tap("Wire2");
            Player.Run(0.4f);
            Player.Tap("Lamp");
            Take("Key");
            Player.Tap("Slot1");
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact]
        public void Room21_TheRingDragsTheRolletWhichReturnsBeforeTheNextDrag()
        {
            Room<Stage21Script>(21, v =>
            {
                Build.Sprite("rollet", Rooms.Interactions, 1.8f, 2);
                // The ring starts 1.22 above the rollet's y of 2.
                var ring = Drag("ring", 1.8f, 3.22f, "OnRingRelease");
                ring.OnBeginDragEvent = "OnRingStart";
                ring.OnDragEvent = "OnRingMove";
                Code(v, "7314");
            });
            GameObject ring = Find("ring"), rollet = Find("rollet");
            Player.Drag(ring, new Vector3(1.8f, 1.22f));
            Assert.True(rollet.transform.position.y < 0);
            // A second drag straight away, to y 0, leaves the ring above 1.22, short of where the
            // first drag took it.
            Player.Drag(ring, new Vector3(1.8f, 0));
            Assert.True(ring.transform.position.y > 1.22f);
            // Assert.Equal with precision 2 rounds to two decimals: 1.1 s later the rollet is back
            // at y 2 and the ring's collider is on.
            Player.Run(1.1f);
            Assert.Equal(2, rollet.transform.position.y, 2);
            Assert.True(ring.collider2D.enabled);
            EnterCode("7314");
            PassThroughDoor();
        }

        [Fact]
        public void Room22_AShakeNotATiltDropsThePipes()
        {
            var v = Room<Stage22Script>(22, v =>
            {
                v.StandingPipes = Build.Sprite("Pipes", Rooms.Interactions, -1.8f, 3);
                Code(v, "0417");
            });
            // A tilt held for half a second is the mistake; only a shake hides the standing pipes.
            Tilt(0.9f, 0.5f);
            Assert.True(v.StandingPipes.activeSelf);
            Player.Shake();
            Assert.False(v.StandingPipes.activeSelf);
            EnterCode("0417");
            PassThroughDoor();
        }

        [Fact]
        public void Room23_ThePlacedDeviceEmpoweredByARightTiltTakesTheHammerDroppedByALeftTilt()
        {
            var v = Room<Stage23Script>(23, v =>
            {
                v.HitButton = Build.Obj("HitButton", Rooms.Interactions, 1.2f, -2);
                v.HitIndicator = Build.Obj("HitIndicator", Rooms.Interactions, 1.2f, -1.25f);
                v.Hammer = Click("Hammer", "OnHammerClick", 1.8f, 3);
                v.Key = Body("Key", -1.8f, 2.5f, "OnKeyEnter", "OnKeyClick");
                v.Key.collider2D.enabled = false;
                Drag("Device", -1.5f, -2.2f, "OnDeviceDragEnd");
            });
            var device = Find("Device");
            // With the device at x 0.3, a right tilt then a left tilt leaves the key without a
            // collider.
            Player.Drag(device, new Vector3(0.3f, -2.2f));
            Tilt(0.8f);
            Tilt(-0.8f, 0.5f);
            Assert.False(v.Key.collider2D.enabled);
            // Placed at HitButton's x of 1.2, the same tilts make the key collidable and dynamic.
            Player.Drag(device, new Vector3(1.2f, -2.2f), 50);
            Tilt(0.8f);
            Tilt(-0.8f, 0.5f);
            Assert.True(v.Key.collider2D.enabled && !v.Key.rigidbody2D.isKinematic);
            Take("Key");
            Player.Tap("Slot1");
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact]
        public void Room24_EachLabelDraggedOntoItsOwnTarget()
        {
            var v = Room<Stage24Script>(24, v =>
            {
                for (int i = 0; i < 4; i++) Drag("Label" + i, i - 1.5f, -2.2f, "OnLabelEndDrag").Tag = i.ToString();
            });
            // targets[i] belongs to the label tagged i; swapped sends Label0 to targets[1] and
            // Label1 to targets[0], so the door stays shut.
            var targets = new[] { new Vector3(-1.78f, 2.09f), new Vector3(-1.83f, 0.39f), new Vector3(1.71f, 0.22f), new Vector3(1.76f, 3.06f) };
            int[] swapped = { 1, 0, 2, 3 };
            for (int i = 0; i < 4; i++) Player.Drag(Find("Label" + i), targets[swapped[i]], 50);
            Assert.False(v.IsDoorOpened());
            // Label0 is first moved to an empty spot, then both labels are dropped on their own
            // targets.
            Player.Drag(Find("Label0"), new Vector3(0, -2.2f));
            Player.Drag(Find("Label1"), targets[1], 50);
            Player.Drag(Find("Label0"), targets[0], 50);
            PassThroughDoor();
        }

        [Fact]
        public void Room25_DigitsTappedInTheirColourSequenceAndAWrongOneRestarts()
        {
            var v = Room<Stage25Script>(25, v =>
            {
                // Digit and Glow start inactive; after the switch tap, the digit's TileScript
                // state changes over time and is polled with GetState.
                Click("Switch", "OnSwitchClick", -1.8f, 3).AddComponent<TileScript>().TileTexture = Resources.Load<Texture2D>("help_button");
                v.Digit = Click("Digit", "OnDigitClick", 1.5f, 3);
                v.Digit.AddComponent<TileScript>().TileTexture = new Texture2D(50, 80) { name = "stage25_digit" };
                v.Glow = Build.Sprite("Glow", Rooms.Interactions, 1.5f, 2.2f);
                v.Digit.SetActive(false);
                v.Glow.SetActive(false);
            });
            Player.Tap("Switch");
            var tile = v.Digit.GetComponent<TileScript>();
            var color = v.Digit.GetComponent<SpriteRenderer>().color;
            // Each digit is tapped once the tile's state equals it; after the 1 the sequence
            // starts again from 9, and the digit's colour is unchanged by that tap.
            foreach (int digit in new[] { 9, 1, 9, 0, 3, 4 })
            {
                Assert.True(Player.RunUntil(() => tile.GetState() == digit));
                Player.Tap("Digit");
                if (digit == 1) Assert.Equal(color, v.Digit.GetComponent<SpriteRenderer>().color);
            }
            PassThroughDoor();
        }

        [Fact]
        public void Room26_PressesInRhythmHeatTheWaxAndHastyOnesDimTheFire()
        {
            var v = Room<Stage26Script>(26, v =>
            {
                v.Wax = Build.Sprite("Wax", Rooms.Interactions, 0, 3).GetComponent<SpriteRenderer>();
                v.Indicator = Build.Obj("Indicator", Rooms.Interactions, -1.8f, 3);
                v.KindlingDevice = Build.Sprite("Kindling", Rooms.Interactions, 1.8f, 2.2f);
                v.KindlingDevice.SetActive(false);
                v.SmallFire = Build.Obj("SmallFire").AddComponent<ParticleSystem>().gameObject;
                v.BigFire = Build.Obj("BigFire").AddComponent<ParticleSystem>().gameObject;
                Click("Device", "OnDevicePress", 1.8f, 3);
            });
            // After a second of play, two presses with no time between them set the small fire's
            // emission rate to 5.
            Player.Run(1);
            Player.Tap("Device");
            Player.Tap("Device");
            Assert.Equal(5f, v.SmallFire.GetComponent<ParticleSystem>().emissionRate);
            // Presses 0.98 s apart repeat up to 30 times, stopping once the door opens.
            for (int i = 0; i < 30 && !v.IsDoorOpened(); i++)
            {
                Player.Run(0.98f);
                Player.Tap("Device");
            }
            PassThroughDoor();
        }

        [Fact]
        public void Room27_BothMugLightsOnAtOnceAndTheBackKeyPauses()
        {
            var v = Room<Stage27Script>(27, v =>
            {
                v.StartY = 3;
                v.EndY = 2.2f;
                v.MugLeft = Build.Sprite("MugLeft", Rooms.Interactions, -1.8f, 3);
                v.MugRight = Click("MugRight", "OnMugClick", 1.8f, 3);
                v.LightLeft = Build.Sprite("LightLeft", Rooms.Interactions, -1.8f, 1.8f);
                v.LightRight = Build.Sprite("LightRight", Rooms.Interactions, 1.8f, 1.8f);
                v.LightLeft.GetComponent<SpriteRenderer>().color = v.LightRight.GetComponent<SpriteRenderer>().color = Color.clear;
            });
            var left = v.LightLeft.GetComponent<SpriteRenderer>();
            // Right-mug taps 0.6 s apart make the left light's alpha rise above 0.75 and fall back
            // without opening the door; a tap a further 1.45 s later opens it.
            Player.Tap("MugRight");
            Player.Run(0.6f);
            Player.Tap("MugRight");
            Assert.True(Player.RunUntil(() => left.color.a > 0.75f));
            Assert.True(Player.RunUntil(() => left.color.a < 0.75f));
            Assert.False(v.IsDoorOpened());
            Player.Run(1.45f);
            Player.Tap("MugRight");
            Assert.True(Player.RunUntil(v.IsDoorOpened, 1));
            // The back key shows as a Time.timeScale of 0 after 0.3 s; OnPlayClick is then called
            // on the pause popup directly instead of through a tap.
            Player.PressBack();
            Player.Run(0.3f);
            Assert.Equal(0, Time.timeScale);
            v.Inventory.PausePopup.OnPlayClick();
            Player.Run(0.3f);
            PassThroughDoor();
        }

        [Fact]
        public void Room28_AShakeDropsTheRailsWhichLaunchTheTrain()
        {
            var v = Room<Stage28Script>(28, v =>
            {
                v.ChairUp = Build.Sprite("ChairUp", Rooms.Interactions, -1.8f, 3);
                v.RailsItem = Click("RailsItem", "OnRailsPickup", -1.8f, 3);
                v.RailsItem.SetActive(false);
                v.Rails = Build.Sprite("Rails", Rooms.Interactions, 0, 2.2f);
                v.Rails.SetActive(false);
                v.Train = Build.Sprite("Train", Rooms.Interactions, 1.8f, 2.5f);
                v.TrainCarrier = Build.Sprite("TrainCarrier", v.Train);
                Click("RailsSpot", "OnRailsSetup", 1.8f, 3.5f);
                Code(v, "3690");
            });
            // Tapping the rail spot with no rails leaves the rails inactive.
            Player.Tap("RailsSpot");
            Assert.False(v.Rails.activeSelf);
            Player.Shake();
            Assert.False(v.ChairUp.activeSelf);
            Take("RailsItem");
            Player.Tap("Slot1");
            Player.Tap("RailsSpot");
            // Five seconds after the rails are set, the train is at x -1.64 to two decimals.
            Player.Run(5);
            Assert.Equal(-1.64f, v.Train.transform.position.x, 2);
            // Unity names an instantiated copy with a (Clone) suffix, so this checks that a copy
            // of the carrier sits where the carrier is.
            Assert.Equal(v.TrainCarrier.transform.position, GameObject.Find("TrainCarrier(Clone)").transform.position);
            EnterCode("3690");
            PassThroughDoor();
        }

        [Fact]
        public void Room29_TheBallSwipedThroughTheMaze()
        {
            var v = Room<Stage29Script>(29, v =>
            {
                var ball = Build.With<SwipeTrigger>("ball", Rooms.Interactions, -1.388f, 2.221f);
                ball.OnSwipe = "OnBallSwipe";
                ball.GetComponent<SpriteRenderer>().sortingOrder = 5;
            });
            var ball = Find("ball");
            var start = ball.transform.position;
            // Each letter becomes a 0.5 swipe: R is (0.5, 0), L is (-0.5, 0), U is (0, 0.5) and D
            // is (0, -0.5).
            foreach (char way in "URDLURULDR")
            {
                Player.Swipe(ball, new Vector2(way == 'R' ? 0.5f : way == 'L' ? -0.5f : 0, way == 'U' ? 0.5f : way == 'D' ? -0.5f : 0));
                Player.Run(0.6f);
                // Only the first swipe, U, is checked: the ball must still be at its start. Start
                // is then zeroed so later swipes skip the check.
                if (start != Vector3.zero) Assert.Equal(start, ball.transform.position);
                start = Vector3.zero;
            }
            Assert.True(Player.RunUntil(v.IsDoorOpened, 2));
            PassThroughDoor();
        }
    }
}
