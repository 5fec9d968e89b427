/*
 * Tests of what a player does in a room besides its puzzle. Each test builds a room with Room<T>,
 * giving the level number and a callback that places clickable objects. It then taps objects by
 * name or path and uses Player.Run so popups and panels finish animating before they are checked.
 * Hint balances are filled through Hints, and their use is checked by the balance, by the popups
 * shown and by the analytics events in AnalyticsHits. Most steps depend on the earlier ones: a
 * slot must be selected before the lock is tapped, and a balance must be zero before a shop opens.
 */
using System.Linq;
using Example;
using GoogleAnalytics.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>What a player does in any room besides its puzzle: inventory, pause, help panel, hints, hint shops.</summary>
    public class InRoomTest : GameTest
    {
        /// <summary>
        /// A room whose clickable objects name their handler by string, so a tap reaches these
        /// private methods by reflection.
        /// </summary>
        public class ItemRoom : GameView
        {
            /// <summary>
            /// Tapping an item object puts it into the inventory.
            /// </summary>
            void OnItemClick(EventData data) { Inventory.AddItem(data.EventObject); }
            /// <summary>
            /// The lock reacts only while the Key is the selected item: it then uses the key up and
            /// opens the doors.
            /// </summary>
            void OnLockClick() { if (Inventory.SelectedItemIs("Key")) { Inventory.RemoveSelectedItem(); OpenDoors(); } }
        }

        static Hints Hints { get { return Engine.Hints; } }

        /// <summary>
        /// Checks for a "&lt;hint&gt; Hint Used" event whose action is "5", the level of every room
        /// in which these tests call it.
        /// </summary>
        static bool Logged(string hint) { return AnalyticsHits.Events.Any(e => e.Category == hint + " Hint Used" && e.Action == "5"); }

        /// <summary>
        /// Opens the help panel, waits for it, taps the given button and waits for what that button
        /// shows; Help("open") taps open twice and so shuts the panel again.
        /// </summary>
        static void Help(string button)
        {
            Player.Tap("open");
            Player.Run(0.6f);
            Player.Tap(button);
            Player.Run(0.7f);
        }

        /// <summary>
        /// A popup counts as shown only while its own object is active.
        /// </summary>
        static bool Shown(PopupBehaviour popup) { return popup.gameObject.activeSelf; }

        [Fact]
        public void TappedItemsFillThreeSlotsAndTheSelectedOneIsUsedUp()
        {
            var view = Room<ItemRoom>(5, v =>
            {
                // Four items are placed, one more than the three slots, so C is left out.
                foreach (var (name, x) in new[] { ("Key", -1.5f), ("A", -0.5f), ("B", 0.5f), ("C", 1.5f) })
                    Build.Click(name, "OnItemClick", Rooms.Interactions, x, 2.5f);
                Build.Click("Lock", "OnLockClick", Rooms.Interactions, 1.5f, -1);
            });
            var inventory = view.Inventory;
            // The level number is padded to two digits.
            Assert.Equal("05", inventory.LevelNumberText.Text);
            foreach (var name in new[] { "Key", "A", "B", "C" }) Player.Tap(name);
            Player.Run(0.5f);
            Assert.True(inventory.IsFull() && !inventory.ContainsItem("C"));
            // The first tap selects the slot and lights its highlight, and a second tap clears the
            // selection, which reads as an empty string.
            Player.Tap("Slot2");
            Assert.True(inventory.SelectedItemIs("A") && Find("Slot2/highlight").activeSelf);
            Player.Tap("Slot2");
            Assert.Equal("", inventory.GetSelectedItem());
            // Slot1 holds the Key, tapped first, so selecting it lets the lock open the door.
            Player.Tap("Slot1");
            Player.Tap("Lock");
            Player.Run(0.5f);
            Assert.True(view.IsDoorOpened() && !inventory.ContainsItem("Key"));
            // The Key's slot is freed when the key is used, so the next item fills Slot1 again.
            inventory.AddItem("Gem", Build.Blank);
            Assert.Equal("Gem", Find("Slot1").GetComponent<InventorySlot>().Item.Id);
        }

        [Fact]
        public void PauseStopsTimePlayResumesRestartReloadsMenuGoesToTheMap()
        {
            var view = Room<GameView>(5);
            // Time keeps running at the tap and stops only once the pause popup has opened half a
            // second later.
            Player.Tap("PauseBtn");
            Assert.Equal(1f, Time.timeScale);
            Player.Run(0.5f);
            Assert.True(Shown(view.Inventory.PausePopup) && Time.timeScale == 0);
            Player.Tap("PlayBtn");
            Player.Run(0.5f);
            Assert.True(!Shown(view.Inventory.PausePopup) && Time.timeScale == 1);
            // Restart reloads the room, so the camera carries a new GameView.
            Player.Tap("RestartBtn");
            Player.Frame();
            Assert.NotSame(view, Camera.main.GetComponent<GameView>());
            // Back pauses the reloaded room, stopping time again.
            Player.PressBack();
            Player.Run(0.5f);
            Assert.Equal(0f, Time.timeScale);
            // Going to the map resets the time scale to 1.
            Player.Tap("MenuBtn");
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "MapScene"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void HelpPanelOpensClosesShowsInfoAndShutsWithTheDoor()
        {
            var view = Room<GameView>(5);
            var panel = view.Inventory.panel;
            // Tapping open twice leaves the panel shut.
            Help("open");
            Assert.False(panel.activeSelf);
            Help("info");
            Assert.True(Shown(view.Inventory.InfoPopup));
            Player.Tap("CloseBtn");
            Player.Run(0.5f);
            Assert.True(panel.activeSelf && !Shown(view.Inventory.InfoPopup));
            // Opening the doors shuts the panel, and after that open no longer brings it back.
            view.OpenDoors();
            Player.Run(0.6f);
            Assert.False(panel.activeSelf);
            Player.Tap("open");
            Player.Run(0.6f);
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void TutorialsGreyTheHelpButtonButRoom8sWhichHidesThePanelAfterInfo()
        {
            // Level 1 has a tutorial: the help button is greyed (state 1) and its collider is off,
            // so it cannot be tapped.
            Engine.OpenedLevel = 1;
            Player.LoadScene("Stage1Scene");
            Player.Frame();
            Assert.Equal(1, Find("open").GetComponent<TileScript>().GetState());
            Assert.False(Find("open").collider2D.enabled);
            // Room 8, with its own tutorial, keeps the help button in its normal state 0.
            var view = Room<Stage8Script>(8, v =>
            {
                v.gameObject.AddComponent<Stage8Tutorial>();
                Build.With<DragTrigger>("stick", Rooms.Interactions, 0, 2).gameObject.AddComponent<Rigidbody2D>();
                Build.Obj("1");
                Build.Obj("2");
            });
            Assert.Equal(0, Find("open").GetComponent<TileScript>().GetState());
            Help("info");
            Player.Tap("CloseBtn");
            // After the info popup closes in room 8, the panel is still open at 2.5 seconds and
            // shut by 3.7.
            Player.Run(2.5f);
            Assert.True(view.Inventory.panel.activeSelf);
            Player.Run(1.2f);
            Assert.False(view.Inventory.panel.activeSelf);
        }

        [Fact]
        public void PassOpensTheDoorsOrThePassShop()
        {
            var view = Room<GameView>(5);
            // With no passes, the pass button opens the pass shop and the door stays shut.
            Help("PassBtn");
            Assert.True(Shown(view.Inventory.PassShop) && !view.IsDoorOpened());
            Player.Tap("CloseBtn");
            Player.Run(0.5f);
            // The panel is still open once the shop closes, so PassBtn can be tapped directly; one
            // of the two passes is used.
            Hints.PassCount.Give(2);
            Player.Tap("PassBtn");
            Assert.True(view.IsDoorOpened() && Logged("Pass"));
            Assert.Equal(1, Hints.PassCount.Amount);
            PassThroughDoor();
        }

        [Fact]
        public void FlashlightGlowsOnActiveTriggersAndClearsOldGlowsOrOpensItsShop()
        {
            GameObject box = null, plain = null;
            var view = Room<GameView>(5, v =>
            {
                // plain and box get glows; quiet is skipped by its noninteractive tag, and off by
                // its disabled collider.
                plain = Build.Click("plain", "", Rooms.Interactions, -1.5f, 2);
                Build.Click("quiet", "", Rooms.Interactions, 0, 2).tag = "noninteractive";
                Build.Click("off", "", Rooms.Interactions, 1.5f, 2).GetComponent<Collider2D>().enabled = false;
                box = Build.Click("box", "", Rooms.Interactions, 1.5f, -1);
                box.tag = "boxinteraction";
                // The glow follows the collider's offset, so box at x 1.5 with offset 0.2 glows at
                // x 1.7.
                box.GetComponent<BoxCollider2D>().offset = new Vector2(0.2f, 0);
            });
            Hints.FlashlightCount.Give(2);
            Help("FlashlightBtn");
            var glows = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "glow_circle(Clone)").ToList();
            Assert.Equal(new[] { "box", "plain" }, glows.Select(g => g.transform.parent.name).OrderBy(n => n));
            Assert.Equal(plain.transform.position, glows.First(g => g.transform.parent == plain.transform).transform.position);
            Assert.Equal(1.7f, glows.First(g => g.transform.parent == box.transform).transform.position.x, 3);
            Assert.True(Hints.FlashlightCount.Amount == 1 && Logged("Flashlight"));
            // A second use destroys the old glows and makes two new ones, using the last
            // flashlight.
            Help("FlashlightBtn");
            Assert.True(glows.All(g => g == null));
            Assert.Equal(2, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "glow_circle(Clone)"));
            // With the balance at zero, the button opens the flashlight shop.
            Help("FlashlightBtn");
            Assert.True(Shown(view.Inventory.FlashlightShop));
        }

        [Fact]
        public void CodelightShowsTheCodeOrOpensItsShopAndFlashlightNeedsAllHints()
        {
            var view = Room<CodeGameView>(5, v => v.CodeTab = Rooms.CodeTab("12"));
            // Code rooms hide the flashlight button unless RequireAllHints is set, as room 6
            // shows.
            Assert.False(view.Inventory.flashlightButton.activeSelf);
            Hints.CodelightCount.Give(1);
            Help("CodelightBtn");
            Assert.True(view.IsCodeTabActive() && Logged("Code"));
            Assert.Equal(0, Hints.CodelightCount.Amount);
            // For the code "12", Digit1 changes colour while Digit3 stays white.
            Assert.NotEqual(Color.white, Find("Digit1").GetComponent<SpriteRenderer>().color);
            Assert.Equal(Color.white, Find("Digit3").GetComponent<SpriteRenderer>().color);
            Help("CodelightBtn");
            Assert.True(Shown(view.Inventory.CodelightShop));
            view = Room<CodeGameView>(6, v => { v.CodeTab = Rooms.CodeTab("12"); v.RequireAllHints = true; });
            Assert.True(view.Inventory.flashlightButton.activeSelf);
        }

        static void Page(string side)
        {
            // Taps the ink button on one page of the open guide and waits for the reveal.
            Player.Tap("GuidePopup/" + side + "Page/sprite/use");
            Player.Run(2f);
        }

        static string PageNumber(string side) { return Find("GuidePopup/" + side + "Page/sprite/pageNumber").GetComponent<TypogenicText>().Text; }

        [Fact]
        public void GuideBookRevealsPagesWithInkFlipsSpreadsAndKeepsThemPerRoom()
        {
            var view = Room<GameView>(5);
            Hints.GuideCount.Give(2);
            Help("GuideBtn");
            // Two pages use both inks, so the counter shows "+", as counters do at zero.
            Page("Left");
            Page("Right");
            Assert.Equal("+", Find("ChemicalCount").GetComponent<TypogenicText>().Text);
            Assert.True(Logged("Guide") && AnalyticsHits.Events.Any(e => e.Label == "2"));
            Assert.NotSame(Build.Blank, Find("GuidePopup/RightPage/sprite").GetComponent<SpriteRenderer>().sprite);
            // Next turns to the following spread, whose left page is numbered 3 of 4.
            Player.Tap("next");
            Player.Run(1f);
            Assert.Equal("3/4", PageNumber("Left"));
            // With no ink left, a reveal opens the guide shop instead.
            Page("Left");
            Assert.True(Shown(view.Inventory.GuideShop));
            Player.Tap("GuideShop/Content/CloseBtn");
            Player.Run(0.5f);
            Player.Tap("previous");
            Player.Run(1f);
            Assert.Equal("1/4", PageNumber("Left"));
            // Room 6 has nothing revealed yet, so its left page still offers the ink button.
            Room<GameView>(6);
            Help("GuideBtn");
            Assert.True(Find("GuidePopup/LeftPage/sprite/use").activeSelf);
            // Back in room 5, the page revealed earlier stays revealed, so its ink button is gone.
            Room<GameView>(5);
            Help("GuideBtn");
            Assert.Null(GameObject.Find("GuidePopup/LeftPage/sprite/use"));
        }

        [Fact]
        public void HintShopsSellPacksForCoinsOrOpenTheCoinShop()
        {
            var inventory = Room<GameView>(5).Inventory;
            // The coin shop popup has to be set up for a failed purchase to open it.
            Engine.CoinShopPopup = Player.Build(() => Shops.Coins());
            // 210 coins buy exactly the first pack of each of the four shops, each pack giving one
            // hint, which leaves a balance of 0.
            Engine.Money.Give(210);
            foreach (var (shop, count) in new[] { (inventory.PassShop, Hints.PassCount), (inventory.GuideShop, Hints.GuideCount),
                (inventory.FlashlightShop, Hints.FlashlightCount), (inventory.CodelightShop, Hints.CodelightCount) })
            {
                shop.Show();
                Player.Run(0.5f);
                var items = shop.transform.Find("Content/Items");
                Assert.Equal(4, items.childCount);
                Player.Tap(items.GetChild(0).gameObject);
                Player.Run(1f);
                Assert.True(count.Amount == 1 && !Shown(shop));
            }
            Assert.Equal(0, Engine.Money.Amount);
            // With no coins, the purchase opens the coin shop and changes no balance.
            inventory.PassShop.Show();
            Player.Run(0.5f);
            Player.Tap(inventory.PassShop.transform.Find("Content/Items").GetChild(0).gameObject);
            Assert.True(Shown(Engine.CoinShopPopup) && Hints.PassCount.Amount == 1 && Engine.Money.Amount == 0);
        }

        [Fact]
        public void HintCountersFollowBalancesUntilTheRoomIsLeft()
        {
            var inventory = Room<GameView>(5).Inventory;
            var pass = inventory.passButton.transform;
            var guide = inventory.guideButton.transform.Find("back/count").GetComponent<TypogenicText>();
            // A zero balance shows a plus instead of a count.
            Assert.True(pass.Find("plus").gameObject.activeSelf, "plus");
            Assert.Equal("0", guide.Text);
            Hints.PassCount.Give(3);
            Hints.GuideCount.Give(2);
            Assert.Equal("3", pass.Find("back/count").GetComponent<TypogenicText>().Text);
            Assert.True(!pass.Find("plus").gameObject.activeSelf && guide.Text == "2");
            Room<GameView>(6);
            // Once room 6 is loaded, room 5's guide counter no longer follows the balance and
            // keeps showing 2.
            Hints.GuideCount.Give(5);
            Assert.Equal("2", guide.Text);
        }
    }
}
