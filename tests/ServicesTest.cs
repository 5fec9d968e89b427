/*
 * Checks the game's network clock, local notifications, ads and analytics against local hosts for
 * those services. Ntp points the game's time host at a free loopback port through an environment
 * variable. Once Answer is called, it replies to each datagram with a fixed transmit time. Dispose
 * closes the socket and clears the variable, which is why each test holds Ntp in a using
 * declaration. The clock tests read Engine.CurrentTime around runs of frames, and the other tests
 * drive scenes, pauses and taps, then read what the ad, notification and analytics hosts recorded.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Example;
using GoogleAnalytics.StandIn;
using GoogleMobileAds.StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Advertisements.StandIn;
using UnityEngine.StandIn;
using Valtetia.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>The game's NTP host mapped to a free local port; Answer() answers there with Time (+0.5 s).</summary>
    sealed class Ntp : IDisposable
    {
        public static readonly DateTime Time = new DateTime(2030, 1, 1, 12, 0, 0);
        public readonly int Port;
        UdpClient udp;

        public Ntp()
        {
            // Binding to port 0 lets the system pick a free port. The probe is disposed at once so
            // that Answer can bind the same port later.
            using (var probe = new UdpClient(0)) Port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            Environment.SetEnvironmentVariable("GAME_HOSTS", "pool.ntp.org=127.0.0.1:" + Port);
        }

        public Ntp Answer()
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port));
            var answer = new byte[48];
            // NTP counts seconds from the start of 1900, so the seconds are measured from that
            // epoch.
            ulong seconds = (ulong)(Time - new DateTime(1900, 1, 1)).TotalSeconds;
            // Writes the seconds big-endian into bytes 40 to 43, the whole seconds of the transmit
            // timestamp. With i = 0 the lowest byte goes to answer[43], and with i = 3 the highest
            // goes to answer[40].
            for (int i = 0; i < 4; i++) answer[43 - i] = (byte)(seconds >> 8 * i);
            // The top bit of the fraction byte is worth half a second, which is why the game clock
            // reads 0.5 s past Time.
            answer[44] = 0x80;
            // The loop body waits for a query and records its sender, and the for statement's step
            // then sends the answer back to that sender. Closing the socket in Dispose makes
            // Receive throw, which ends the loop without an error.
            Task.Run(() => { try { for (var from = new IPEndPoint(0, 0); ; udp.Send(answer, 48, from)) udp.Receive(ref from); } catch (Exception) { } });
            return this;
        }

        public void Dispose()
        {
            if (udp != null) udp.Close();
            // Clearing the variable keeps later tests from being sent to this closed port.
            Environment.SetEnvironmentVariable("GAME_HOSTS", null);
        }
    }

    /// <summary>Network time, local notifications, ads and analytics.</summary>
    public class ServicesTest : GameTest
    {
        /// <summary>
        /// Positive when the game clock is ahead of the given time.
        /// </summary>
        static double Since(DateTime time) { return (Engine.CurrentTime.Value - time).TotalSeconds; }

        [Fact]
        public void TheClockTakesTheNtpTransmitTimeAndAdvancesWithRealTime()
        {
            using var ntp = new Ntp().Answer();
            Assert.True(Engine.CurrentTime.IsSynced);
            Assert.InRange(Since(Ntp.Time), 0.49, 0.51);
            Player.Run(2);
            // Two seconds of frames later, the clock has moved on by the same two seconds, within
            // 0.03 s.
            Assert.InRange(Since(Ntp.Time), 2.49, 2.52);
        }

        [Fact]
        public void WithoutAnswerTheDeviceClockServesAndTheQueryIsRetried1_5SecondsLater()
        {
            using var ntp = new Ntp();
            // Without an answer, the clock stays within a second of the device's UTC time.
            Assert.InRange(Since(DateTime.UtcNow), -1, 1);
            Player.Run(1.4f);
            ntp.Answer();
            Assert.True(Player.RunUntil(() => Engine.CurrentTime.IsSynced, 0.2f));
            // The server starts answering at 1.4 s and sync follows between 1.49 and 1.53 s, which
            // places the retry 1.5 s after the first query.
            Assert.InRange(Time.realtimeSinceStartup, 1.49, 1.53);
        }

        [Fact]
        public void ASilentTimeServerGivesNoTimeInsteadOfAHang()
        {
            using var ntp = new Ntp();
            // This socket holds the port but never replies, so GetTime gets no answer.
            using var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, ntp.Port));
            var query = Task.Run(NetworkTime.GetTime);
            // The query has ten seconds to give up and return null.
            Assert.True(query.Wait(10000), "the time query hangs");
            Assert.Null(query.Result);
        }

        [Fact]
        public void AfterFiveTriesOnlyARequestSuchAsTheFacebookLoginSyncsAgain()
        {
            using var ntp = new Ntp();
            Assert.False(Engine.CurrentTime.IsSynced);
            // At 1.5 s spacing, queries at 0, 1.5, 3, 4.5 and 6 s all come before the server
            // answers at 6.5 s. Three more seconds pass without a sync.
            Player.Run(6.5f);
            ntp.Answer();
            Player.Run(3);
            Assert.False(Engine.CurrentTime.IsSynced);
            Engine.FacebookManager.Login();
            // The login alone starts a new query, which is answered within one frame.
            Player.Frame();
            Assert.True(Engine.CurrentTime.IsSynced);
        }

        [Fact]
        public void NotificationsAreScheduledInTheBackgroundForSourcesAheadAndCancelledOnReturn()
        {
            Engine.questManager.AcceptQuest(QuestsHelper.OPEN_LOCATION2_PART2);
            Engine.LastSpinTime = Engine.CurrentTime.Value;
            // pending is read once and then checked after each pause and quit, so this same
            // collection shows every later scheduling and cancelling.
            var pending = PhoneNotifications.Pending;
            Player.Pause(true);
            Assert.Equal(new[] { 1, 3 }, pending.Select(n => n.Id));
            Assert.Equal(new[] { "Your quest is ready!", "The Wheel of Fortune is ready to spin!" }, pending.Select(n => n.Title));
            Assert.All(pending, n => Assert.Equal("Come back and continue your escape!", n.Message));
            Assert.InRange(pending[0].DelaySeconds, 58, 60);
            // The wheel reminder is due about 43200 s (12 hours) after the spin, and the quest
            // reminder about a minute away.
            Assert.InRange(pending[1].DelaySeconds, 43198, 43200);
            Player.Pause(false);
            Assert.Empty(pending);
            Player.Quit();
            // Quitting from the foreground schedules both notifications again.
            Assert.Equal(2, pending.Count);

            Player.Pause(true);
            pending.Clear();
            Player.Quit();
            // The earlier pause had already scheduled them, and quitting after the list was
            // cleared adds nothing back.
            Assert.Empty(pending);
            Player.Pause(false);
            Engine.Settings.Notifications = false;
            Player.Pause(true);
            Player.Quit();
            // With notifications off in the settings, neither the pause nor the quit schedules
            // any.
            Assert.Empty(pending);
        }

        static void Open(string scene)
        {
            Player.LoadScene(scene);
            // One frame lets the new scene's scripts start before the checks.
            Player.Frame();
        }

        [Fact]
        public void TheBannerShowsInMinigamesAndTheMapHidesItAndPacesInterstitialsReplacedOnClose()
        {
            Open("LockPickingGameScene");
            Assert.True(AdMobHost.BannerVisible);
            Engine.OpenedLevel = 16;
            Open("MapScene");
            Assert.False(AdMobHost.BannerVisible);
            Assert.False(AdMobHost.InterstitialShowing);
            Engine.OpenedLevel = 17;
            Open("MapScene");
            // At level 16 the map shows no interstitial, and at level 17 it does.
            Assert.True(AdMobHost.InterstitialShowing);
            Assert.True(AdMobHost.CloseInterstitial());
            // Closing the interstitial loads the next one at once.
            Assert.True(AdMobHost.InterstitialLoaded);

            Scenes.Setup();
            Open("MapScene");
            Assert.False(AdMobHost.InterstitialShowing);
            // After the restart the map shows no interstitial until LastAdsShowTime is moved ten
            // minutes back, so the pacing follows the last show time.
            Engine.LastAdsShowTime = Engine.LastAdsShowTime.AddMinutes(-10);
            Open("MapScene");
            Assert.True(AdMobHost.InterstitialShowing);
        }

        [Fact]
        public void TheRewardedVideoGivesFiveCoinsAndItsPopupOnlyWhenWatchedToTheEnd()
        {
            Player.Platform = RuntimePlatform.Android;
            var ads = new AdManager(Engine);
            UnityAdsHost.Result = ShowResult.Skipped;
            ads.ShowVideoAdWithReward();
            // A skipped video leaves the starting 50 coins and shows no popup.
            Assert.Equal(50, Engine.Money.Amount);
            Assert.Null(GameObject.Find("VideoBannerRewardPopUp"));
            UnityAdsHost.Result = ShowResult.Finished;
            ads.ShowVideoAdWithReward();
            Assert.Equal(55, Engine.Money.Amount);
            // A finished video adds 5 coins, taking 50 to 55, and its popup shows the 5.
            Assert.Equal("5", Find("VideoBannerRewardPopUp").GetComponent<VideoBannerRewardPopUp>().RewardText.Text);
        }

        [Fact]
        public void AnalyticsLogsLevelsPurchasesAndBannerClicksWithCategoryActionAndLabel()
        {
            Room<Stage1Script>(1);
            var banner = Build.Obj("VideoBanner").AddComponent<Valtetia.VideoBanner>().gameObject;
            Build.Click("Play", "OnVideoBannerClick", banner, 2, 2, recipient: banner);
            Player.Tap("Play");
            // Unity's == reports a destroyed object as null, so this checks that tapping Play
            // removed the banner.
            Assert.True(banner == null);
            var pack = ShopItemsData.GetCoinShopItems()[0];
            Build.Obj("Shop").AddComponent<CoinShopProvider>().TryToBuy(pack);
            Player.Run(0.5f);
            Player.Tap("ErrorPopup(Clone)/Content/CloseBtn");
            Player.Run(0.5f);
            // The coin pack's error popup is closed before the unlock purchase completes. The two
            // Door taps then pass room 1, which logs the level event.
            OnePF.StandIn.BillingStore.CompletePurchase("com.valtetia.esaga.unlock1");
            Player.Tap("Door");
            Player.Tap("Door");
            // Each event's text holds category, action, label and value separated by slashes, and
            // an empty label leaves a double slash.
            Assert.Equal(new[] { "Banner Clicked/1//1", "Coins Purchased/" + pack.SKU + "//1", "Location Unlocked/Purchase/openLocation2Part2/1",
                "Level Passsed/1//1" }, AnalyticsHits.Events.Select(e => e.ToString()));
            // The purchase and unlock events carry custom dimension 1 as coins and quests.
            Assert.Equal(new[] { "coins", "quests" }, AnalyticsHits.Events.Skip(1).Take(2).Select(e => e.CustomDimensions[1]));
        }
    }
}
