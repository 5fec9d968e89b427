/*
 * Scripted play-throughs of rooms 31 to 45, plus rooms 48, 54 and 60, each xUnit test building
 * just the scene objects its stage script touches, then tapping, dragging and colliding through
 * the Player helper. Most tests first make a move that must leave the door shut, assert that, and
 * only then finish the puzzle with PassThroughDoor. The static helpers above the tests build grids
 * of cells, buttons and falling bodies under the shared Rooms.Interactions parent and turn strings
 * into tap sequences.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>Rooms 31 to 45 played through as a player would, each meeting a harmless mistake first.</summary>
    public class Rooms31To45Test : GameTest
    {
        /// <summary>
        /// Parent for most built objects, so taps in the tests resolve against the same interaction
        /// layer the stages use.
        /// </summary>
        static GameObject UI { get { return Rooms.Interactions; } }

        static void Taps(string name, int times = 1) { for (int i = 0; i < times; i++) Player.Tap(name); }

        /// <summary>
        /// Taps prefix plus each character in order, e.g. TapEach("12", "lamp") taps lamp1 then
        /// lamp2.
        /// </summary>
        static void TapEach(string names, string prefix = "") { foreach (char c in names) Player.Tap(prefix + c); }

        /// <summary>
        /// Reads the door state from the GameView on the main camera, so it only works after Room
        /// has put a stage there.
        /// </summary>
        static bool Opened { get { return Camera.main.GetComponent<GameView>().IsDoorOpened(); } }

        static float Alpha(string name) { return Find(name).GetComponent<SpriteRenderer>().color.a; }

        /// <summary>
        /// Installs a code tab holding the given code and builds the toggle button at (2, 3.7) that
        /// Code later taps to open it.
        /// </summary>
        static void Tab(CodeGameView view, string code)
        {
            view.CodeTab = Rooms.CodeTab(code);
            Build.Click("Code Toggle Button", "OnCodeTabToggleClick", null, 2f, 3.7f);
        }

        /// <summary>
        /// The toggle is tapped only when no CodeTab object exists, so a second Code call in the
        /// same room, as in room 35, goes straight on to the digits.
        /// </summary>
        static void Code(string code)
        {
            if (GameObject.Find("CodeTab") == null) Player.Tap("Code Toggle Button");
            TapEach(code, "Digit");
        }

        /// <summary>
        /// Builds a cell grid four wide with tags 1 to n, each cell cycling through the given
        /// number of states, and hands both state arrays to the stage.
        /// </summary>
        static void Cells<T>(int level, int states, int[] current, int[] correct, string extra = null) where T : CellGameView
        {
            Room<T>(level, v =>
            {
                v.CurrentCellsState = current;
                v.CorrectCellsState = correct;
                for (int i = 0; i < current.Length; i++)
                {
                    // Cell i sits at x = i%4*0.6-0.9 and y = -0.5-(i/4)*0.6; Cell6 (i=5) lands at
                    // (-0.3, -1.1).
                    var cell = Build.Click("Cell" + (i + 1), "OnCellClick", UI, i % 4 * 0.6f - 0.9f, -0.5f - i / 4 * 0.6f, (i + 1).ToString()).AddComponent<CellScript>();
                    cell.CellStatesCount = states;
                    cell.StatesImages = new[] { Build.Blank };
                }
                if (extra != null) Build.Sprite(extra);
            });
        }

        /// <summary>
        /// The body starts kinematic, so it hangs until the stage releases it; the tests check that
        /// isKinematic turns false and then fake the landing with Player.Collide.
        /// </summary>
        static GameObject Falling(string name, string onClick, string onEnter, float x, float y)
        {
            var go = Build.Click(name, onClick, UI, x, y);
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            go.AddComponent<CollisionTrigger>().CollisionEnter = onEnter;
            return go;
        }

        [Fact]
        public void Room31CellsPressedInCodeOrder()
        {
            Room<Stage31Script>(31, v =>
            {
                // Only cells 1, 2, 4, 5 and 7 exist, at x = (n-3)*0.7, so cell 1 is at -1.4 and
                // cell 7 at 2.8; their sprites start hidden.
                foreach (char n in "12457")
                {
                    var cell = Build.With<ClickDownTrigger>(n.ToString(), UI, (n - '3') * 0.7f, -1.5f);
                    cell.OnClick = "OnCellClickDown";
                    cell.gameObject.AddComponent<ClickUpTrigger>().OnClick = "OnCellClickUp";
                    cell.GetComponent<SpriteRenderer>().enabled = false;
                }
            });
            // The first seven presses must leave the door shut and cell 2 still hidden; the two
            // further presses complete the sequence.
            TapEach("1747452");
            Assert.False(Opened);
            Assert.False(Find("2").GetComponent<SpriteRenderer>().enabled);
            TapEach("75");
            PassThroughDoor();
        }

        [Fact]
        public void Room32ItemsChosenInOrderAfterAWrongFullChoiceResets()
        {
            Room<Stage32Script>(32, v =>
            {
                for (int i = 1; i <= 6; i++)
                    Build.Click("item" + i, "OnItemClick", UI, (i - 3.5f) * 0.7f, -1.5f).GetComponent<SpriteRenderer>().color = Color.clear;
            });
            // Choosing all six items in plain order is a full wrong choice; after 0.7 s item3 is
            // back at alpha 0, then the right order opens the door.
            TapEach("123456", "item");
            Player.Run(0.7f);
            Assert.False(Opened);
            Assert.Equal(0f, Alpha("item3"));
            TapEach("341562", "item");
            PassThroughDoor();
        }

        [Fact]
        public void Room33DarkShowsTheLightsAndQuestItemsThenTheCode()
        {
            Engine.questManager.AcceptQuest(QuestsHelper.OPEN_LOCATION3_PART1);
            Room<Stage33Script>(33, v =>
            {
                Tab(v, "4096");
                v.shadow = Build.Sprite("shadow", null, 0, 0);
                v.shadow.SetActive(false);
                for (int i = 1; i <= 6; i++) Build.Sprite("light" + i, UI, i - 3.5f, 3f).GetComponent<SpriteRenderer>().color = Color.clear;
                Build.Click("switcher", "OnSwitcherClick", UI, -2f, 2f);
                var cup = Build.Trigger<QuestItemClickTrigger>("cup", "OnQuestItemClick", UI, -2f, 1.2f);
                cup.ItemId = QuestItems.CUP;
                cup.QuestId = QuestsHelper.OPEN_LOCATION3_PART1;
            });
            // The cup is tapped in the dark first and must give nothing; after the switcher it
            // gives one cup.
            Player.Tap("cup");
            Assert.Equal(0, Engine.questManager.GetQuestItemCount(QuestItems.CUP));
            Player.Tap("switcher");
            Player.Run(1f);
            Assert.True(Find("shadow").activeSelf);
            Assert.True(Alpha("light1") > 0.9f);
            Player.Tap("cup");
            Assert.Equal(1, Engine.questManager.GetQuestItemCount(QuestItems.CUP));
            // The quest item popup is hidden before the code is typed.
            Object.FindObjectOfType<QuestItemPopup>().Hide();
            Code("4096");
            PassThroughDoor();
        }

        [Fact]
        public void Room34PinsOnTheirCellsReleaseTheKeyThatOpensTheDoor()
        {
            // Drop targets for pins 0, 1 and 3; pin 0 is first dropped 0.35 below its cell, which
            // must keep the key kinematic until it is dragged exactly onto the cell.
            var cells = new[] { new Vector3(-1.025f, 1.727f), new Vector3(-1.025f, 0.677f), Vector3.zero, new Vector3(-2.775f, 0.677f) };
            Room<Stage34Script>(34, v =>
            {
                var board = Build.Obj("board", UI);
                for (int i = 0; i < 4; i++)
                {
                    var pin = Build.With<DragTrigger>("pin" + i, board, i * 0.7f - 1f, -1.5f);
                    pin.OnEndDragEvent = "OnDragEnd";
                    pin.Tag = i.ToString();
                }
                Falling("Key", "OnKeyClick", "OnKeyEnter", 2f, 0f);
                Build.Sprite("floor", UI, 2f, -2f).AddComponent<BoxCollider2D>();
            });
            var key = Find("Key");
            Player.Drag(Find("pin0"), cells[0] + Vector3.down * 0.35f, 100);
            Player.Drag(Find("pin1"), cells[1], 100);
            Player.Drag(Find("pin3"), cells[3], 100);
            Assert.True(key.rigidbody2D.isKinematic);
            Player.Drag(Find("pin0"), cells[0], 100);
            Assert.False(key.rigidbody2D.isKinematic);
            Player.Collide(key, Find("floor"));
            Assert.Contains(Player.PlayedSounds, c => c.name == "KeyFall");
            Player.Tap(key);
            Player.Run(0.5f);
            // The door is tapped once without the key selected and must stay shut; selecting Slot1
            // first opens it.
            Player.Tap("Door");
            Assert.False(Opened);
            Player.Tap("Slot1");
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact]
        public void Room35LampsRemovedTheNeonCodeLowersTheWires()
        {
            Room<Stage35Script>(35, v =>
            {
                Tab(v, "24680");
                v.NeonStageBack = Build.Obj("NeonStageBack");
                Build.Click("Door", "OnDoorClick", v.NeonStageBack, 0, 1, size: 1.5f);
                v.NeonStageBack.SetActive(false);
                v.NeonLamp = Build.Obj("NeonLamp");
                v.Wires = Build.Click("Wires", "OpenDoors", UI, -1.5f, 2f);
                Build.Click("lamp1", "OnLampClick", UI, -1.5f, 3f);
                Build.Click("lamp2", "OnLampClick", UI, 1.5f, 3f);
            });
            TapEach("12", "lamp");
            Find("NeonStageBack");
            // The tab's own code leaves the wires at y 2; the second code, typed into the already
            // open tab, lowers them to 1, and only then does tapping the wires open the door.
            Code("24680");
            Player.Run(0.6f);
            Assert.Equal(2f, Find("Wires").transform.position.y);
            Code("71863");
            Player.Run(0.6f);
            Assert.Equal(1f, Find("Wires").transform.position.y, 3);
            Assert.False(Opened);
            Player.Tap("Wires");
            PassThroughDoor();
        }

        [Fact]
        public void Room38PicturesChosenRowByRowAWrongOneResets()
        {
            const string pictures = "blpeimhjocgn";
            Room<Stage38Script>(38, v =>
            {
                // Twelve pictures in rows of three, named by the letters of pictures in grid
                // order.
                for (int i = 0; i < 12; i++) Build.Click(pictures[i].ToString(), "OnPictureClick", UI, i % 3 * 0.7f - 0.7f, -0.5f - i / 3 * 0.6f);
            });
            // "lbe" is a wrong start; then the first eleven letters of pictures in order leave the
            // door shut, and "n", the last one, opens it.
            TapEach("lbe");
            TapEach(pictures.Substring(0, 11));
            Assert.False(Opened);
            Player.Tap("n");
            PassThroughDoor();
        }

        [Fact]
        public void Rooms39_45_54_60ButtonCodesAfterAStrayPress()
        {
            // Four rooms run back to back, and the final assert shows room 60 became the opened
            // level.
            Buttons<Stage39Script>(39, "abdhpfl", false);
            Player.Run(1f);
            Buttons<Stage45Script>(45, "531402", true);
            Player.Run(1f);
            Buttons<Stage54Script>(54, "123456789", true);
            Player.Run(1f);
            Buttons<Stage60Script>(60, "dhekib", true);
            Assert.Equal(60, Engine.OpenedLevel);
        }

        static void Buttons<T>(int level, string code, bool tagged) where T : GameView
        {
            Room<T>(level, v =>
            {
                // Each button's place comes from its index in code, six to a row 0.6 apart; its
                // tag is its character, and its name adds "button" when tagged.
                foreach (char c in code) Build.Trigger<ButtonScript>(tagged ? "button" + c : c.ToString(), "OnButtonClick", UI, code.IndexOf(c) % 6 * 0.6f - 1.8f, -1.5f - code.IndexOf(c) / 6 * 0.6f, c.ToString());
                if (level == 60) Build.Sprite("clock");
            });
            string prefix = tagged ? "button" : "";
            // For "531402" this taps the stray "31", then "53140", leaving the door shut until the
            // last character "2".
            TapEach(code.Substring(1, 2) + code.Substring(0, code.Length - 1), prefix);
            Assert.False(Opened);
            TapEach(code.Substring(code.Length - 1), prefix);
            PassThroughDoor();
        }

        [Fact]
        public void Room40PlafondTurnedOnceDropsTheCoverOverTheCode()
        {
            Room<Stage40Script>(40, v =>
            {
                Tab(v, "5921");
                v.Owl = Build.Obj("Owl");
                v.Cover = Falling("Cover", "", "OnCoverEnter", 1.5f, 2.5f);
                Build.Click("plafond", "OnPlafondClick", UI, -1.5f, 3f);
                Build.Sprite("floor", UI, 1.5f, -2.5f).AddComponent<BoxCollider2D>();
            });
            // Two taps leave the plafond at 270 degrees and release the cover, whose landing must
            // play ItemFall.
            Taps("plafond", 2);
            Player.Run(1f);
            Assert.Equal(270f, Find("plafond").transform.eulerAngles.z, 1);
            Assert.False(Find("Cover").rigidbody2D.isKinematic);
            Player.Collide(Find("Cover"), Find("floor"));
            Assert.Contains(Player.PlayedSounds, c => c.name == "ItemFall");
            Code("5921");
            PassThroughDoor();
        }

        [Fact]
        public void Rooms41And48CellsTurnAStepPerStateAndHideWhenSolved()
        {
            // Only the first of sixteen cells must reach state 1; with four states each step shows
            // as a quarter turn, so state 1 reads as 270 degrees.
            var correct = new int[16];
            correct[0] = 1;
            Cells<Stage41Script>(41, 4, new int[16], correct);
            Taps("Cell2");
            Taps("Cell1");
            Player.Run(0.3f);
            Assert.Equal(270f, Find("Cell1").transform.eulerAngles.z, 1);
            Assert.False(Opened);
            // Cell2 was tapped once already, so three more taps make four, which brings it back to
            // state 0 of 4 and solves the grid.
            Taps("Cell2", 3);
            Player.Run(2f);
            Assert.Equal(0f, Alpha("Cell16"));
            PassThroughDoor();
            Player.Run(1f);
            // Five states make a step of 72 degrees; Cell1 gets six taps, ending at 6 mod 5 = 1,
            // and Cell3 gets four, ending at state 4, read as 360-4*72 = 72 degrees.
            Cells<Stage48Script>(48, 5, new int[3], new[] { 1, 0, 4 }, "ring");
            Taps("Cell1", 6);
            Taps("Cell3", 3);
            Assert.False(Opened);
            Taps("Cell3");
            Player.Run(0.3f);
            Assert.Equal(72f, Find("Cell3").transform.eulerAngles.z, 1);
            PassThroughDoor();
        }

        [Fact]
        public void Room42CellsInTheSecondOfFourLayouts()
        {
            // No correct array is passed, so the stage's own layout decides; Cell3's five taps
            // bring it back to its start state.
            Cells<Stage42Script>(42, 5, new[] { 1, 1, 1, 1 }, null);
            Taps("Cell3", 5);
            Taps("Cell1");
            Taps("Cell2", 3);
            Taps("Cell4");
            Assert.False(Opened);
            Taps("Cell4");
            PassThroughDoor();
        }

        [Fact]
        public void Room43CellsSolvedHideTheFourthCell()
        {
            // With two states, "1234" sets every cell to 1, and one more tap on Cell2 makes
            // 1,0,1,1; then Cell4 fades while Cell3 stays at alpha 1.
            Cells<Stage43Script>(43, 2, new int[4], new[] { 1, 0, 1, 1 });
            TapEach("1234", "Cell");
            Taps("Cell2");
            Player.Run(2f);
            Assert.Equal(0f, Alpha("Cell4"));
            Assert.Equal(1f, Alpha("Cell3"));
            PassThroughDoor();
        }

        [Fact]
        public void Room44ThreadLacedThroughThePinsForEachPoster()
        {
            // Prefabs the stage spawns while a lace is drawn.
            Player.RegisterPrefab("lace", () => Build.Sprite("lace"));
            Player.RegisterPrefab("laceCircle", () => Build.Sprite("laceCircle"));
            Room<Stage44Script>(44, v =>
            {
                for (int i = 0; i < 12; i++)
                {
                    // Pins i and i+6 share a height from this table; taps 1 to 6 sit on the left
                    // and 7 to 12 on the right.
                    float y = new[] { 3.5f, 2.77f, 2.03f, 1.31f, .58f, -.14f }[i % 6];
                    Build.Obj("pin" + (i + 1), UI, 0, y).AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                    var tap = Build.With<DragTrigger>("tap" + (i + 1), UI, i < 6 ? -1.89f : 1.933f, y);
                    tap.Tag = i.ToString();
                    tap.OnBeginDragEvent = "OnLaceBeginDrag";
                    tap.OnDragEvent = "OnLaceDrag";
                    tap.OnEndDragEvent = "OnLaceEndDrag";
                    tap.collider2D.enabled = false;
                }
                foreach (var poster in new[] { "first", "second", "third" }) Build.Obj(poster, UI, 0, 5.02f);
                Build.Click("thread", "OnThreadClick", UI, 0, -1.5f);
            });
            Player.Tap("thread");
            Player.Run(2f);
            Player.Tap("Slot1");
            // A single lace from tap 1 to pin 7 must move the first poster down to 3.082.
            Lace(0, 6);
            Assert.Equal(3.082f, Find("first").transform.localPosition.y, 3);
            Lace(0, 7, 2, 9, 4, 11, 5, 10, 3, 8, 1, 6);
            Lace(0, 9, 10, 1, 2, 11, 5, 8, 7, 4, 3, 6);
            Assert.False(Opened);
            Lace(0, 8, 4, 11, 3, 7, 1, 9, 5, 10, 2, 6);
            Player.Run(1f);
            Assert.Equal(5.02f, Find("third").transform.localPosition.y, 3);
            PassThroughDoor();
        }

        /// <summary>
        /// Drags from the tap of the first index through the pins of the rest, all zero-based.
        /// </summary>
        static void Lace(params int[] pins)
        {
            var tap = Find("tap" + (pins[0] + 1)).transform.position;
            // The tap position appears twice, so the drag's first step stays on the tap before
            // moving to the pins.
            Player.Drag(new[] { tap, tap }.Concat(pins.Skip(1).Select(p => Find("pin" + (p + 1)).transform.position)).ToList());
        }
    }
}
