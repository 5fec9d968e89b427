// The engine's part: the prefabs that the scripts load by Resources path, built in code with just
// the objects, names and field values those scripts look up.
using System.Reflection;
using OnePF;
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    /// <summary>
    /// Registers a factory for each Resources path that scripts load. A prefab is only built when
    /// that path is requested.
    /// </summary>
    public static class Prefabs
    {
        public static void Register()
        {
            Player.RegisterPrefab("Prefabs/Sound Manager", SoundManager);
            // These two prefabs are plain objects that each carry a single component.
            Player.RegisterPrefab("Prefabs/GAv3", () => Build.Obj("GAv3").AddComponent<GoogleAnalyticsV3>().gameObject);
            Player.RegisterPrefab("Prefabs/OpenIABEventManager", () => Build.Obj("OpenIABEventManager").AddComponent<OpenIABEventManager>().gameObject);
            Player.RegisterPrefab("Transition/Prefabs/FadeTransition", FadeTransition);
            Player.RegisterPrefab("Tutorial Layer/Prefabs/Tutorial Layer", TutorialLayer);
            Player.RegisterPrefab("Prefabs/PausePopup", PausePopup);
            // On the UI layer, which the map's UI camera draws, and above the shops that buy.
            Player.RegisterPrefab("Prefabs/ErrorPopup", () =>
            {
                // The error popup gets a message text and a close button in its content. It is
                // active, since active defaults to true here.
                var popup = Popup<ErrorPopup>("ErrorPopup", (p, content) =>
                {
                    p.MessageView = Build.Text("Message", content);
                    Build.Trigger<ClosePopupButton>("CloseBtn", string.Empty, content, 2f, 3f);
                });
                // The error popup is built without a parent, so it is put on the UI layer
                // explicitly.
                Map.OnUILayer(popup);
                // The background is drawn at order 90 and everything else at 91.
                return Build.Raise(popup, 90);
            });
            // A single sprite object carrying the popup script, with no children.
            Player.RegisterPrefab("Prefabs/CheckConnectionPopup", () => Build.Sprite("CheckConnectionPopup").AddComponent<CheckConnectionPopup>().gameObject);
            Player.RegisterPrefab("Prefabs/QuestItemPopup", () => Popup<QuestItemPopup>("QuestItemPopup", (p, content) =>
            {
                p.ItemView = Build.Sprite("Item", content).GetComponent<SpriteRenderer>();
                Build.Trigger<ClosePopupButton>("CloseBtn", string.Empty, content, 2f, 3f);
            }));
            // Hidden until AdManager shows the reward.
            Player.RegisterPrefab("Prefabs/VideoBannerRewardPopUp", () => Popup<VideoBannerRewardPopUp>("VideoBannerRewardPopUp", (p, content) =>
            {
                // The reward text and the OK button go in the content. OK sends OnOkClick to the
                // popup itself.
                p.RewardText = Build.Text("Reward", content);
                Build.Click("OkBtn", "OnOkClick", content, 0, -1, recipient: p.gameObject);
            }, active: false));
            Player.RegisterPrefab("Prefabs/MiniGameEndPopup", () => Popup<MiniGameEndPopup>("MiniGameEndPopup", (p, content) =>
            {
                p.RewardText = Build.Text("Reward", content);
                // The OK button's order of 1 lifts it above the popup's Background, which keeps
                // the default order 0.
                Build.Click("OkBtn", "OnOkClick", content, 0, -1, recipient: p.gameObject).GetComponent<SpriteRenderer>().sortingOrder = 1;
            }, active: false));
            Player.RegisterPrefab("Prefabs/MiniGameInventory", MiniGameInventory);
            Player.RegisterPrefab("Prefabs/glow_circle", () => Build.Sprite("glow_circle"));
            Player.RegisterPrefab("Prefabs/FX/To Inventory FX", () => Build.Obj("To Inventory FX").AddComponent<ParticleSystem>().gameObject);
        }

        /// <summary>A popup prefab: Background, Content, and what the filler adds to the content; inactive if it waits for its Show.</summary>
        public static GameObject Popup<T>(string name, System.Action<T, GameObject> fill = null, bool active = true) where T : PopupBehaviour
        {
            // The popup is built without a parent. Its active state is chosen by the caller.
            var popup = Build.Popup<T>(name, active: active);
            // The filler receives the popup script and its Content child, so it can assign fields
            // and add children.
            if (fill != null) fill(popup, popup.transform.Find("Content").gameObject);
            return popup.gameObject;
        }

        private static GameObject SoundManager()
        {
            var manager = Build.Obj("Sound Manager").AddComponent<SoundManager>();
            // GetFields() returns the public fields. Each field of type AudioClip gets a
            // 0.5-second clip named after the field.
            foreach (FieldInfo field in typeof(SoundManager).GetFields())
                if (field.FieldType == typeof(AudioClip)) field.SetValue(manager, Build.Clip(field.Name));
            return manager.gameObject;
        }

        /// <summary>The fade: the hide clip calls back when the screen is black, the show clip when it is clear.</summary>
        private static GameObject FadeTransition()
        {
            var go = Build.Obj("FadeTransition");
            var animator = go.AddComponent<Animator>();
            Player.SetClip(animator, "hideScene", "Hide", 0.5f, "OnHideSceneComplete", 0.5f);
            Player.SetClip(animator, "showScene", "Show", 0.5f, "OnShowSceneComplete", 0.5f);
            // The TransitionController sits on the same object as the animator that carries the
            // two clips.
            go.AddComponent<TransitionController>();
            return go;
        }

        private static GameObject TutorialLayer()
        {
            var layer = Build.Obj("Tutorial Layer");
            // Build.Popup leaves the message popup inactive until the tutorial shows it.
            var popup = Build.Popup<Popup>("MessagePopup", layer);
            var content = popup.transform.Find("Content").gameObject;
            Build.Text("MessageText", content).gameObject.AddComponent<AutoTypeText>();
            var ok = Build.Obj("OkBtn", content, 0, -1.5f);
            // The OK button's trigger sits on a btn child and carries no event name.
            Build.Trigger<ButtonScript>("btn", string.Empty, ok);
            // The phone, hand, highlight and arrow sprites all start hidden.
            foreach (var part in new[] { "phone", "hand", "highlight", "arrow" })
                Build.Sprite(part, layer).SetActive(false);
            Map.OnUILayer(layer);
            return layer;
        }

        private static GameObject PausePopup()
        {
            // Built by hand rather than with Build.Popup, so the script's Background and Content
            // fields can be set directly.
            var root = Build.Obj("PausePopup");
            var popup = root.AddComponent<PausePopupScript>();
            popup.Background = Build.Sprite("Background", root);
            popup.Background.AddComponent<BoxCollider2D>().size = new Vector2(BaseView.CameraWidth, BaseView.CameraHeight);
            popup.Content = Build.Obj("Content", root);
            // Both buttons send their events to the root, where PausePopupScript handles them.
            Build.Trigger<PausePopupButton>("PlayBtn", "OnPlayClick", popup.Content, 0, 1, recipient: root);
            Build.Trigger<PausePopupButton>("MenuBtn", "OnMenuClick", popup.Content, 0, 0, recipient: root);
            // Order 100 for the background and 101 for the buttons puts the pause popup above the
            // error popup's 90 and 91.
            return Build.Raise(root, 100);
        }

        private static GameObject MiniGameInventory()
        {
            // The inventory sits at y = 3.5. Its description at a local y of -7 therefore lands at
            // a world y of -3.5.
            var inventory = Build.Obj("MiniGameInventory", null, 0, 3.5f).AddComponent<MiniGameInventory>();
            inventory.LevelNumberText = Build.Text("LevelNumber", inventory.gameObject, -1.5f);
            inventory.Description = Build.Text("Description", inventory.gameObject, 0, -7f);
            // The pause and restart buttons send their events to the inventory's own object.
            Build.Click("PauseBtn", "OnPauseClick", inventory.gameObject, 1.9f, 0, recipient: inventory.gameObject);
            Build.Click("RestartBtn", "OnRestartClick", inventory.gameObject, 1.2f, 0, recipient: inventory.gameObject);
            return inventory.gameObject;
        }
    }
}
