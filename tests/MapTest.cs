/*
 * Map-scene tests drive the game through the shared Player, setting Engine fields before loading
 * MapScene and then tapping, dragging or pressing back before checking popups, texts, camera
 * height and saved state. MapGame holds the helpers. Map sets the opened level and story phase
 * before the scene loads, so the scene starts from them. Tap always runs half a second afterwards,
 * so each assertion sees the popup after its animation. MapTest's cases read the map through the
 * MapView that Map returns. Pass plays a room and walks back through its door to check whether the
 * rate popup appears.
 */
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>Helpers of the map's tests: the map at a level and story phase, taps, the tutorial's OK.</summary>
    public abstract class MapGame : GameTest
    {
        /// <summary>
        /// Defaults to level 1 with the story finished. The 0.1 s run lets the scene's start-up
        /// happen before the view is read. Each call reloads the scene, so a MapView from an
        /// earlier call belongs to the old scene.
        /// </summary>
        protected static MapView Map(int level = 1, StoryLine phase = StoryLine.Finished)
        {
            Engine.OpenedLevel = level;
            Engine.StoryLinePhase = phase;
            Player.LoadScene("MapScene");
            Player.Run(0.1f);
            return Camera.main.GetComponent<MapView>();
        }

        protected static void Tap(string path) { Tap(Find(path)); }

        /// <summary>
        /// The half-second run after each tap lets popups open or close before the caller asserts
        /// on them.
        /// </summary>
        protected static void Tap(GameObject go) { Player.Tap(go); Player.Run(0.5f); }

        /// <summary>
        /// Uses activeSelf, so an object counts as shown even when a parent is inactive.
        /// </summary>
        protected static bool Shown(Component c) { return c.gameObject.activeSelf; }

        protected static string Text(string path) { return Find(path).GetComponent<TypogenicText>().Text; }

        /// <summary>
        /// Door(18), for example, looks up the object named LevelDoor18.
        /// </summary>
        protected static LevelDoor Door(int level) { return Find("LevelDoor" + level).GetComponent<LevelDoor>(); }

        protected static float Y() { return Camera.main.transform.position.y; }

        /// <summary>
        /// Picks the first looping AudioSource on the sound manager. First throws if no source
        /// loops.
        /// </summary>
        protected static AudioSource Music() { return SoundManager.Instance.GetComponents<AudioSource>().First(a => a.loop); }

        protected static void Scene(string name) { Assert.True(Player.RunUntil(() => Application.loadedLevelName == name), name + " did not load"); }

        /// <summary>
        /// Registers the scene name with a builder that makes a room with a GameView, so a door
        /// that loads this scene has something to load.
        /// </summary>
        protected static void Dummy(string scene) { Player.RegisterScene(scene, () => Rooms.Room<GameView>()); }

        /// <summary>Waits for the story tutorial's OK button, reads the message a moment and taps OK.</summary>
        protected static void Ok()
        {
            // Waits up to five seconds for the OK button to exist before the short read and the
            // tap.
            Assert.True(Player.RunUntil(() => GameObject.Find("TutorialLayer/MessagePopup/Content/OkBtn/btn") != null, 5f));
            Player.Run(0.5f);
            Tap("TutorialLayer/MessagePopup/Content/OkBtn/btn");
        }
    }

    /// <summary>What a player does on the map: locations, houses, scrolling, back key, money, settings, rating.</summary>
    public class MapTest : MapGame
    {
        [Fact]
        public void LocationOpenByItsQuestShowsDoorsLockedAboveTheOpenedLevel()
        {
            // Level 17's scene is registered so that door 17 can load it. Skipping the second part
            // of the location-2 quest opens that location without playing the chain.
            Dummy("Stage17Scene");
            Engine.questManager.SkipQuest(QuestsHelper.OPEN_LOCATION2_PART2);
            var map = Map(17);
            Tap("Loc2");
            Assert.True(Shown(map.LocationPopup));
            Assert.False(Door(17).Locked);
            // With level 17 opened, door 18 is the first door above it, so it is locked and shows
            // its lock object. Tapping it must keep MapScene loaded.
            Assert.True(Door(18).Locked && Door(18).LockObject.activeSelf);
            Tap(Door(18).gameObject);
            Player.Run(1f);
            Assert.Equal("MapScene", Application.loadedLevelName);
            Tap("LocationPopup/Content/CloseBtn");
            // Closing the location popup must not leave it or the settings popup open.
            Assert.False(Shown(map.LocationPopup) || Shown(map.SettingsPopup));
            Tap("Loc2");
            Tap(Door(17).gameObject);
            Scene("Stage17Scene");
        }

        [Fact]
        public void LockedLocationsTellHowToOpenThemAndTheLastIsComingSoon()
        {
            // At level 16, location 2 shows its quest offer, location 3 shows the level limit, and
            // location 5 shows a locked title instead of coming soon. At level 60, location 5
            // shows the coming-soon popup.
            var map = Map(16);
            Tap("Loc2");
            Assert.True(Shown(map.LockedLocationPopUp) && Find("QuestLimitView") != null);
            Assert.Equal("Begin", Text("QuestBtn/Label"));
            Assert.Equal("Old Manor|is locked", Text("Title/LocationName") + "|" + Text("Title/IsLocked"));
            Player.PressBack();
            Player.Run(0.5f);
            Tap("Loc3");
            Assert.Equal("Forest Camp is locked. Escape from more rooms to get here.", Text("LevelsLimitView/Description"));
            Player.PressBack();
            Player.Run(0.5f);
            Tap("Loc5");
            Assert.True(!Shown(map.ComingSoonPopup) && Text("Title/LocationName") == "New Lands");
            map = Map(60);
            Tap("Loc5");
            Assert.True(Shown(map.ComingSoonPopup));
        }

        [Fact]
        public void HousesShowTheLockedHousePopupUntilTheStoryOpensThem()
        {
            // At level 2 in the wheel intro, the house is still locked. At level 14 in the inn
            // intro, it opens the minigames popup. Back then closes that popup before the fortune
            // wheel is tapped.
            var map = Map(2, StoryLine.WheelIntro);
            Tap("Mini Games House");
            Assert.True(Shown(map.LockedHousePopup) && !Shown(map.MiniGamesPopup));
            map = Map(14, StoryLine.InnIntro);
            Tap("Mini Games House");
            Assert.True(Shown(map.MiniGamesPopup));
            Assert.Equal("Red Cards", Text("StackCardsPreview/Name"));
            Player.PressBack();
            Player.Run(0.5f);
            Tap("FortuneWheel");
            Scene("FortuneWheelScene");
        }

        [Fact]
        public void DraggingScrollsWithinTheBoundsWithElasticEdgesAndInertia()
        {
            Map();
            Tap("HomeBtn");
            Player.Run(2f);
            // The third argument is a precision in decimal places, so the camera must rest within
            // about 0.05 of y = 0.
            Assert.Equal(0, Y(), 1);
            // The finger moves 4 units down from the top bound, pulling the camera above 0. The
            // elastic edge keeps it between 0.1 and 1, and one second later it springs back to 0.
            Player.Drag(new Vector3(0, 2), new Vector3(0, -2));
            Assert.InRange(Y(), 0.1f, 1f);
            Player.Run(1f);
            Assert.Equal(0, Y(), 1);
            Player.Drag(new Vector3(0, -3), new Vector3(0, 1), 10, true);
            float released = Y();
            Player.Run(2f);
            // After the released drag, the camera must already be below -3 and then move more than
            // another unit down over two seconds. That continued motion is the inertia.
            Assert.True(released < -3 && Y() < released - 1, "no inertia");
            Player.Drag(new Vector3(0, -3), new Vector3(0, 3), 5, true);
            Player.Run(3f);
            // A longer drag with inertia stops at the lower bound: the camera's centre rests at
            // -MapHeight + CameraHeight, not past it.
            Assert.Equal(-Example.Map.MapHeight + BaseView.CameraHeight, Y(), 1);
            Tap("HomeBtn");
            Player.Run(2f);
            Assert.Equal(0, Y(), 1);
        }

        [Fact]
        public void TheViewComesBackAfterARoomAndLooksAtAQuestLocation()
        {
            Map();
            Tap("HomeBtn");
            Player.Run(2f);
            Player.Drag(new Vector3(0, -3), new Vector3(0, 1));
            float y = Y();
            // Playing a room and reloading the map must restore the y reached by the drag. Loading
            // the map at level 16 instead centres the camera on LocationPositions[1].
            Room<Stage1Script>(1);
            Player.LoadScene("MapScene");
            Player.Run(2f);
            Assert.True(y < -3);
            Assert.Equal(y, Y(), 1);
            Map(16);
            Player.Run(2f);
            Assert.Equal(Example.Map.LocationPositions[1].y, Y(), 1);
        }

        [Fact]
        public void BackKeyClosesThePopupOrOffersToQuit()
        {
            var map = Map();
            Tap("SettingsBtn");
            // The first back press only closes settings and does not open the exit popup. The
            // second back press opens it, and Yes requests a quit.
            Player.PressBack();
            Player.Run(0.5f);
            Assert.False(Shown(map.SettingsPopup) || Shown(map.ExitPopup));
            Player.PressBack();
            Player.Run(0.5f);
            Assert.True(Shown(map.ExitPopup));
            Tap("YesBtn");
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void MoneyBarFollowsTheBalanceAndOpensTheOneCoinShop()
        {
            var map = Map();
            // The bar starts at 50. After Give(10) it reads 60 with no frames run, so the text
            // follows the balance right away.
            Assert.Equal("50", Text("MoneyText"));
            Engine.Money.Give(10);
            Assert.Equal("60", Text("MoneyText"));
            Tap("MoneyBar");
            var shop = Engine.CoinShopPopup;
            Assert.True(Shown(shop) && shop == map.ShopPopUp);
            Room<Stage1Script>(1);
            map = Map();
            // After a room and a reload, the new map has no ShopPopUp of its own, while the engine
            // still holds the same shop object.
            Assert.True(map.ShopPopUp == null && shop != null && Engine.CoinShopPopup == shop);
        }

        [Fact]
        public void FirstMapVisitPlaysTheCloudOpening()
        {
            // Reflection sets the private static first-load flag, so this map load plays the cloud
            // opening again.
            typeof(MapView).GetField("isFirstLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            var map = Map();
            Player.Run(1.7f);
            // After 1.7 s the cloud halves rest at x = 5 and x = -5 within 0.005, and the
            // transition sound has played. The preloader is inactive on the next load because the
            // flag has been used.
            Assert.Equal(5, Find("Preloader/upper").transform.localPosition.x, 2);
            Assert.Equal(-5, Find("Preloader/lower").transform.localPosition.x, 2);
            Assert.Contains(Player.PlayedSounds, c => c.name == "CloudTransition");
            Assert.False(Map().Preloader.activeSelf);
        }

        [Fact]
        public void SettingsSwitchAreSavedWhenThePopupClosesAndApplyAfterARestart()
        {
            Map();
            Tap("SettingsBtn");
            // Each of the three switches is toggled off, and the language button moves the texts
            // to Russian.
            foreach (var name in new[] { "SoundSwitcher", "MusicSwitcher", "NotificationsSwitcher", "LanguageBtn" })
                Tap(name);
            Assert.True(Music().mute);
            Assert.Equal("Настройки", Text("SettingsPopup/Content/Title"));
            Tap("SettingsPopup/Content/CloseBtn");
            // Setup followed by an English system language acts as a restart. The settings and the
            // Russian language saved when the popup closed must win over the system language.
            Scenes.Setup();
            Player.SystemLanguage = SystemLanguage.English;
            Map();
            var settings = Engine.Settings;
            Assert.False(settings.Sounds || settings.Music || settings.Notifications);
            Assert.True(Music().mute);
            Assert.Equal("ru", SmartLocalization.LanguageManager.Instance.LoadedLanguage);
            Tap("SettingsBtn");
            Assert.Equal("Музыка", Text("MusicText"));
        }

        [Fact]
        public void RatePopupShowsAfterAListedLevelUntilTheGameIsRated()
        {
            // After level 5 the rate popup appears, and Later closes it. After level 10, on the
            // WP8 platform, it appears again. Rate opens exactly one URL and sets IsRated, after
            // which level 20 shows no popup.
            Map(5);
            Assert.True(Shown(Pass(5)));
            Tap("LaterBtn");
            Assert.False(Shown(Camera.main.GetComponent<MapView>().RatePopup));
            Player.Platform = RuntimePlatform.WP8Player;
            Assert.True(Shown(Pass(10)));
            Tap("RateBtn");
            Assert.Contains("play.google.com", Player.OpenedUrls.Single());
            Assert.True(Engine.IsRated);
            Assert.False(Shown(Pass(20)));
        }

        /// <summary>
        /// Plays a Stage1Script room at the level, leaves it through its door back to the map and
        /// returns the map's rate popup.
        /// </summary>
        private static RatePopup Pass(int level)
        {
            Room<Stage1Script>(level);
            Player.Tap("Door");
            PassThroughDoor();
            Player.Run(0.5f);
            return Camera.main.GetComponent<MapView>().RatePopup;
        }
    }
}
