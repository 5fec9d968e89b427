/*
 * Spawns the video banner prefab from Resources and handles clicks on it. CreateVideoBanner stores
 * the spawned copy's position in a static field. After a 1 s delay, it moves the banner 0.7 units
 * up over 0.5 s with an elastic ease-out. A click logs an analytics event and destroys the clicked
 * object's parent.
 */
using UnityEngine;

namespace Valtetia
{
    public class VideoBanner : MonoBehaviour
    {
        private static Vector3 startPosition;

        public static void Show()
        {
            AdMobManager adManager = Singleton<GameEngine>.Instance.AdManager;
        }

        private static void CreateVideoBanner()
        {
            GameObject bannerPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/VideoBanner"));
            startPosition = bannerPrefab.transform.position;
            LeanTween.moveY(bannerPrefab, startPosition.y + 0.7f, 0.5f).setDelay(1f).setEase(LeanTweenType.easeOutElastic);
        }

        public void OnVideoBannerClick(EventData data)
        {
            Singleton<GameEngine>.Instance.analyticsManager.LogBannerClickedEvent();
            Destroy(data.EventObject.transform.parent.gameObject);
        }
    }
}
