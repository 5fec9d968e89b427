// The engine's part for the rooms: the objects every room scene holds (camera with the room's
// script, event system, the inventory bar with its hint panel, popups and shops, the door and the
// "UserInteractions" root), and the scene of room 1.
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class Rooms
    {
        /// <summary>Builds a room: the camera with script T, the inventory, and a door that sends OnDoorClick.</summary>
        public static T Room<T>() where T : GameView
        {
            // Creates the main camera carrying script T, which the returned view is.
            var view = Build.Camera<T>();
            Inventory();
            // The door is the room's only tappable object at first, and tapping it sends
            // OnDoorClick to the view.
            view.Door = Build.Click("Door", "OnDoorClick", null, 0, 1, size: 1.5f);
            view.DoorOpenedSprite = Build.Blank;
            // Created empty and last; Interactions finds it by name, so it exists only once a room
            // is built.
            Build.Obj("UserInteractions");
            return view;
        }

        /// <summary>The UserInteractions root, where a room's tappable objects live.</summary>
        public static GameObject Interactions { get { return GameObject.Find("UserInteractions"); } }

        public static void Register()
        {
            Player.RegisterScene("Stage1Scene", () =>
            {
                // The tutorial sits on the camera object beside Stage1Script, where Program looks
                // for it.
                Room<Stage1Script>().gameObject.AddComponent<Stage1Tutorial>();
            });
        }

        public static Inventory Inventory()
        {
            // At y -3.5, near the bottom of the 8-unit-high view whose half-height is 4.
            var root = Build.Obj("Inventory", null, 0, -3.5f);
            var inventory = root.AddComponent<Inventory>();
            inventory.LevelNumberText = Build.Text("LevelNumber", root, -2f);

            var slots = Build.Obj("Slots", root);
            for (int i = 1; i <= 3; i++)
            {
                // Slots sit at x -1, 0 and 1 for i = 1 to 3. Their clicks go to the Inventory
                // root, not to the Slots parent.
                var slot = Build.Click("Slot" + i, "OnSlotClick", slots, i - 2, 0, recipient: root, size: 0.7f);
                slot.AddComponent<InventorySlot>();
                // Both children start hidden.
                Build.Sprite("container", slot).SetActive(false);
                Build.Sprite("highlight", slot).SetActive(false);
            }
            Build.Click("PauseBtn", "OnPauseClick", root, 2f, 0, recipient: root);
            Build.Click("RestartBtn", "OnRestartClick", root, 2f, 0.6f, recipient: root);

            inventory.OpenHelpBtn = Build.Click("open", "OnHelpClick", Build.Obj("HelpButton", root, -1.4f, 0.6f), recipient: root);
            inventory.OpenHelpBtn.AddComponent<TileScript>().TileTexture = Resources.Load<Texture2D>("help_button");
            inventory.panel = Build.Obj("panel", root, 0, 0.121f);
            // Hidden until shown; the close button and the four hint buttons live inside it.
            inventory.panel.SetActive(false);
            inventory.CloseHelpBtn = Build.Sprite("CloseHelpBtn", inventory.panel, -1.4f, 0.5f);
            // The hint buttons are one unit apart, at x -1.5, -0.5, 0.5 and 1.5.
            inventory.guideButton = HintButton("GuideBtn", "OnGuideClick", inventory.panel, -1.5f);
            inventory.passButton = HintButton("PassBtn", "OnPassClick", inventory.panel, -0.5f);
            inventory.flashlightButton = HintButton("FlashlightBtn", "OnFlashlightClick", inventory.panel, 0.5f);
            inventory.codelightButton = HintButton("CodelightBtn", "OnCodelightClick", inventory.panel, 1.5f);
            Build.Click("info", "OnInfoClick", inventory.panel, 2f, 0.6f, recipient: root);

            inventory.InfoPopup = Build.Popup<InfoPopup>("InfoPopup", root);
            Build.Trigger<ClosePopupButton>("CloseBtn", string.Empty, inventory.InfoPopup.transform.Find("Content").gameObject, 2f, 3.5f);
            // Draw order 40, like the guide popup. The hint shops use 60 and the coin shop 80, so
            // shops draw above these popups.
            Build.Raise(inventory.InfoPopup.gameObject, 40);
            inventory.GuidePopup = GuidePopup(root);
            inventory.GuideShop = Shops.Hint<GuideShopProvider>("GuideShop", root);
            inventory.PassShop = Shops.Hint<PassShopProvider>("PassShop", root);
            inventory.FlashlightShop = Shops.Hint<FlashlightShopProvider>("FlashlightShop", root);
            inventory.CodelightShop = Shops.Hint<CodelightShopProvider>("CodelightShop", root);
            return inventory;
        }

        /// <summary>A code tab holding the code: digit buttons Digit0..Digit9 and the CodeText display; hidden at start.</summary>
        public static CodeTabScript CodeTab(string code)
        {
            var root = Build.Obj("CodeTab", null, 0, -1);
            var tab = root.AddComponent<CodeTabScript>();
            // Assigned directly, not through SetCode, since no input exists yet.
            tab.Code = code;
            tab.CodeText = Build.Text("CodeText", root, 0, 1.5f);
            for (int digit = 0; digit <= 9; digit++)
                Build.Click("Digit" + digit, "OnDigitClick", root, (digit % 5) * 0.7f - 1.4f, digit < 5 ? 0.5f : -0.5f, digit.ToString(), root);
            // Starts hidden; CodeGameView's toggle shows it.
            root.SetActive(false);
            return tab;
        }

        private static GameObject HintButton(string name, string onClick, GameObject panel, float x)
        {
            // The recipient is the panel's parent, the Inventory root, so hint clicks reach the
            // Inventory.
            var button = Build.Click(name, onClick, panel, x, 0, recipient: panel.transform.parent.gameObject);
            Build.Text("count", Build.Obj("back", button));
            Build.Sprite("plus", button);
            return button;
        }

        private static GuidePopup GuidePopup(GameObject parent)
        {
            var root = Build.Obj("GuidePopup", parent, 0, 3.5f);
            var popup = root.AddComponent<GuidePopup>();
            popup.background = Build.Sprite("background", root);
            foreach (var page in new[] { "LeftPage", "RightPage", "TransitionalLeftPage", "TransitionalRightPage" })
            {
                // Pages whose names contain "Left" go to x -1 and are tagged "left", including
                // TransitionalLeftPage. The others go to x 1 and are tagged "right".
                var sprite = Build.Sprite("sprite", Build.Obj(page, root, page.Contains("Left") ? -1f : 1f));
                Build.Click("use", "OnPageClick", sprite, tag: page.Contains("Left") ? "left" : "right", recipient: root);
                Build.Text("pageNumber", sprite, 0, -1);
            }
            Build.Click("ChemicalCount", "OnInkClick", root, 0, -2, recipient: root).AddComponent<TypogenicText>();
            Build.Obj("LeftPop", root).AddComponent<ParticleSystem>();
            Build.Obj("RightPop", root).AddComponent<ParticleSystem>();
            popup.previous = Build.Click("previous", "OnPreviousClick", root, -1.5f, -1.84f, recipient: root);
            popup.next = Build.Click("next", "OnNextClick", root, 1.5f, -1.84f, recipient: root);
            Build.Click("CloseBtn", "OnCloseClick", root, 2f, 2f, recipient: root);
            Build.Raise(root, 40);
            // Starts hidden, after being raised to order 40.
            root.SetActive(false);
            return popup;
        }
    }
}
