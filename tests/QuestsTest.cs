/*
 * Quest tests walk the two-part quest chain that opens location 2: accepting from the map,
 * collecting items in a built room, completing, rewards, the waiting timer, paid skips and billing
 * unlocks. Quests forwards to the engine's quest manager, and Map loads the map in the last-level
 * story phase. Collect builds a level-17 room with two quest item triggers, where only the trigger
 * for the active quest should be visible. Money assertions start from the 50-coin starting
 * balance. SyncClockToFrames answers one time request on a loopback UDP socket so that
 * Engine.CurrentTime reports synced before the timed test runs.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>The quest chain that unlocks location 2, played on the map and in rooms.</summary>
    public class QuestsTest : GameTest
    {
        static readonly string Q1 = QuestsHelper.OPEN_LOCATION2_PART1, Q2 = QuestsHelper.OPEN_LOCATION2_PART2;

        static QuestManager Quests { get { return Engine.questManager; } }

        static MapView Map()
        {
            Engine.StoryLinePhase = StoryLine.LastLevel;
            Player.LoadScene("MapScene");
            Player.Run(2f);
            return Camera.main.GetComponent<MapView>();
        }

        static string Text(string path) { return Find(path).GetComponent<TypogenicText>().Text; }

        /// <summary>
        /// Waits a full second after each tap, long enough for this chain's popups to open.
        /// </summary>
        static void Tap(string name) { Player.Tap(name); Player.Run(1f); }

        static GameObject Collect(string itemId, string questId, bool destroy = true)
        {
            GameObject item = null;
            // The item belongs to the given quest, and Other belongs to the location-3 quest.
            // Other must not be shown while location 2's chain runs.
            Room<GameView>(17, v =>
            {
                var t = Build.Trigger<QuestItemClickTrigger>("Item", "OnQuestItemClick", Rooms.Interactions, 1.5f, 2);
                t.ItemId = itemId; t.QuestId = questId; t.ShouldDestroy = destroy;
                item = t.gameObject;
                var other = Build.Trigger<QuestItemClickTrigger>("Other", "OnQuestItemClick", Rooms.Interactions, -1.5f, 2);
                other.ItemId = QuestItems.CUP; other.QuestId = QuestsHelper.OPEN_LOCATION3_PART1;
            });
            Player.Run(0.5f);
            Assert.False(GameObject.Find("Other"));
            // The item is only tapped when it is visible, that is while its quest accepts it.
            // Callers check activeSelf to see whether it was hidden.
            if (item.activeSelf) Tap("Item");
            return item;
        }

        [Fact]
        public void Level16OffersTheQuestAndBeginShowsIt()
        {
            Engine.OpenedLevel = 16;
            Assert.Equal(QuestStatus.Available, Quests.GetQuestStatus(Q1));
            Map();
            Assert.Equal(Find("Loc2").transform.position.y, Camera.main.transform.position.y, 1);
            Tap("Loc2");
            Assert.Equal("Begin", Text("QuestBtn/Label"));
            var before = Engine.CurrentTime.Value;
            Tap("QuestBtn");
            Assert.True(Quests.IsQuestInProgress(Q1));
            // The accept time must fall between the engine's clock before and after the tap.
            Assert.InRange(Quests.GetAcceptTimeForQuest(Q1), before, Engine.CurrentTime.Value);
            Assert.Equal("The Lost Notebook", Text("QuestPopup/Content/Title"));
            Assert.Equal("0/1", Text("QuestPopup/Content/Goal"));
            Assert.Equal("15", Text("QuestPopup/Content/RewardValue"));
            Tap("QuestPopup/Content/CloseBtn");
            Tap("Loc2");
            Assert.Equal("Continue", Text("QuestBtn/Label"));
        }

        [Fact]
        public void QuestItemsInRoomsCompleteTheQuestAndTheMapHighlightsIt()
        {
            Engine.OpenedLevel = 17;
            // The notebook stays hidden until the quest is accepted. Once the quest is accepted,
            // collecting it completes the quest.
            Assert.False(Collect(QuestItems.NOTEBOOK, Q1).activeSelf);
            Quests.AcceptQuest(Q1);
            var item = Collect(QuestItems.NOTEBOOK, Q1, false);
            Assert.Equal("notebook", Find("QuestItemPopup(Clone)/Content/Item").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(Quests.IsQuestCompleted(Q1));
            Tap("QuestItemPopup(Clone)/Content/CloseBtn");
            Tap("Item");
            // With destroy off, the item stays after a second tap, but the notebook count remains
            // 1, so duplicates are not counted.
            Assert.True(item.activeSelf);
            Assert.Equal(1, Quests.GetQuestItemCount(QuestItems.NOTEBOOK));
            Scenes.Setup();
            // After Setup the completed quest hides the item again, and the map highlights
            // location 2 with a complete button.
            Assert.False(Collect(QuestItems.NOTEBOOK, Q1).activeSelf);
            Map();
            Assert.True(Find("Loc2/Highlight").activeSelf);
            Tap("Loc2");
            Assert.True(Find("QuestPopup/Content/CompletedView/CompleteBtn").activeInHierarchy);
        }

        static void Complete()
        {
            Map();
            Tap("Loc2");
            Tap("CompleteBtn");
        }

        [Fact]
        public void RewardsLeadThroughTheChainToTheOpenLocation()
        {
            Engine.OpenedLevel = 17;
            Quests.AcceptQuest(Q1);
            Collect(QuestItems.NOTEBOOK, Q1);
            Complete();
            // The 50 starting coins plus the 15-coin reward make 65. Completing hands in the
            // notebook and moves the chain into the second part.
            Assert.Equal(65, Engine.Money.Amount);
            Assert.Equal(0, Quests.GetQuestItemCount(QuestItems.NOTEBOOK));
            Assert.True(Quests.IsQuestRewarded(Q1));
            Assert.True(Quests.IsQuestInProgress(Q2));
            Assert.Equal("15", Text("QuestRewardPopup/Content/MoneyReward/Value"));
            Tap("ContinueBtn");
            int price = UnityEngine.Object.FindObjectOfType<QuestWaitingPopup>().SkipPrice;
            // The second part starts with a waiting timer, and skipping it costs 48 to 50 coins
            // depending on the time left. PlayNow takes that price from 65.
            Assert.InRange(price, 48, 50);
            Tap("PlayNowBtn");
            Assert.Equal(65 - price, Engine.Money.Amount);
            Assert.Equal("A Bunch of Keys", Text("QuestPopup/Content/Title"));

            // With destroy on, the tapped keys item is destroyed, so it compares as false.
            Assert.False(Collect(QuestItems.KEYS, Q2));
            Complete();
            Assert.True(Quests.IsQuestRewarded(Q2));
            Assert.Null(Quests.ActiveQuest);
            Assert.True(Find("QuestRewardPopup/Content/ItemReward").activeSelf);
            Tap("OpenLocationBtn");
            Player.Run(1f);
            // Opening the location sends one analytics event built from the category, action, the
            // quest id and 1.
            Assert.Equal("Location Unlocked/Quest/" + Q2 + "/1", GoogleAnalytics.StandIn.AnalyticsHits.Events[0].ToString());
            Assert.True(Find("Loc2/Unlocked").activeSelf);
            Assert.False(GameObject.Find("Loc2/Locked"));
            Tap("Loc2");
            Assert.True(Find("LocationPopup/Content/Location2View(Clone)").activeInHierarchy);
        }

        static void SyncClockToFrames()
        {
            // Port 0 lets the system pick a free port. The old GAME_HOSTS value is kept and
            // restored in finally, even if the assertion fails.
            var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
            Environment.SetEnvironmentVariable("GAME_HOSTS", "pool.ntp.org=127.0.0.1:" + ((IPEndPoint)server.Client.LocalEndPoint).Port);
            Task.Run(() =>
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                server.Receive(ref from);
                var answer = new byte[48];
                ulong seconds = (ulong)(DateTime.UtcNow - new DateTime(1900, 1, 1)).TotalSeconds;
                // The reply has 48 zero bytes except bytes 40 to 43, which hold the seconds since
                // 1900 in big-endian order. The shift is 24 for byte 40 and 0 for byte 43, and the
                // byte casts keep the low 32 bits.
                for (int i = 0; i < 4; i++) answer[40 + i] = (byte)(seconds >> (24 - 8 * i));
                server.Send(answer, 48, from);
                server.Close();
            });
            try { Assert.True(Engine.CurrentTime.IsSynced); }
            finally { Environment.SetEnvironmentVariable("GAME_HOSTS", hosts); }
        }

        [Fact]
        public void AWaitingQuestCountsDownToItsPopupAndSkippingNeedsCoins()
        {
            SyncClockToFrames();
            Engine.OpenedLevel = 16;
            Quests.AcceptQuest(Q2);
            // Taking 40 of the 50 coins leaves 10, too few for the skip.
            Engine.Money.Take(40);
            Map();
            Tap("Loc2");
            Tap("QuestBtn");
            var waiting = UnityEngine.Object.FindObjectOfType<QuestWaitingPopup>();
            float shown = (float)TimeSpan.Parse(Text("QuestWaitingPopup/Content/Timer")).TotalSeconds;
            Assert.InRange(shown, 50, 58);
            // The price scales at 50 coins per 60 s. For example, a timer showing 54 s allows 45
            // to 46.83 coins.
            Assert.InRange(waiting.SkipPrice, 50 * shown / 60, 50 * (shown + 1) / 60 + 1);
            Player.Pause(true);
            // Pausing schedules the quest-ready notification with exactly the manager's delay.
            Assert.Equal(Quests.GetDelayInSeconds(), Valtetia.StandIn.PhoneNotifications.Pending.Find(n => n.Id == (int)Notification.QuestReady).DelaySeconds);
            Player.Pause(false);
            Tap("PlayNowBtn");
            // PlayNow without enough coins takes nothing and opens the coin shop. After a further
            // 60 s the wait ends on its own and the second quest's popup shows.
            Assert.Equal(10, Engine.Money.Amount);
            Assert.True(Find("CoinShop").activeSelf);
            Tap("CoinShop/Content/CloseBtn");
            Player.Run(60f);
            Assert.False(waiting.gameObject.activeSelf);
            Assert.Equal("A Bunch of Keys", Text("QuestPopup/Content/Title"));
        }

        [Fact]
        public void UnlockNowIsBoughtThroughBilling()
        {
            Engine.OpenedLevel = 16;
            Map();
            Tap("Loc2");
            // Unlock Now shows an error popup and leaves both quests unchanged until the purchase
            // completes.
            Tap("UnlockBtn");
            var error = Find("ErrorPopup(Clone)");
            Assert.Equal(QuestStatus.Available, Quests.GetQuestStatus(Q1));
            Assert.Equal(QuestStatus.Closed, Quests.GetQuestStatus(Q2));
            Tap("ErrorPopup(Clone)/Content/CloseBtn");
            Assert.False(error.activeSelf);
            Tap("HomeBtn");
            Assert.Equal(0f, Camera.main.transform.position.y, 1);
            // Completing the first unlock SKU's purchase rewards both parts, leaves no active
            // quest, unlocks location 2 and moves the camera to it.
            OnePF.StandIn.BillingStore.CompletePurchase(ShopItemsData.GetUnlockShopItems()[0].SKU);
            Player.Run(2f);
            Assert.True(Quests.IsQuestRewarded(Q1) && Quests.IsQuestRewarded(Q2));
            Assert.Null(Quests.ActiveQuest);
            Assert.True(Find("Loc2/Unlocked").activeSelf);
            Assert.Equal(Find("Loc2").transform.position.y, Camera.main.transform.position.y, 1);
        }

        [Fact]
        public void RestoredUnlockOpensTheLocationWithoutMovingTheCamera()
        {
            Engine.OpenedLevel = 16;
            Map();
            Tap("HomeBtn");
            // Marking the SKU as owned and pressing Restore unlocks the location, but the camera
            // stays at the home position.
            OnePF.StandIn.BillingStore.OwnedPurchases.Add(ShopItemsData.GetUnlockShopItems()[0].SKU);
            Tap("SettingsBtn");
            Tap("RestoreBtn");
            Player.Run(2f);
            Assert.True(Quests.IsQuestRewarded(Q2));
            Assert.True(Find("Loc2/Unlocked").activeSelf);
            Assert.Equal(0f, Camera.main.transform.position.y, 1);
        }
    }
}
