// The engine's part for the fortune wheel scene (FortuneWheelScene): the wheel with its sectors,
// the spin button with its ready and countdown views, and the reward popup.
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class Wheel
    {
        public static void Register()
        {
            // Builds the scene from Scene each time FortuneWheelScene loads.
            Player.RegisterScene("FortuneWheelScene", Scene);
        }

        private static void Scene()
        {
            var view = Build.Camera<FortuneWheelView>();

            view.Wheel = Build.Sprite("Wheel", null, 0, 1).AddComponent<FortuneWheel>();
            // Five sectors, each an item id with its amount, such as 20 coins or 3 ink.
            view.Wheel.Sectors = new[]
            {
                Sector("coins", 20), Sector("pass", 1), Sector("flashlight", 2), Sector("codelight", 1), Sector("ink", 3)
            };
            Build.Sprite("Pointer", null, 0, 2.6f);

            view.SpinButton = Build.Obj("SpinButton", null, 0, -2.5f).AddComponent<FortuneWheelSpinButton>();
            view.SpinButton.Wheel = view.Wheel;
            // The clickable ready view sends OnSpinClick to the spin button object, not to the
            // camera view.
            view.SpinButton.ReadyView = Build.Click("ReadyView", "OnSpinClick", view.SpinButton.gameObject, recipient: view.SpinButton.gameObject, size: 1f);
            var timer = Build.Text("OnCooldownView", view.SpinButton.gameObject);
            view.SpinButton.OnCooldownView = timer.gameObject;
            // A single text object serves as both the cooldown view and the countdown timer; it
            // starts hidden.
            view.SpinButton.CountdownView = timer.gameObject.AddComponent<TypogenicTimeView>();
            timer.gameObject.SetActive(false);

            // The popup draws above the scene, its button above its background.
            var popup = Build.Popup<FortuneWheelRewardPopup>("RewardPopup");
            popup.transform.Find("Background").GetComponent<SpriteRenderer>().sortingOrder = 10;
            var content = popup.transform.Find("Content").gameObject;
            popup.RewardView = Build.Sprite("Reward", content, 0, 0.5f).GetComponent<SpriteRenderer>();
            popup.AmountText = Build.Text("Amount", content, 0, -0.3f);
            var consume = Build.Click("ConsumeBtn", "OnConsumeClick", content, 0, -1.5f, recipient: popup.gameObject, size: 1f);
            consume.GetComponent<SpriteRenderer>().sortingOrder = 11;
            view.RewardPopup = popup;
            // The view and the wheel hold the same popup instance.
            view.Wheel.RewardPopup = popup;
        }

        private static FortuneWheel.Sector Sector(string itemId, int amount)
        {
            return new FortuneWheel.Sector { ItemId = itemId, Amount = amount };
        }
    }
}
