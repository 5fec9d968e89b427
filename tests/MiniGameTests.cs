/*
 * Minigame tests set up progress in one of two ways: through the minigames manager's win calls, or
 * by saving a Properties file and loading MapScene, which then starts from that save. They then
 * drive the card-move and lock-picking scenes and the inn's previews through Player. Each
 * OnMinigameWin raises the type's level by one, so Open wins the requested number of times before
 * loading a scene. HoleUnderKey and Drop compute collider positions and overlaps by hand, so that
 * a key drop reaches a block the way a physics contact would. The previews and notification checks
 * depend on a cooldown of about five minutes after the last win.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Valtetia.StandIn;
using Xunit;
using Type = MiniGamesManager.MiniGameType;

namespace Tests
{
    /// <summary>The inn's minigames: their scenes, the wins and the cooldowns.</summary>
    public class MiniGameTests : GameTest
    {
        static int Level(Type type) { return Engine.miniGamesManager.GetMinigameCurrentLevel(type); }

        /// <summary>A saved game past the inn's story with these levels won, the last win that many seconds ago; then the map's minigames popup.</summary>
        static void Inn(int coins, double secondsAgo, params int[] levels)
        {
            // The save is past the inn's story and holds the given coins. Levels go to the enum
            // values by index, so the arguments follow the enum's declaration order, and every
            // listed type gets the same last-win time.
            var saved = new Properties { StoryLinePhase = StoryLine.NewLocation, Money = new Currency(coins) };
            for (int i = 0; i < levels.Length; i++)
            {
                saved.MinigamesData.currentLevel[(Type)i] = levels[i];
                saved.MinigamesData.lastWinTime[(Type)i] = System.DateTime.UtcNow.AddSeconds(-secondsAgo);
            }
            // The file is written at the engine's properties path, so loading MapScene picks it
            // up. One frame passes before the house is tapped.
            new JsonPropertiesKeeper(GameEngine.PropertiesPath, true).Save(saved);
            Player.LoadScene("MapScene");
            Player.Frame();
            Player.Tap("Mini Games House");
            Player.Run(0.5f);
        }

        static MiniGamePreview Preview(string name) { return Find(name).GetComponent<MiniGamePreview>(); }

        static void Win(Type type, int times)
        {
            // One win per call, so Win(type, 10) raises that type's level by ten.
            for (int i = 0; i < times; i++) Engine.miniGamesManager.OnMinigameWin(type);
        }

        static void Open(string scene, Type type, int level)
        {
            Win(type, level);
            Player.LoadScene(scene);
            Player.Frame();
        }

        static Vector3 At(string tile) { return Find(tile).transform.position; }

        /// <summary>
        /// True when the gap between the panel's two blocks spans the key. The left block's right
        /// edge must lie left of the key's left edge, and the right block's left edge right of the
        /// key's right edge.
        /// </summary>
        static bool HoleUnderKey(int panel)
        {
            var key = Find("Key").GetComponent<Collider2D>().bounds;
            var p = Find("panel" + panel).transform;
            return p.Find("left block").GetComponent<Collider2D>().bounds.max.x < key.min.x && p.Find("right block").GetComponent<Collider2D>().bounds.min.x > key.max.x;
        }

        /// <summary>Taps, then runs the key's fall, delivering its trigger when it first touches a block, as the physics engine would.</summary>
        static void Drop()
        {
            Player.Tap("Tap Area");
            var key = Find("Key").GetComponent<Collider2D>();
            // Checks up to ten times. The frame runs in the loop's increment, so the first check
            // happens right after the tap, before any frame has run.
            for (int i = 0; i < 10; i++, Player.Frame())
                foreach (var block in Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.name.EndsWith("block")))
                {
                    Bounds a = key.bounds, b = block.bounds;
                    // An axis-aligned overlap: the gap between centres must be smaller than the
                    // summed half-sizes on both axes. Strict comparisons mean that edges which
                    // only touch do not count.
                    if (Mathf.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x && Mathf.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y)
                    {
                        // Only the first contact is delivered, then the method returns. If nothing
                        // overlaps within ten frames, no trigger is sent.
                        Player.Collide(key.gameObject, block.gameObject, "OnTriggerEnter2D");
                        return;
                    }
                }
        }

        [Fact]
        public void CardMoveInOrderWinsPaysAndReturnsToTheMap()
        {
            Player.SystemLanguage = SystemLanguage.Russian;
            Engine.StoryLinePhase = StoryLine.NewLocation;
            Open("CardMoveGameScene", Type.CardMove, 0);
            var inventory = Object.FindObjectOfType<MiniGameInventory>();
            // With zero wins the level label reads 01, so the shown number is the level plus one,
            // padded to two digits.
            Assert.Equal("01", inventory.LevelNumberText.Text);
            Assert.StartsWith("Сдвигай", inventory.Description.Text);
            Assert.NotNull(Find("part1").GetComponent<CardMoveShadow>());
            Assert.Equal(new Vector3(0, 1.91f - 1.8f), At("part3"));

            // A drag along the bottom row. Afterwards part3 sits at x = -1.8 and part4 at x = 0,
            // and exactly one renderer named part3 exists.
            Player.Drag(new Vector3(-1.8f, 0.1f), new Vector3(-0.2f, 0.1f));
            Assert.Equal(-1.8f, At("part3").x);
            Assert.Equal(0f, At("part4").x);
            Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "part3");
            Player.Run(0.5f);
            Assert.Null(Find("part1").GetComponent<CardMoveShadow>());
            // After 0.5 s the shadow is gone but the level is still 0. After another 0.6 s the win
            // is counted, 12 coins are paid, and the saved win time is within five seconds of now.
            Assert.Equal(0, Level(Type.CardMove));

            Player.Run(0.6f);
            Assert.Equal(1, Level(Type.CardMove));
            Assert.Equal(GameEngine.MoneyOnStart + 12, Engine.Money.Amount);
            var saved = new JsonPropertiesKeeper(GameEngine.PropertiesPath, false).Load().MinigamesData.lastWinTime[Type.CardMove];
            Assert.InRange((System.DateTime.UtcNow - saved).TotalSeconds, 0, 5);
            Assert.Equal("12", Find("MiniGameEndPopup(Clone)").GetComponent<MiniGameEndPopup>().RewardText.Text);
            Player.Run(0.4f);
            Player.Tap("OkBtn");
            Assert.True(Player.RunUntil(() => GameObject.Find("MiniGamesPopup") != null));
        }

        [Fact]
        public void CardMoveLockedLineStaysAndRestartReloads()
        {
            Open("CardMoveGameScene", Type.CardMove, 1);
            // Starts at level 1. Two drags leave part1 at (-1.8, 1.91) and part2 at (0, 0.11).
            // Restart must bring part4 back to x = 0.
            Player.Drag(new Vector3(0, 0.1f), new Vector3(1.8f, 0.1f));
            Assert.Equal(-1.8f, At("part4").x);
            Player.Drag(new Vector3(-1.8f, 0.1f), new Vector3(-1.8f, -1.5f));
            Player.Drag(new Vector3(-1.8f, 1.9f), new Vector3(0, 1.9f));
            Assert.Equal(new Vector3(-1.8f, 1.91f), At("part1"));
            Assert.Equal(new Vector3(0, 0.11f), At("part2"));
            Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "part1");

            Player.Tap("RestartBtn");
            Assert.True(Player.RunUntil(() => At("part4").x == 0));
        }

        [Fact]
        public void LockPickingPassingTheLastPanelWins()
        {
            Open("LockPickingGameScene", Type.LockPicking, 0);
            Assert.True(Player.RunUntil(() => HoleUnderKey(0)));
            Drop();
            Player.Run(0.2f);
            Assert.Equal(1, Level(Type.LockPicking));
            Assert.True(Find("MiniGameEndPopup(Clone)").activeSelf);
        }

        [Fact]
        public void LockPickingHitResetsAfterASecond()
        {
            Open("LockPickingGameScene", Type.LockPicking, 1);
            var tapArea = Find("Tap Area").GetComponent<Collider2D>();
            Assert.True(Player.RunUntil(() => HoleUnderKey(0)));
            Drop();
            // The first drop passes panel 0, and the key settles between y = 2.5 and 2.65.
            Assert.InRange(At("Key").y, 2.5f, 2.65f);
            Assert.True(Player.RunUntil(() => !HoleUnderKey(1)));
            // This time the panel's hole is not under the key, so the drop hits a block. That
            // plays KeyFall and disables the tap area.
            Drop();
            Assert.Equal("KeyFall", Player.PlayedSounds.Last().name);
            Assert.False(tapArea.enabled);
            Player.Run(0.9f);
            // At 0.9 s the key is still below 2.5. By 1.1 s it is back between 3.5 and 3.55 with
            // taps enabled, and the level stays 1.
            Assert.True(At("Key").y < 2.5f);
            Player.Run(0.2f);
            Assert.InRange(At("Key").y, 3.5f, 3.55f);
            Assert.True(tapArea.enabled);
            Assert.Equal(1, Level(Type.LockPicking));
        }

        [Fact]
        public void NotificationsTellTheSoonestCooldown()
        {
            Win(Type.CardStack, 10);
            Win(Type.LockPicking, 2);
            Win(Type.CardMove, 1);
            Player.Pause(true);
            // Every win happened just now, so pausing schedules exactly one minigame-ready
            // notification, with a delay of 295 to 300 seconds.
            Assert.InRange(PhoneNotifications.Pending.Single(n => n.Id == (int)Notification.MinigameReady).DelaySeconds, 295, 300);
        }

        [Fact]
        public void PreviewsShowTheirLevelsAndPaidPlaySkipsTheCooldown()
        {
            // Fifty coins, with the last wins ten seconds ago. The lock-picking cooldown has about
            // 290 s left, which shows as 00:04:50 (hence the 00:04: prefix), and skipping it costs
            // 5 coins.
            Inn(50, 10, 1, 0, 0);
            var card = Preview("CardMovePreview");
            Assert.Equal("01", card.LevelView.Text);
            Assert.Equal(12, card.RewardView.Amount);
            Assert.Equal("Icon_Image", card.IconView.sprite.name);
            Assert.Equal("Card Slide", card.NameView.Text);
            Assert.True(card.ReadyView.activeSelf);
            var lockPicking = Preview("LockPickingPreview");
            Assert.Equal("02", lockPicking.LevelView.Text);
            Assert.False(lockPicking.ReadyView.activeSelf);
            Assert.StartsWith("00:04:", lockPicking.CountdownView.GetComponent<TypogenicText>().Text);
            Assert.Equal(5, lockPicking.PriceView.Amount);

            Player.Tap(lockPicking.OnCooldownView);
            // The paid skip takes 5 of the 50 coins, leaving 45, marks the preview ready and loads
            // the scene.
            Assert.Equal(45, Engine.Money.Amount);
            Assert.True(lockPicking.ReadyView.activeSelf);
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "LockPickingGameScene"));
        }

        [Fact]
        public void ShortCoinsOpenTheShopAndAllLevelsWonShowTheCompletedView()
        {
            // Four coins are one short of the 5-coin skip. The skip tap opens the coin shop and
            // takes nothing. The ten-level stack-cards preview shows its completed view.
            Inn(4, 10, 1, 10, 0);
            Assert.True(Preview("StackCardsPreview").CompleteView.activeSelf);
            Player.Tap(Preview("StackCardsPreview").CompleteView);
            Player.Tap(Preview("LockPickingPreview").OnCooldownView);
            Assert.Equal(4, Engine.Money.Amount);
            Assert.True(Engine.CoinShopPopup.gameObject.activeSelf);
        }

        [Fact]
        public void PlayStartsTheSceneOnceTheCooldownIsOver()
        {
            // The win was 296 s ago, leaving about 4 s of cooldown. The saved times are real UTC,
            // so the wait uses Thread.Sleep on the real clock, and the one-second run then
            // refreshes the preview before Play is tapped.
            Inn(50, 296, 1, 0, 0);
            var preview = Preview("LockPickingPreview");
            Assert.False(preview.ReadyView.activeSelf);
            System.Threading.Thread.Sleep(4100);
            Player.Run(1f);
            Player.Tap(preview.ReadyView);
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "LockPickingGameScene"));
        }
    }
}
