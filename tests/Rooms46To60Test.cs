using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>Rooms 46 to 60 played as a player would, through their doors (48, 54 and 60 share the tests of rooms 41, 39 and 45; 56 the plain code tab room's).</summary>
    public class Rooms46To60Test : GameTest
    {
        const string Letters = "abcdefghijkl";
        static readonly float[] Xs = { -2f, -1.2f, 1.2f, 2f };

        static bool Open { get { return Camera.main.GetComponent<GameView>().IsDoorOpened(); } }

        static float Alpha(string name) { return Find(name).GetComponent<SpriteRenderer>().color.a; }

        static GameObject Hidden(string name) { var go = Build.Sprite(name); go.SetActive(false); return go; }

        static GameObject Faded(GameObject go) { go.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0); return go; }

        /// <summary>Tappables prefix1.. tagged by the tags' letters, four a row from the top, clear of the door.</summary>
        static GameObject[] Grid(string prefix, string onClick, string tags)
        {
            return tags.Select((t, i) => Build.Click(prefix + (i + 1), onClick, null, Xs[i % 4], 3.3f - i / 4 * 0.8f, t.ToString())).ToArray();
        }

        /// <summary>Taps the grid's objects by their tags, the door closed before each tap.</summary>
        static void Press(string prefix, string tags, string taps)
        {
            foreach (var t in taps)
            {
                Assert.False(Open);
                Player.Tap(prefix + (tags.IndexOf(t) + 1));
            }
        }

        static T Cells<T>(int level, int states, int[] correct, Action<T> more) where T : CellGameView
        {
            return Room<T>(level, v =>
            {
                foreach (var cell in Grid("Cell", "OnCellClick", "1234".Substring(0, correct.Length)))
                {
                    var c = cell.AddComponent<CellScript>();
                    c.CellStatesCount = states;
                    c.StatesImages = new[] { Build.Blank };
                }
                v.CurrentCellsState = new int[correct.Length];
                v.CorrectCellsState = correct;
                more(v);
            });
        }

        [Fact] // Room 46: the halves must sum to 22 and 15 together; one half alone, or a domino turned round past six, keeps the door shut.
        public void Room46DominoSums()
        {
            Room<Stage46Script>(46, s =>
            {
                var texture = new Texture2D(1, 1) { name = "dominoes" };
                var dots = Grid("dot", "OnDominoClick", Letters);
                for (int i = 0; i < 12; i++)
                {
                    var tile = dots[i].AddComponent<TileScript>();
                    tile.TileTexture = texture;
                    tile.StartState = "555000440000"[i] - '0';
                }
                Build.Sprite("booth");
            });
            Press("dot", Letters, "iaaaaaad");
            PassThroughDoor();
        }

        [Fact] // Room 47: the valve fills the bulb at the left end, the right end freezes it; thawed it takes the stick, and frozen again it brings out the key.
        public void Room47FrozenStickBringsTheKey()
        {
            var v = Room<Stage47Script>(47, s =>
            {
                var cart = Build.With<DragTrigger>("cart", null, 0, -1.8f);
                cart.OnEndDragEvent = "OnCartEndDrag";
                s.cart = cart.gameObject;
                Build.Click("bulb", "OnBulbClick", s.cart, 0, 0.6f);
                s.bulbWater = Faded(Build.Sprite("bulbWater", s.cart));
                s.bulbIce = Faded(Build.Sprite("bulbIce", s.cart));
                s.bulbWaterStick = Faded(Build.Sprite("bulbWaterStick", s.cart));
                var ice = Build.With<DragTrigger>("bulbIceStick", s.cart, 0, 1.2f);
                ice.enabled = false;
                s.bulbIceStick = Faded(ice.gameObject);
                s.water = Hidden("water");
                s.stick = Build.Click("stick", "OnStickClick", null, 2, 2.5f);
                s.key = Build.Click("key", "OnKeyClick", null, 1.2f, 3.3f);
                Build.Click("valve", "OnValveClick", null, -2, 2.5f);
            });
            Action<float> cart = x => { Player.Drag(v.cart, new Vector3(x, -1.8f)); Player.Run(1.1f); };
            Player.Tap("valve");
            Player.Tap("stick");
            cart(-2);
            Player.Tap("valve");
            cart(1.8f);
            Player.Tap("Slot1");
            Player.Tap("bulb");
            Assert.True(v.Inventory.ContainsItem("stick"));
            cart(-2);
            Assert.True(v.bulbWater.activeSelf);
            Player.Tap("bulb");
            cart(1.8f);
            var key = v.key.transform.position;
            Player.Drag(v.bulbIceStick, new Vector3(2, -0.2f));
            Assert.NotEqual(key, v.key.transform.position);
            Player.Tap(v.key);
            Player.Run(0.4f);
            Player.Tap("Slot1");
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact] // Room 58: each tap turns a cell half round whatever its state; the cells set right open the door and lift the booth.
        public void Room58CellsTurnedByHalves()
        {
            Cells<Stage58Script>(58, 2, new[] { 1, 1, 1 }, s => Build.Sprite("booth"));
            Press("Cell", "123", "12223");
            Player.Run(1f);
            Assert.Equal(180f, Find("Cell2").transform.eulerAngles.z, 1);
            Assert.Equal(6.2f, Find("booth").transform.localPosition.y, 1);
            PassThroughDoor();
        }

        [Fact] // Room 49: the cells must match four rows in turn, each lighting a light; a later row matched early lights nothing.
        public void Room49RowsStepByStep()
        {
            var v = Cells<Stage49Script>(49, 7, new int[4], s =>
            {
                for (int i = 1; i <= 4; i++) Faded(Build.Sprite("light" + i, null, i - 2.5f, -1.2f));
            });
            Action<string> set = row =>
            {
                for (int i = 0; i < 4; i++)
                    while (v.CurrentCellsState[i] != row[i] - '0') Player.Tap("Cell" + (i + 1));
                Player.Run(1.1f);
            };
            set("6506");
            Assert.Equal(0, Alpha("light1"));
            foreach (var row in new[] { "1605", "6506", "6060", "3460" }) set(row);
            PassThroughDoor();
        }

        [Fact] // Room 50: the ball must fall through each of the four covers in a row, each held open by its button; a miss starts the row again.
        public void Room50BallCaughtFourTimesInARow()
        {
            var v = Room<Stage50Script>(50, s =>
            {
                s.covers = Enumerable.Range(0, 4).Select(i => Build.Sprite("cover" + i, null, Xs[i], 1.7f)).ToArray();
                s.ball = Build.Sprite("ball", null, 0, 3.3f);
                s.ball.AddComponent<Animator>();
                s.ball.AddComponent<BallScript>();
                for (int i = 0; i < 4; i++)
                {
                    var down = Build.With<ClickDownTrigger>("button" + i, null, Xs[i], 2.5f);
                    var up = down.gameObject.AddComponent<ClickUpTrigger>();
                    down.OnClick = "OnButtonDown";
                    up.OnClick = "OnButtonUp";
                    down.Tag = up.Tag = i.ToString();
                }
                foreach (var name in new[] { "tube", "patch1", "patch2", "patch3", "patch4" }) Build.Sprite(name);
            });
            var animator = v.ball.GetComponent<Animator>();
            foreach (var caught in "+-++-++++")
            {
                Assert.False(Open);
                int cover = animator.GetInteger("state");
                Action fall = () => { Find("ball").SendMessage("OnFallFisihed", cover); Player.Run(1.1f); };
                if (caught == '+') Player.Hold(Find("button" + cover), fall);
                else fall();
            }
            PassThroughDoor();
        }

        [Fact] // Room 51: runners stop the balls so that the sums make 6, 33, 42 and 120 in order, each lighting a light; a sum made again counts once.
        public void Room51SumsInOrder()
        {
            Room<Stage51Script>(51, s =>
            {
                Grid("tube", "OnTubeClick", "01234");
                for (int i = 1; i <= 5; i++) { Build.Sprite("runner" + i); Build.Sprite("circle" + i); }
                for (int i = 1; i <= 4; i++) Faded(Build.Sprite("light" + i));
                Build.Click("L", "OnLeftButtonClick", null, 0, -0.4f);
                Build.Click("R", "OnRightButtonClick", null, 0, -1.2f);
            });
            Action<string> play = moves =>
            {
                foreach (var m in moves)
                {
                    Player.Tap(char.IsDigit(m) ? "tube" + (m - '0' + 1) : m.ToString());
                    if (!char.IsDigit(m)) Player.Run(1.1f);
                }
            };
            play("1111RR");
            Assert.Equal(new[] { 1f, 0f }, new[] { Alpha("light1"), Alpha("light2") });
            play("00034R0000044444L113");
            Assert.False(Open);
            play("R");
            PassThroughDoor();
        }

        [Fact] // Room 52: the paper in the projector shows the hint only while the light is off; the code on it opens the door.
        public void Room52HintInTheDark()
        {
            var v = Room<Stage52Script>(52, s =>
            {
                s.CodeTab = Rooms.CodeTab("4725");
                Build.Click("Code Toggle Button", "OnCodeTabToggleClick", null, 0, 3.3f);
                Build.Click("paper", "OnPaperClick", null, 2, 2.5f);
                Build.Click("projector", "OnProjectorClick", null, -2, 2.5f);
                s.Dark = Hidden("Dark");
                s.PaperIn = Hidden("PaperIn");
                s.PaperInDark = Hidden("PaperInDark");
                s.Hint = Hidden("Hint");
            });
            Player.Tap("paper");
            Player.Run(0.4f);
            Player.Tap("projector");
            Player.Tap("Slot1");
            Player.Tap("projector");
            Assert.True(v.Hint.activeSelf && v.Dark.activeSelf);
            Player.Tap("projector");
            Assert.True(v.PaperIn.activeSelf && !v.Hint.activeSelf);
            Player.Tap("projector");
            Player.Tap("Code Toggle Button");
            foreach (var digit in "4725") Player.Tap("Digit" + digit);
            PassThroughDoor();
        }

        [Fact] // Room 53: each key from the box opens a lock; the door takes the locks' order, and a wrong order locks them all again for another try.
        public void Room53LocksInOrder()
        {
            Room<Stage53Script>(53, s =>
            {
                s.KeySprite = Build.Blank;
                Grid("lock", "OnLockClick", Letters);
                Build.Click("box", "OnBoxClick", null, 0, -0.4f);
            });
            foreach (var order in new[] { Letters, "alkbjcdiehgf" })
            {
                Assert.False(Open);
                foreach (var l in order)
                {
                    Player.Tap("box");
                    Player.Tap("Slot1");
                    Player.Tap("lock" + (l - 'a' + 1));
                    Player.Run(0.35f);
                }
                Player.Tap("Door");
            }
            PassThroughDoor();
        }

        [Fact] // Room 55: the sliding cells set right lift the cap off the key, and only the key opens the door.
        public void Room55SlidingCellsShowTheKey()
        {
            Cells<Stage55Script>(55, 4, new[] { 1, 1, 2, 1 }, s =>
            {
                Build.Sprite("cap", null, 0, 2.5f);
                Build.Sprite("panel");
                Build.Click("key", "OnKeyClick", null, 0, 2.5f);
            });
            Player.Tap("Door");
            Press("Cell", "1234", "111112334");
            Player.Run(0.6f);
            Assert.Equal(2.75f, Find("cap").transform.position.y, 2);
            Player.Tap("key");
            Player.Run(0.4f);
            Player.Tap("Slot1");
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact] // Room 57: the levers open all seven barriers; a lever pulled twice closes its barriers again.
        public void Room57LeversOpenAllBarriers()
        {
            Room<Stage57Script>(57, s =>
            {
                foreach (var lever in Grid("lever", "OnLeverClick", "01234"))
                    lever.AddComponent<TileScript>().TileTexture = Resources.Load<Texture2D>("help_button");
                for (int i = 1; i <= 7; i++) Build.Sprite("barrier" + i);
            });
            Press("lever", "01234", "330124");
            PassThroughDoor();
        }

        [Fact] // Room 59: circles turned in the code's order open the door; a tap on a circle still turning is not counted.
        public void Room59CirclesTurnedInOrder()
        {
            Room<Stage59Script>(59, s => Grid("circle", "OnCircleClick", "1234"));
            const string code = "1111111111112223333444444444";
            for (int i = 0; i < code.Length; i++)
            {
                Assert.False(Open);
                Player.Tap("circle" + code[i]);
                if (i == 12) Player.Tap("circle2");
                Player.Run(0.25f);
            }
            PassThroughDoor();
        }
    }
}
