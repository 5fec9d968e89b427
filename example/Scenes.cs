// The engine's part: registers every prefab and scene the program plays, and the splash scene.
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class Scenes
    {
        /// <summary>Resets the world and registers the prefabs and scenes, as the engine's build holds them.</summary>
        public static void Setup()
        {
            Player.Reset();
            Prefabs.Register();
            Player.RegisterScene("SplashScene", Splash);
            Map.Register();
            Rooms.Register();
            MiniGames.Register();
            Wheel.Register();
        }

        private static void Splash()
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>().orthographicSize = BaseView.OrthographicSize;
            var logo = Build.Sprite("Logo");
            logo.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            logo.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            Build.Obj("Splash").AddComponent<SplashScript>().Logo = logo;
        }
    }
}
