/*
 * Drives the coin shop and the Facebook features through the map and room scenes. Purchases are
 * completed on BillingStore, and friends, requests and feed posts are kept in FacebookGraph. Map
 * loads the map with the story finished, and Tap runs a second of frames after each tap. Button
 * builds a clickable object that sends OnClick to its own added component. Friends, Names and
 * Asked fill or read the graph and the popups. Each test sets graph or store state before it loads
 * the scene.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Facebook.StandIn;
using GoogleAnalytics.StandIn;
using OnePF.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>Coin purchases on the billing stand-in; Facebook buttons and popups on the graph stand-in.</summary>
    public class SocialTest : GameTest
    {
        /// <summary>
        /// The product id of the second coin pack, which gives 440 coins for 1.99.
        /// </summary>
        const string Pack = "com.valtetia.esaga.coins2";

        static void Map()
        {
            // The phase is set before loading, so the map starts with every story step done.
            Engine.StoryLinePhase = StoryLine.Finished;
            Player.LoadScene("MapScene");
            Player.Run(2f);
        }

        static void Tap(string path)
        {
            Player.Tap(Find(path));
            Player.Run(1f);
        }

        static T Button<T>(string name, GameObject parent, float x, float y) where T : Component
        {
            var go = Build.Click(name, "OnClick", parent, x, y);
            // CallRecipient is set to the object itself so that the click reaches the added
            // component T.
            go.GetComponent<ClickTrigger>().CallRecipient = go;
            // The button takes its parent's layer, or layer 0 when it has no parent.
            go.layer = parent == null ? 0 : parent.layer;
            return go.AddComponent<T>();
        }

        static void Friends(params string[] ids)
        {
            foreach (var id in ids)
                FacebookGraph.Friends.Add(new FacebookUser { Id = id, Name = "Friend " + id, Installed = int.Parse(id) % 2 == 1 });
        }

        static string Names(string path)
        {
            return string.Join(",", Find(path).GetComponentsInChildren<FBProfileListView>().Select(f => f.NameView.Text));
        }

        static string[] Asked()
        {
            // Only requests sent by the player count here. Received ones come from
            // FacebookGraph.Receive with another sender.
            return FacebookGraph.Requests.Where(r => r.FromId == FacebookGraph.Me.Id).Select(r => r.ToId).ToArray();
        }

        [Fact]
        public void CoinShopCreditsOnlyAPaidPack()
        {
            Map();
            Tap("UI/HUD/MoneyBar");
            var items = Find("CoinShop/Content/Items").GetComponentsInChildren<ShopItem>();
            Assert.Equal("200 0.99,440 1.99,1200 4.99,2600 9.99,5600 19.99,15000 49.99", string.Join(",", items.Select(i => i.TitleText.Text + " " + i.PriceText.Text.Trim())));
            Player.Tap(items[1].gameObject);
            Assert.Contains(AnalyticsHits.Events, e => e.Action == Pack);
            // Before the store completes the purchase, an ErrorPopup is on screen and the balance
            // is still the starting 50.
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<ErrorPopup>());
            Assert.Equal(50, Engine.Money.Amount);
            BillingStore.CompletePurchase(Pack);
            Player.Run(0.1f);
            // Completing the purchase credits the pack: 50 + 440 = 490.
            Assert.Equal(490, Engine.Money.Amount);
            // The purchase is consumed, so a later start finds nothing left to credit.
            Assert.Empty(BillingStore.OwnedPurchases);
            Assert.Contains(Player.PlayedSounds, s => s.name == "BuyCoins");
        }

        [Fact]
        public void AnOwnedPackFoundAtStartIsConsumedAndCredited()
        {
            // A pack still owned before the game starts is credited once the map loads (50 + 440 =
            // 490) and then consumed.
            BillingStore.OwnedPurchases.Add(Pack);
            Map();
            Assert.Equal(490, Engine.Money.Amount);
            Assert.Empty(BillingStore.OwnedPurchases);
        }

        [Fact]
        public void ConnectButtonLogsInAndOutAndTheBadgeFollows()
        {
            Friends("7");
            // One message from friend 7 waits in the graph, so the badge shows 1 once the player
            // is logged in.
            FacebookGraph.Receive("7", "send", "x");
            Map();
            var connect = Button<FacebookConnectBtn>("Connect", Find("UI"), -2f, -3.5f);
            connect.LoginSprite = Build.Blank;
            // The logout sprite gets its own texture so that Assert.Same can tell the two sprites
            // apart.
            connect.LogoutSprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), Vector2.zero);
            var mailbox = UnityEngine.Object.FindObjectOfType<FBMailboxBtn>();
            Player.Frame();
            Player.Tap(connect.gameObject);
            Player.Run(0.5f);
            Assert.Same(connect.LogoutSprite, connect.GetComponent<SpriteRenderer>().sprite);
            Assert.True(mailbox.MessagesBadge.activeSelf);
            Assert.Equal("1", mailbox.MessagesCount.Text);
            Player.Tap(connect.gameObject);
            Player.Run(0.5f);
            Assert.False(FB.IsLoggedIn);
            Assert.Same(connect.LoginSprite, connect.GetComponent<SpriteRenderer>().sprite);
            // After logout, the badge is hidden by scaling it to zero width.
            Assert.Equal(0f, mailbox.MessagesBadge.transform.localScale.x);
            Map();
            Engine.FacebookManager.Login();
            Player.Run(0.5f);
            // The button from the previous map keeps the login sprite after a login made through
            // FacebookManager.
            Assert.Same(connect.LoginSprite, connect.GetComponent<SpriteRenderer>().sprite);
        }

        [Fact]
        public void ShareAndHelpPostAfterOneLoginHelpOnlyUntilShared()
        {
            Room<Stage1Script>(7);
            var share = Button<FacebookShareBtn>("Share", null, -1.5f, -1.5f).gameObject;
            var help = Button<FacebookHelpBtn>("Help", null, 1.5f, -1.5f).gameObject;
            Player.Frame();
            FacebookGraph.DeclineLogin = true;
            // The login is declined, so this help tap posts nothing. The share tap then logs in
            // and posts the first feed entry.
            Player.Tap(help);
            FacebookGraph.DeclineLogin = false;
            Player.Tap(share);
            Player.Frame();
            Assert.Contains("escaping", Assert.Single(FacebookGraph.Feed).LinkDescription);
            Player.Tap(help);
            Player.Frame();
            // Once the player is logged in, help posts a second entry that names the room's level,
            // 7.
            Assert.Contains("level 7", FacebookGraph.Feed[1].LinkDescription);
            Engine.IsShared = true;
            Player.Tap(help);
            Player.Frame();
            // With IsShared set, help posts nothing more and the feed stays at two entries.
            Assert.Equal(2, FacebookGraph.Feed.Count);
        }

        [Fact]
        public void HelpPopupAsksSelectedFriendsOnceADay()
        {
            Friends("1", "2", "3", "4");
            // Friend "2" gets a picture loaded from a file beside the test binaries, and its
            // sprite name is checked below.
            FacebookGraph.Friends[1].PictureUrl = "file://" + Path.Combine(AppContext.BaseDirectory, "Resources", "help_button.png");
            Map();
            var times = Engine.FacebookManager.Data.RequestTimes;
            // Friend 1 was asked 25 hours ago and friend 3 one hour ago, so only friend 3 is still
            // inside one day.
            times["1"] = DateTime.UtcNow.AddHours(-25).Ticks;
            times["3"] = DateTime.UtcNow.AddHours(-1).Ticks;
            Tap("UI/HUD/FBMessagesBtn");
            Tap("UI/FBMessagesPopup/Content/InviteBtn");
            Tap("UI/FBHelpPopup/Content/ConnectView/ConnectBtn");
            var all = Find("UI/FBHelpPopup/Content/AllFriendsTab/AllFriends").GetComponentsInChildren<FBProfileListView>();
            // Friends without the game (2 and 4) are listed before app friends (1 and 3).
            Assert.Equal("Friend 2,Friend 4,Friend 1,Friend 3", Names("UI/FBHelpPopup/Content/AllFriendsTab/AllFriends"));
            Assert.Equal("help_button", all[0].ImageView.sprite.name);
            // all[3] is friend 3, shown inactive because that friend was asked within the day.
            Assert.True(all[3].InactiveView.activeSelf);
            Tap("UI/FBHelpPopup/Content/AppTab");
            Assert.Equal("Friend 1,Friend 3", Names("UI/FBHelpPopup/Content/AppFriendsTab/AppFriends"));
            Tap("UI/FBHelpPopup/Content/SendBtn");
            // Sending from the app tab asks only friend 1, since friend 3 is inactive.
            Assert.Equal(new[] { "1" }, Asked());
            Tap("UI/HUD/FBMessagesBtn");
            Tap("UI/FBMessagesPopup/Content/InviteBtn");
            Tap("UI/FBHelpPopup/Content/AllTab");
            // Friend 1, at all[2], is now inactive after being asked.
            Assert.True(all[2].InactiveView.activeSelf);
            Tap("UI/FBHelpPopup/Content/SelectAllBtn");
            Player.Tap(all[1].ActiveView);
            Tap("UI/FBHelpPopup/Content/SendBtn");
            // After Select All and the tap on friend 4's view, the send adds friend 4, and friend
            // 2 is not asked.
            Assert.Equal(new[] { "1", "4" }, Asked());
            var saved = new JsonPropertiesKeeper(GameEngine.PropertiesPath, false).Load().FacebookData.RequestTimes;
            // The save file holds request times for friends 1 and 4 that are newer than friend 3's
            // hour-old time, so both were stamped when sent and then written out.
            Assert.True(saved["1"] > times["3"] && saved["4"] > times["3"]);
            Tap("UI/HUD/FBMessagesBtn");
            Tap("UI/FBMessagesPopup/Content/InviteBtn");
            FacebookGraph.DeclineRequests = true;
            Tap("UI/FBHelpPopup/Content/SendBtn");
            // When the graph declines the requests, the help popup still closes.
            Assert.Null(UnityEngine.Object.FindObjectOfType<FacebookHelpPopup>());
        }

        [Fact]
        public void MessagesGiveGiftsAnswerAsksAndEmpty()
        {
            Friends("7");
            FacebookGraph.Objects.Add(new FacebookObject { Id = "p", Type = "escapesaga:pass" });
            FacebookGraph.Objects.Add(new FacebookObject { Id = "i", Type = "escapesaga:ink" });
            FacebookGraph.Receive("7", "send", "p");
            FacebookGraph.Receive("7", "askfor", "i");
            // Three more gifts follow the first gift and the ask, for five messages in all, four
            // of them passes.
            for (int i = 0; i < 3; i++) FacebookGraph.Receive("7", "send", "p");
            // With RememberSession set, the mailbox is read without any login tap.
            FacebookGraph.RememberSession = true;
            Map();
            var mailbox = UnityEngine.Object.FindObjectOfType<FBMailboxBtn>();
            Assert.False(mailbox.MessagesBadge.activeSelf);
            Player.Run(30f);
            // The badge is off when the map loads, and after 30 seconds of frames the count reads
            // 5.
            Assert.Equal("5", mailbox.MessagesCount.Text);
            Tap("UI/HUD/FBMessagesBtn");
            var views = Find("UI/FBMessagesPopup/Content/Messages").GetComponentsInChildren<FBMessageView>();
            const string gift = "Friend 7 sent you a gift exit_1";
            // Each view pairs its message text with its item sprite: pass gifts show exit_1 and
            // the ink ask shows ink_1.
            Assert.Equal(new[] { gift, "Friend 7 asks you for help ink_1", gift, gift, gift }, views.Select(v => v.MessageView.Text + " " + v.ItemImageView.sprite.name));
            int passes = Engine.Hints.PassCount.Amount;
            Tap("UI/FBMessagesPopup/Content/AcceptBtn");
            // Accepting all messages credits one pass per gift, four in all.
            Assert.Equal(passes + 4, Engine.Hints.PassCount.Amount);
            var reply = Assert.Single(FacebookGraph.Requests);
            // The ask is answered with a single send request back to friend 7, and its object id
            // is the placeholder text.
            Assert.Equal("7 send FB_OBJECT_ID_PLACEHOLDER", reply.ToId + " " + reply.ActionType + " " + reply.ObjectId);
            Assert.Empty(Find("UI/FBMessagesPopup/Content/Messages").GetComponentsInChildren<FBMessageView>());
            Assert.Equal(0f, mailbox.MessagesBadge.transform.localScale.x);
            Tap("UI/FBMessagesPopup/Content/CloseBtn");
            Tap("UI/HUD/FBMessagesBtn");
            // Reopening the mailbox with nothing left shows the NoMessages view.
            Assert.True(Find("UI/FBMessagesPopup/Content/NoMessages").activeSelf);
        }

        [Fact]
        public void AnAskForAnItemThatCannotBeSentStaysInTheMessages()
        {
            Friends("7");
            FacebookGraph.Objects.Add(new FacebookObject { Id = "p", Type = "escapesaga:pass" });
            FacebookGraph.Receive("7", "askfor", "p");
            FacebookGraph.RememberSession = true;
            Map();
            Tap("UI/HUD/FBMessagesBtn");
            Tap("UI/FBMessagesPopup/Content/AcceptBtn");
            Assert.Equal("askfor", Assert.Single(FacebookGraph.Requests).ActionType);
            // Accepting leaves the ask in the graph and its message in the popup.
            Assert.Single(Find("UI/FBMessagesPopup/Content/Messages").GetComponentsInChildren<FBMessageView>());
        }
    }
}
