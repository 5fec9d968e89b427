// The engine's part for the map scene (MapScene): the locations with their level doors, the houses,
// the popups and the cameras that MapView and the map's tutorials look up.
//
// Layout: the main camera (moved by the CameraDirector) shows the map on the default layer; the UI
// camera, in front of it at the same place, shows the HUD and the popups on the UI layer and never
// moves. Home (y = 0) is the top of the map: the home town and the first location; the other
// locations lie further down.
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the map scene in code and wires each built object into a field of MapView or of a
    /// popup script, so the scripts find their parts without searching. Scene is the single entry
    /// point and calls the private helpers in a fixed order. The location views are cached in a
    /// static array, so they outlive a single scene build.
    /// </summary>
    public static class Map
    {
        /// <summary>
        /// The main camera's mask clears this bit and the UI camera's mask keeps only it. With 5
        /// the bit is 1 &lt;&lt; 5 = 32, so each object is drawn by exactly one of the two cameras.
        /// </summary>
        public const int UILayer = 5;
        /// <summary>
        /// Height of the scrollable content in world units. Scene centres the content collider at
        /// CameraHeight / 2 - 16, so its top edge lands at CameraHeight / 2, the top of the view at
        /// y = 0. Its bottom edge lies 32 units below that.
        /// </summary>
        public const float MapHeight = 32f;
        /// <summary>
        /// Passed to RatePopup.ShowInLevels when the rate popup is built.
        /// </summary>
        public static readonly int[] RateLevels = { 5, 10, 20, 30, 45 };

        /// <summary>Where the locations lie: Loc1 beside the home town, the others further down.</summary>
        public static readonly Vector2[] LocationPositions = { new Vector2(1f, 1.2f), new Vector2(-1.2f, -6f), new Vector2(1f, -12f), new Vector2(-1f, -18f), new Vector2(0.8f, -23f) };

        /// <summary>
        /// Indexed by location index, in parallel with LocationPositions, and read for indices 0 to
        /// 4. Loc1 gets an empty quest id. Loc5 gets the literal "ComingSoon" instead of a quest
        /// id.
        /// </summary>
        public static readonly string[] UnlockQuests = { string.Empty, QuestsHelper.OPEN_LOCATION2_PART2, QuestsHelper.OPEN_LOCATION3_PART4, QuestsHelper.OPEN_LOCATION4_PART4, "ComingSoon" };

        /// <summary>
        /// Lazily allocated with four slots, one per location that has a view. Loc5 is given no
        /// view, so its slot is never requested through Location.
        /// </summary>
        private static GameObject[] locationViews;

        /// <summary>
        /// Only stores a factory under "MapScene". The lambda builds nothing until the player asks
        /// for that scene.
        /// </summary>
        public static void Register()
        {
            Player.RegisterScene("MapScene", () => Scene());
        }

        /// <summary>Builds the whole map scene and gives its view.</summary>
        public static MapView Scene()
        {
            // Creates the main camera, its raycaster, the event system and the MapView component
            // that the rest of this method fills in.
            var view = Build.Camera<MapView>();
            // Draws every layer except the UI layer, so the HUD and popups are not drawn a second
            // time by the scrolling camera.
            view.GetComponent<Camera>().cullingMask = ~(1 << UILayer);
            // The UI camera is a separate object and is not handed to the CameraDirector. Its
            // position therefore stays fixed while the main camera scrolls.
            var ui = new GameObject("UICamera");
            ui.transform.position = new Vector3(0, 0, -10);
            view.UICamera = ui.AddComponent<Camera>();
            view.UICamera.orthographicSize = BaseView.OrthographicSize;
            // A higher depth makes this camera render after the main camera, so the UI layer
            // appears on top of the map.
            view.UICamera.depth = 1;
            view.UICamera.cullingMask = 1 << UILayer;
            // Gives the UI camera its own raycaster, so touches can reach objects that only this
            // camera draws.
            ui.AddComponent<SpriteRaycaster>();

            var map = Build.Obj("Map");
            var background = Build.Sprite("Background", map);
            // Order -10 places the map background behind the town, location and quest sprites,
            // which keep the default order 0.
            background.GetComponent<SpriteRenderer>().sortingOrder = -10;
            // The background's collider serves as the content bounds that the camera director
            // scrolls within, as well as a touch surface.
            var content = background.AddComponent<BoxCollider2D>();
            content.size = new Vector2(BaseView.CameraWidth, MapHeight);
            content.center = new Vector2(0, BaseView.CameraHeight / 2 - MapHeight / 2);
            // The director needs the main camera's object and the content bounds. It must exist
            // before the scroll adapter below is pointed at it.
            view.CameraDirector = Director(view.gameObject, content);
            // The scroll adapter on the map forwards to the director, set in the line just above.
            map.AddComponent<ScrollAdapter>().ScrollableObject = view.CameraDirector;

            var town = Build.Obj("HomeTown", map);
            // Both town buttons use 1-unit colliders, twice the default size of 0.5.
            Build.Trigger<ButtonScript>("FortuneWheel", "OnFortuneWheelClick", town, -0.6f, -1.4f, size: 1f);
            Build.Trigger<ButtonScript>("Mini Games House", "OnMiniGamesClick", town, 1.5f, -2.1f, size: 1f);
            Build.Sprite("Sign", town, -1.5f, 0.5f).AddComponent<TextureLocalization>().Name = "town_sign";

            var locations = Build.Obj("Locations", map);
            // The array length and the loop bound must stay within the five entries of
            // LocationPositions and UnlockQuests.
            view.Locations = new LocationPreview[5];
            for (int i = 0; i < 5; i++)
                view.Locations[i] = Location(i, locations);
            // The quest marker below Loc1 carries the first part of the location 2 quest. Its
            // clicks go to the scene's view, since no recipient is given.
            var quest = Build.With<QuestPreview>("QuestPreview", map, 0.5f, -5.5f);
            quest.QuestId = QuestsHelper.OPEN_LOCATION2_PART1;
            quest.OnClick = "OnQuestClick";
            var indicator = Build.Obj("Indicator", quest.gameObject);
            Build.Sprite("InProgress", indicator);
            Build.Sprite("Completed", indicator);

            // Everything under this root is moved to the UI layer at the end of Scene.
            var root = Build.Obj("UI");
            // Hud must run before Popups, because Popups finds HUD/FBMessagesBtn under this root.
            Hud(view, root);
            Popups(view, root);
            view.Preloader = Build.Obj("Preloader", root);
            // The blank sprite is 1 unit square, so each half is 6 by 4 units. At y = ±2 the two
            // halves together cover 6 by 8 units, from y = -4 to y = 4.
            Build.Sprite("upper", view.Preloader, 0, 2f).transform.localScale = new Vector3(6, 4, 1);
            Build.Sprite("lower", view.Preloader, 0, -2f).transform.localScale = new Vector3(6, 4, 1);
            // Runs after the HUD, the popups and the preloader exist, because OnUILayer only
            // reaches children that already exist.
            OnUILayer(root);
            // The coin shop is built outside the UI root, so it and its ShopItem object are moved
            // to the UI layer one at a time.
            view.ShopPopUp = Shops.Coins();
            OnUILayer(view.ShopPopUp.gameObject);
            OnUILayer(view.ShopPopUp.ShopItem);
            return view;
        }

        /// <summary>The camera director: scrolls vertically within the map with elastic edges and inertia.</summary>
        private static CameraDirector Director(GameObject camera, BoxCollider2D content)
        {
            // The SmoothTranslate and CameraDirector components share this one object.
            var go = Build.Obj("CameraDirector");
            go.AddComponent<SmoothTranslate>();
            var viewBounds = go.AddComponent<BoxCollider2D>();
            viewBounds.size = new Vector2(BaseView.CameraWidth, BaseView.CameraHeight);
            // This collider only describes the view's size for the director. Disabling it keeps it
            // out of physics and raycast hits.
            viewBounds.enabled = false;
            var director = go.AddComponent<CameraDirector>();
            director.CameraObject = camera;
            director.ContentBounds = content;
            director.ViewBounds = viewBounds;
            // Only vertical scrolling is allowed, which matches a map laid out from top to bottom.
            director.HorizontalScroll = false;
            director.InvertAxis = false;
            return director;
        }

        /// <summary>
        /// Builds location index + 1: index 0 becomes Loc1 at LocationPositions[0], with a 1.2-unit
        /// collider.
        /// </summary>
        private static LocationPreview Location(int index, GameObject parent)
        {
            var p = LocationPositions[index];
            var location = Build.With<LocationPreview>("Loc" + (index + 1), parent, p.x, p.y, 1.2f);
            location.OnClick = "OnLocationClick";
            location.LocationNameId = "Loc" + (index + 1);
            location.UnlockQuestId = UnlockQuests[index];
            // Only Loc1 to Loc4 get a level view. Loc5 gets null.
            location.LocationView = index < 4 ? LocationView(index) : null;
            // The locked and unlocked visuals are both created active under the location object.
            location.LockedView = Build.Obj("Locked", location.gameObject);
            Build.Sprite("Shade", location.LockedView);
            Build.Sprite("Icon", Build.Obj("Lock", location.LockedView));
            location.UnlockedView = Build.Sprite("Unlocked", location.gameObject);
            location.Highlight = Build.Sprite("Highlight", location.gameObject);
            // The highlight starts hidden.
            location.Highlight.SetActive(false);
            return location;
        }

        /// <summary>A location's view that its popup shows: the doors of its 15 levels, door 1 at the bottom left.</summary>
        public static GameObject LocationView(int index)
        {
            // Builds the view for an index only on its first request. Later calls, including calls
            // from later scene builds, return the cached object.
            if (locationViews == null || locationViews[index] == null)
            {
                if (locationViews == null) locationViews = new GameObject[4];
                locationViews[index] = Player.Asset(() =>
                {
                    var go = Build.Obj("Location" + (index + 1) + "View");
                    go.AddComponent<LocationView>();
                    for (int k = 0; k < 15; k++)
                    {
                        // The door number is index * 15 + k + 1, so Loc2's first door is
                        // LevelDoor16. Doors sit in 3 columns at x = -1.5, 0, 1.5 and 5 rows from
                        // y = -3.2 upward, 1.3 apart. For k = 14 this gives column 2 and row 4, so
                        // x = 1.5 and y = 2.0, the top right corner.
                        var door = Build.Trigger<ButtonScript>("LevelDoor" + (index * 15 + k + 1), "OpenLevel", go, -1.5f + (k % 3) * 1.5f, -3.2f + (k / 3) * 1.3f, size: 0.9f).gameObject;
                        var levelDoor = door.AddComponent<LevelDoor>();
                        levelDoor.LevelNumber = index * 15 + k + 1;
                        levelDoor.LockObject = Build.Sprite("Lock", door);
                        levelDoor.KeyObject = Build.Sprite("Key", door);
                    }
                    // The view is built outside the map's UI root, so it is put on the UI layer
                    // here, after all its doors exist.
                    OnUILayer(go);
                    return go;
                });
            }
            return locationViews[index];
        }

        private static void Hud(MapView view, GameObject root)
        {
            var hud = Build.Obj("HUD", root);
            // The money bar sends OnMoneyClick to itself rather than to the view, so
            // MoneyBarScript handles the tap.
            var bar = Build.Click("MoneyBar", "OnMoneyClick", hud, 0.9f, 3.5f, size: 0.6f);
            bar.GetComponent<ClickTrigger>().CallRecipient = bar;
            bar.AddComponent<MoneyBarScript>().MoneyText = Build.Text("MoneyText", bar);
            // The other HUD buttons have no recipient, so their events go to the scene's view.
            Build.Click("SettingsBtn", "OnSettingsClick", hud, 2f, 3.5f);
            Build.Click("HomeBtn", "BackToHome", hud, -2f, 3.5f);
            Build.Click("FBHelpBtn", "OnFBHelpClick", hud, -2f, 2.7f);
            // The mailbox keeps its badge and count text as fields. FBMessagesPopup later finds
            // this button through the path HUD/FBMessagesBtn.
            var mailbox = Build.Click("FBMessagesBtn", "OnFBMessagesClick", hud, -1f, 3.5f).AddComponent<FBMailboxBtn>();
            mailbox.MessagesBadge = Build.Sprite("Badge", mailbox.gameObject, 0.2f, 0.2f);
            mailbox.MessagesCount = Build.Text("Count", mailbox.MessagesBadge);
            // Drawn under the popups' backgrounds, so an open popup takes the touches over the HUD.
            foreach (var renderer in hud.GetComponentsInChildren<SpriteRenderer>(true)) renderer.sortingOrder = -2;
        }

        private static void Popups(MapView view, GameObject root)
        {
            // Closing the location popup is handled by the view through HideLocationPopup, not by
            // a ClosePopupButton.
            view.LocationPopup = Popup<LocationPopup>("LocationPopup", root);
            Build.Click("CloseBtn", "HideLocationPopup", Content(view.LocationPopup), 2f, 3.6f);

            view.LockedLocationPopUp = Popup<LockedLocationPopup>("LockedLocationPopup", root);
            // The locked location popup has two alternative bodies: a quest limit view with quest
            // and unlock buttons, and a levels limit view with a description.
            var content = Content(view.LockedLocationPopUp);
            var title = Build.Obj("Title", content, 0, 2.5f);
            Build.Text("LocationName", title);
            Build.Text("IsLocked", title, 0, -0.5f);
            var questView = Build.Obj("QuestLimitView", content);
            Build.Text("Description", questView, 0, 1f);
            Build.Text("Label", Build.Click("QuestBtn", "OnBeginQuestClick", questView, -1f, -1.5f, size: 0.8f));
            Build.Click("UnlockBtn", "OnUnlockNowLocationClick", questView, 1f, -1.5f, size: 0.8f);
            Build.Text("Description", Build.Obj("LevelsLimitView", content), 0, 1f);
            Close(content);

            // These three popups share one layout, a localized text and a close button. The exit
            // popup adds a Quit button on top of that.
            view.LockedHousePopup = TextPopup("LockedHousePopup", "Popup.LockedHouse", root);
            view.ComingSoonPopup = TextPopup("ComingSoonPopup", "Popup.ComingSoon", root);
            view.ExitPopup = TextPopup("ExitPopup", "Popup.Exit", root);
            Build.Click("YesBtn", "Quit", Content(view.ExitPopup), -1f, -1.5f, size: 0.8f);

            view.QuestPopup = QuestPopup(root);
            view.QuestRewardPopup = Popup<QuestRewardPopup>("QuestRewardPopup", root);
            content = Content(view.QuestRewardPopup);
            // The item reward and the money reward sit at the same spot, and so do the continue
            // and open-location buttons.
            view.QuestRewardPopup.ItemRewardView = Build.Sprite("ItemReward", content, 0, 1f).GetComponent<SpriteRenderer>();
            view.QuestRewardPopup.MoneyRewardView = Build.Obj("MoneyReward", content, 0, 1f);
            view.QuestRewardPopup.MoneyRewardValue = Build.Text("Value", view.QuestRewardPopup.MoneyRewardView);
            view.QuestRewardPopup.ContinueBtn = Build.Click("ContinueBtn", "OnNextQuestClick", content, 0, -1.5f, size: 0.8f);
            view.QuestRewardPopup.OpenLocationBtn = Build.Click("OpenLocationBtn", "OnUnlockLocationClick", content, 0, -1.5f, size: 0.8f);

            view.QuestWaitingPopup = Popup<QuestWaitingPopup>("QuestWaitingPopup", root);
            content = Content(view.QuestWaitingPopup);
            // The waiting popup shows a countdown and a pay-to-start button with its price.
            view.QuestWaitingPopup.Timer = Timer(content, 0, 1f);
            Countable("Price", Build.Click("PlayNowBtn", "OnStartNowQuestClick", content, 0, -1.5f, size: 0.8f));
            Close(content);

            view.MiniGamesPopup = MiniGamesPopup(root);
            view.SettingsPopup = SettingsPopup(root);
            view.FBHelpPopup = FBHelpPopup(root);
            // The messages popup links to the help popup, used for invites, and to the HUD's
            // mailbox button. Both must already exist when this line runs.
            view.FBMessagesPopup = FBMessagesPopup(root, (FacebookHelpPopup)view.FBHelpPopup, root.transform.Find("HUD/FBMessagesBtn").GetComponent<FBMailboxBtn>());
            view.RatePopup = RatePopup(root);
        }

        /// <summary>A popup on the UI: its background sits over the HUD and under its buttons.</summary>
        private static T Popup<T>(string name, GameObject parent) where T : Popup
        {
            // Build.Popup creates the popup inactive, since active defaults to false.
            var popup = Build.Popup<T>(name, parent);
            // Order -1 keeps the popup's dark background above the HUD at -2 and below its own
            // buttons at 0. While a popup is open, its full-screen collider takes the touches.
            popup.transform.Find("Background").GetComponent<SpriteRenderer>().sortingOrder = -1;
            return popup;
        }

        private static GameObject Content(Component popup)
        {
            // Relies on the Content child that Build.Popup creates.
            return popup.transform.Find("Content").gameObject;
        }

        private static void Close(GameObject content)
        {
            // The close button carries no event name; the ClosePopupButton component acts on its
            // own.
            Build.Trigger<ClosePopupButton>("CloseBtn", string.Empty, content, 2f, 3f);
        }

        private static Popup TextPopup(string name, string textKey, GameObject parent)
        {
            var popup = Popup<Popup>(name, parent);
            // The text is localized by key, for example "Popup.Exit".
            Build.Text("Text", Content(popup), 0, 1f).gameObject.AddComponent<TextLocalization>().Name = textKey;
            Close(Content(popup));
            return popup;
        }

        private static TypogenicTimeView Timer(GameObject parent, float x, float y)
        {
            return Build.Text("Timer", parent, x, y).gameObject.AddComponent<TypogenicTimeView>();
        }

        /// <summary>An amount with its icon: AmountText and ItemSprite children.</summary>
        private static CountableItem Countable(string name, GameObject parent, float x = 0, float y = 0)
        {
            // The amount text and the icon are found by their names, AmountText and ItemSprite.
            var item = Build.Obj(name, parent, x, y).AddComponent<CountableItem>();
            Build.Text("AmountText", item.gameObject);
            Build.Sprite("ItemSprite", item.gameObject);
            // The component's sprite field starts as the shared blank sprite.
            item.ItemSprite = Build.Blank;
            return item;
        }

        private static QuestPopup QuestPopup(GameObject parent)
        {
            // The completed view and the in-progress view are both created active under the
            // content.
            var popup = Popup<QuestPopup>("QuestPopup", parent);
            var content = Content(popup);
            popup.Title = Build.Text("Title", content, 0, 2.5f);
            popup.Description = Build.Text("Description", content, 0, 1.8f);
            popup.ItemSprite = Build.Sprite("Item", content, -1f, 0.5f).GetComponent<SpriteRenderer>();
            popup.GoalValue = Build.Text("Goal", content, -1f, -0.2f);
            popup.RewardSprite = Build.Sprite("Reward", content, 1f, 0.5f).GetComponent<SpriteRenderer>();
            popup.RewardValue = Build.Text("RewardValue", content, 1f, -0.2f);
            popup.CompletedView = Build.Obj("CompletedView", content);
            Build.Click("CompleteBtn", "OnCompleteQuestClick", popup.CompletedView, 0, -1.5f, size: 0.8f);
            popup.InProgressView = Build.Obj("InProgressView", content);
            Build.Text("Text", popup.InProgressView, 0, -1.5f);
            Close(content);
            return popup;
        }

        /// <summary>The inn's popup: a preview of each minigame with its play button (ready or on cooldown).</summary>
        private static Popup MiniGamesPopup(GameObject parent)
        {
            // The three previews are placed 1.6 units apart, at y = 1, -0.6 and -2.2.
            var popup = Popup<Popup>("MiniGamesPopup", parent);
            var content = Content(popup);
            MiniGamePreview(content, "StackCardsPreview", MiniGamesManager.MiniGameType.CardStack, 1f);
            MiniGamePreview(content, "LockPickingPreview", MiniGamesManager.MiniGameType.LockPicking, -0.6f);
            MiniGamePreview(content, "CardMovePreview", MiniGamesManager.MiniGameType.CardMove, -2.2f);
            Close(content);
            return popup;
        }

        private static void MiniGamePreview(GameObject content, string name, MiniGamesManager.MiniGameType type, float y)
        {
            var go = Build.Obj(name, content, 0, y);
            var preview = go.AddComponent<MiniGamePreview>();
            preview.miniGameType = type;
            preview.IconView = Build.Sprite("Icon", go, -1.5f).GetComponent<SpriteRenderer>();
            preview.NameView = Build.Text("Name", go, -0.3f, 0.4f);
            preview.LevelView = Build.Text("Level", go, -0.3f, 0f);
            preview.RewardView = Countable("Reward", go, -0.3f, -0.4f);
            preview.CompleteView = Build.Sprite("Complete", go, 0.7f);
            preview.CompleteView.SetActive(false);
            var play = Build.Obj("PlayBtn", go, 0.7f, 0.1f);
            // Both play states share the PlayBtn position and send their events to the preview's
            // own object, so MiniGamePreview handles them.
            preview.ReadyView = Build.Click("ReadyState", "OnPlayClick", play, recipient: go, size: 0.7f);
            preview.OnCooldownView = Build.Click("CooldownState", "OnPaidPlayClick", play, recipient: go, size: 0.7f);
            // The price and the countdown are children of the cooldown state, so they hide and
            // show together with it.
            preview.PriceView = Countable("Price", preview.OnCooldownView);
            preview.CountdownView = Timer(preview.OnCooldownView, 0, -0.4f);
            // The cooldown and ready states start hidden, like the completion mark.
            preview.OnCooldownView.SetActive(false);
            preview.ReadyView.SetActive(false);
        }

        private static SettingsPopup SettingsPopup(GameObject parent)
        {
            var popup = Popup<SettingsPopup>("SettingsPopup", parent);
            var content = Content(popup);
            Build.Text("Title", content, 0, 3f).gameObject.AddComponent<TextLocalization>().Name = "Popup.Settings.Title";
            // Each switcher sends OnSettingClick to the popup with its own tag, so the popup can
            // tell sound, music and notifications apart.
            popup.SoundSwitcher = Switcher("Sound", "sound", content, 1.8f, popup.gameObject);
            popup.MusicSwitcher = Switcher("Music", "music", content, 0.8f, popup.gameObject);
            popup.NotificationSwitcher = Switcher("Notifications", "notification", content, -0.2f, popup.gameObject);
            Build.Text("LanguageText", content, -1f, -1.2f).gameObject.AddComponent<TextLocalization>().Name = "Popup.Settings.Language";
            // The language button uses the same event with the tag "language" and a 0.6-unit
            // collider.
            popup.LanguageSwitcher = Build.Trigger<LocalizationBtn>("LanguageBtn", "OnSettingClick", content, 1f, -1.2f, "language", popup.gameObject, 0.6f);
            popup.LanguageSwitcher.En = Build.Blank;
            // The Russian sprite gets its own texture, so it is a different object from the shared
            // blank used for English.
            popup.LanguageSwitcher.Ru = UnityEngine.Sprite.Create(new Texture2D(100, 100) { name = "ru" }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f);
            popup.RestoreButton = Build.Click("RestoreBtn", "OnRestorePurchases", content, 0, -2.4f, size: 0.6f);
            Close(content);
            return popup;
        }

        /// <summary>
        /// For example, name "Sound" gives a SoundText label with the key "Popup.Settings.Sound"
        /// and a SoundSwitcher at height y.
        /// </summary>
        private static SettingsSwitcher Switcher(string name, string tag, GameObject content, float y, GameObject popup)
        {
            Build.Text(name + "Text", content, -1f, y).gameObject.AddComponent<TextLocalization>().Name = "Popup.Settings." + name;
            var switcher = Build.With<SettingsSwitcher>(name + "Switcher", content, 1f, y, 0.6f);
            switcher.OnClick = "OnSettingClick";
            switcher.Tag = tag;
            switcher.CallRecipient = popup;
            // The slider starts offset along x by the switcher's SwitchOffset.
            switcher.Slider = Build.Sprite("Slider", switcher.gameObject, switcher.SwitchOffset);
            return switcher;
        }

        private static FacebookHelpPopup FBHelpPopup(GameObject parent)
        {
            var popup = Popup<FacebookHelpPopup>("FBHelpPopup", parent);
            var content = Content(popup);
            // The tabs send OnTabClick to the popup, using the tags "all" and "app".
            Build.Click("AllTab", "OnTabClick", content, -1f, 3f, "all", popup.gameObject);
            Build.Click("AppTab", "OnTabClick", content, 1f, 3f, "app", popup.gameObject);
            popup.AllFriendsLayout = FriendsTab("AllFriends", content, -1f);
            popup.AppFriendsLayout = FriendsTab("AppFriends", content, 1f);
            // FriendsTab returns the list, so the tab page is the list's parent.
            popup.AllFriendsTab = popup.AllFriendsLayout.transform.parent.gameObject;
            popup.AppFriendsTab = popup.AppFriendsLayout.transform.parent.gameObject;
            // Only the all-friends page starts visible.
            popup.AppFriendsTab.SetActive(false);
            popup.LoadingView = Build.Sprite("Loading", content);
            popup.LoadingView.SetActive(false);
            popup.ConnectView = Build.Obj("ConnectView", content);
            Build.Click("ConnectBtn", "OnConnectClick", popup.ConnectView, 0, 0, recipient: popup.gameObject);
            // The friend entry template is built outside the UI root, so it puts itself on the UI
            // layer. Its Active button sends OnClick to the entry itself.
            popup.FriendViewSample = Player.Asset(() =>
            {
                var go = Build.Obj("Friend");
                var friend = go.AddComponent<FBProfileListView>();
                friend.ActiveView = Build.Click("Active", "OnClick", go, recipient: go);
                friend.InactiveView = Build.Sprite("Inactive", go);
                friend.ImageView = Build.Sprite("Image", friend.ActiveView, -1f).GetComponent<SpriteRenderer>();
                friend.NameView = Build.Text("Name", friend.ActiveView);
                friend.SelectView = Build.Sprite("Tick", friend.ActiveView, 1f);
                OnUILayer(go);
                return go;
            });
            popup.SelectAllTick = Build.Sprite("Tick", Build.Click("SelectAllBtn", "OnSelectAllBtnClick", content, -1f, -2.5f, recipient: popup.gameObject));
            Build.Click("SendBtn", "OnSendBtnClick", content, 1f, -2.5f, recipient: popup.gameObject);
            Close(content);
            return popup;
        }

        /// <summary>A tab's page, shown while the tab is selected: its mark under the tab's button and the list of its friends.</summary>
        private static GameObject FriendsTab(string name, GameObject content, float x)
        {
            var page = Build.Obj(name + "Tab", content);
            // The Selected mark sits at the tab button's x and at y = 3, the same height as the
            // button.
            Build.Sprite("Selected", page, x, 3f);
            return List(name, page, new Vector2(3f, 0.7f));
        }

        /// <summary>A list that lays out its entries in a column from its top, one cell apart.</summary>
        private static GameObject List(string name, GameObject parent, Vector2 cell)
        {
            // GridLayoutGroup needs a RectTransform, so the object is created with one instead of
            // going through Build.Obj.
            var list = new GameObject(name, typeof(RectTransform));
            list.transform.SetParent(parent.transform, false);
            list.transform.localPosition = new Vector3(0, 1.5f, 0);
            list.AddComponent<GridLayoutGroup>().cellSize = cell;
            return list;
        }

        private static FBMessagesPopup FBMessagesPopup(GameObject parent, FacebookHelpPopup invite, FBMailboxBtn mailbox)
        {
            var popup = Popup<FBMessagesPopup>("FBMessagesPopup", parent);
            var content = Content(popup);
            // Links the popup and the mailbox button to each other in both directions.
            popup.MailboxBtn = mailbox;
            mailbox.MessagesPopup = popup;
            popup.InvitePopup = invite;
            popup.ConnectView = Build.Obj("ConnectView", content);
            Build.Click("ConnectBtn", "OnConnectClick", popup.ConnectView, 0, 0, recipient: popup.gameObject);
            popup.LoadingView = Build.Sprite("Loading", content);
            popup.LoadingView.SetActive(false);
            popup.NoMessagesView = Build.Text("NoMessages", content).gameObject;
            popup.NoMessagesView.SetActive(false);
            // Message entries are laid out in 4 by 0.9 cells.
            popup.MessagesView = List("Messages", content, new Vector2(4f, 0.9f));
            popup.GiftMessageSample = MessageSample("GiftMessage");
            popup.RequestMessageSample = MessageSample("RequestMessage");
            popup.SelectAllTick = Build.Sprite("Tick", Build.Click("SelectAllBtn", "OnSelectAllClick", content, -1.5f, -3.2f, recipient: popup.gameObject));
            Build.Click("AcceptBtn", "OnAcceptClick", content, 0, -3.2f, recipient: popup.gameObject);
            Build.Click("InviteBtn", "OnInviteClick", content, 1.5f, -3.2f, recipient: popup.gameObject);
            Close(content);
            return popup;
        }

        private static GameObject MessageSample(string name)
        {
            return Player.Asset(() =>
            {
                // Each template sends its clicks to itself, so FBMessageView receives OnClick.
                // Like the friend template, it is moved to the UI layer on its own.
                var go = Build.Click(name, "OnClick", size: 0.8f);
                go.GetComponent<ClickTrigger>().CallRecipient = go;
                var message = go.AddComponent<FBMessageView>();
                message.ProfileImageView = Build.Sprite("Profile", go, -1.5f).GetComponent<SpriteRenderer>();
                message.ItemImageView = Build.Sprite("Item", go, 1.5f).GetComponent<SpriteRenderer>();
                message.MessageView = Build.Text("Message", go);
                message.SelectView = Build.Sprite("Tick", go, 2f);
                OnUILayer(go);
                return go;
            });
        }

        /// <summary>The rate popup: rate opens the store; "later", a direct child of the popup, closes it.</summary>
        private static RatePopup RatePopup(GameObject parent)
        {
            var popup = Popup<RatePopup>("RatePopup", parent);
            // Uses the shared RateLevels array itself, not a copy.
            popup.ShowInLevels = RateLevels;
            Build.Text("Text", Content(popup), 0, 1f).gameObject.AddComponent<TextLocalization>().Name = "Popup.Rate";
            Build.Click("RateBtn", "OnRateClick", Content(popup), 0, -1f, recipient: popup.gameObject, size: 0.8f);
            var later = Build.Click("LaterBtn", "OnTouchDown", popup.gameObject, 0, -2.5f, size: 0.8f);
            // The later button sends OnTouchDown to itself, where the OnCancelRateClick component
            // handles it.
            later.GetComponent<ClickTrigger>().CallRecipient = later;
            later.AddComponent<OnCancelRateClick>();
            return popup;
        }

        /// <summary>Puts the object and all below it on the UI layer, which the map's UI camera draws.</summary>
        public static void OnUILayer(GameObject go)
        {
            // Recurses depth-first through every current descendant. Objects added afterwards keep
            // their own layer.
            go.layer = UILayer;
            foreach (Transform child in go.transform) OnUILayer(child.gameObject);
        }
    }
}
