using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>The fortune wheel scene.</summary>
    public class FortuneWheelTest : GameTest
    {
        static void Reach(string scene) { Assert.True(Player.RunUntil(() => Application.loadedLevelName == scene), scene); }

        [Fact]
        public void TheStorySpinGivesTheRewardOnceThenTheCooldownRuns()
        {
            using var ntp = new Ntp().Answer();
            Engine.StoryLinePhase = StoryLine.WheelMap;
            Player.LoadScene("MapScene");
            Player.Run(1);
            Player.Tap("Map/HomeTown/FortuneWheel");
            Reach("FortuneWheelScene");
            Player.Run(1);
            Assert.Equal(StoryLine.WheelInner, Engine.StoryLinePhase);
            Assert.Contains(Player.PlayedSounds, c => c.name == "FortuneMusic");
            Player.Tap("ReadyView");
            Assert.Contains(Player.PlayedSounds, c => c.name == "Spinning");
            Assert.Contains("\"LastSpinTime\": \"2030-01-01T12", File.ReadAllText(GameEngine.PropertiesPath));
            Player.Run(5);
            Assert.Equal(StoryLine.WheelMapFinal, Engine.StoryLinePhase);
            Player.Tap("ConsumeBtn");
            Reach("MapScene");
            Player.Frame();
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<WheelMapFinalTutorial>());

            Player.LoadScene("FortuneWheelScene");
            Player.Run(1.1f);
            Assert.False(Find("SpinButton").transform.Find("ReadyView").gameObject.activeSelf);
            // Only the leading digits of the countdown are checked, so the few seconds that have
            // run since the spin still match.
            Assert.StartsWith("11:59:5", Find("OnCooldownView").GetComponent<TypogenicText>().Text);
            Player.PressBack();
            Reach("MapScene");
            Player.Run(1);
            // Moving the last spin back by one full cooldown ends the cooldown without running the
            // clock forward.
            Engine.LastSpinTime = Engine.LastSpinTime.AddSeconds(-GameEngine.FortuneWheelCooldown);
            Player.LoadScene("FortuneWheelScene");
            Player.Frame();
            var view = Camera.main.GetComponent<FortuneWheelView>();
            FortuneWheel.Sector reward = null;
            view.Wheel.OnSpinFinished += r => reward = r;
            var balances = new Dictionary<string, Currency> { ["coins"] = Engine.Money, ["pass"] = Engine.Hints.PassCount,
                ["flashlight"] = Engine.Hints.FlashlightCount, ["codelight"] = Engine.Hints.CodelightCount, ["ink"] = Engine.Hints.GuideCount };
            var before = balances.ToDictionary(b => b.Key, b => b.Value.Amount);
            Player.Tap("ReadyView");
            Assert.True(view.Wheel.IsSpinning);
            Assert.True(Player.RunUntil(() => reward != null, 6));
            // The sectors sit 72 degrees apart, so the wheel must stop within half a degree of
            // minus 72 times the sector's index; for index 2, a z of 216 gives (216 + 144 + 0.5) %
            // 360 = 0.5, which is inside 0..1.
            Assert.InRange((view.Wheel.transform.localEulerAngles.z + 72 * Array.IndexOf(view.Wheel.Sectors, reward) + 0.5f) % 360, 0, 1);
            Player.Run(0.5f);
            Assert.Same(ItemSprites.GetSprite(reward.ItemId), view.RewardPopup.RewardView.sprite);
            Assert.Equal(reward.Amount.ToString(), view.RewardPopup.AmountText.Text);
            Player.Tap("ConsumeBtn");
            Player.Tap("ConsumeBtn");
            // The keys of balances are item ids, so only the balance whose key equals
            // reward.ItemId may grow, and it must grow by exactly reward.Amount.
            foreach (var b in balances) Assert.Equal(before[b.Key] + (b.Key == reward.ItemId ? reward.Amount : 0), b.Value.Amount);
        }

        [Fact]
        public void OnAnUnsyncedClockASpinShowsTheConnectionPopupAndSyncsInstead()
        {
            // No Answer() yet, so the clock stays unsynced through the 8 seconds of running.
            using var ntp = new Ntp();
            Player.LoadScene("FortuneWheelScene");
            Player.Run(8);
            ntp.Answer();
            Player.Tap("ReadyView");
            var popup = UnityEngine.Object.FindObjectOfType<CheckConnectionPopup>();
            Assert.NotNull(popup);
            Assert.True(Engine.CurrentTime.IsSynced);
            var wheel = Camera.main.GetComponent<FortuneWheelView>().Wheel;
            Assert.False(wheel.IsSpinning);
            Player.Run(1);
            // The popup is gone within a second of the sync, so the next tap reaches the wheel.
            Assert.True(popup == null);
            Player.Tap("ReadyView");
            Assert.True(wheel.IsSpinning);
        }
    }
}
