// The engine's part: small helpers that build scene objects in code the way the editor would lay
// them out (names, parents, sprites, colliders, triggers).
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    public static class Build
    {
        private static UnityEngine.Sprite blank;

        /// <summary>A blank 100x100 pixel sprite: one world unit square.</summary>
        public static UnityEngine.Sprite Blank
        {
            get
            {
                if (blank == null)
                {
                    var texture = new Texture2D(100, 100) { name = "blank" };
                    blank = UnityEngine.Sprite.Create(texture, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f);
                }
                return blank;
            }
        }

        /// <summary>An object under a parent at a local position.</summary>
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>An object with a blank sprite.</summary>
        public static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            var go = Obj(name, parent, x, y);
            go.AddComponent<SpriteRenderer>().sprite = Blank;
            return go;
        }

        /// <summary>An object with a sprite, a collider of the given size and a component of type T.</summary>
        public static T With<T>(string name, GameObject parent = null, float x = 0, float y = 0, float size = 0.5f) where T : Component
        {
            var go = Sprite(name, parent, x, y);
            go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
            return go.AddComponent<T>();
        }

        /// <summary>A tappable object whose ClickTrigger sends the event to the recipient (or the scene's view).</summary>
        public static GameObject Click(string name, string onClick, GameObject parent = null, float x = 0, float y = 0, string tag = "", GameObject recipient = null, float size = 0.5f)
        {
            return Trigger<ClickTrigger>(name, onClick, parent, x, y, tag, recipient, size).gameObject;
        }

        public static T Trigger<T>(string name, string onClick, GameObject parent = null, float x = 0, float y = 0, string tag = "", GameObject recipient = null, float size = 0.5f) where T : ClickTrigger
        {
            var trigger = With<T>(name, parent, x, y, size);
            trigger.OnClick = onClick;
            trigger.Tag = tag;
            trigger.CallRecipient = recipient;
            return trigger;
        }

        /// <summary>A text object.</summary>
        public static TypogenicText Text(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            return Obj(name, parent, x, y).AddComponent<TypogenicText>();
        }

        /// <summary>The main camera with its view script and the sprite raycaster, and the event system.</summary>
        public static T Camera<T>() where T : Component
        {
            var go = new GameObject("Main Camera") { tag = "MainCamera" };
            go.transform.position = new Vector3(0, 0, -10);
            go.AddComponent<Camera>().orthographicSize = BaseView.OrthographicSize;
            go.AddComponent<SpriteRaycaster>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            return go.AddComponent<T>();
        }

        /// <summary>A popup: its Background and Content children, shown by its own script.</summary>
        public static T Popup<T>(string name, GameObject parent = null, bool active = false) where T : Component
        {
            var go = Obj(name, parent);
            var background = Sprite("Background", go);
            background.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.7f);
            background.AddComponent<BoxCollider2D>().size = new Vector2(BaseView.CameraWidth, BaseView.CameraHeight);
            Obj("Content", go);
            var popup = go.AddComponent<T>();
            go.SetActive(active);
            return popup;
        }

        /// <summary>Draws a popup above the room: its Background at the order, everything else in it just above.</summary>
        public static GameObject Raise(GameObject popup, int order)
        {
            foreach (var renderer in popup.GetComponentsInChildren<SpriteRenderer>(true))
                renderer.sortingOrder = renderer.gameObject.name == "Background" ? order : order + 1;
            return popup;
        }

        public static AudioClip Clip(string name)
        {
            return new AudioClip { name = name, length = 0.5f };
        }
    }
}
