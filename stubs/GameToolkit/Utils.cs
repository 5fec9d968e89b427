// Stand-in for the GameToolkit utility library: Utils.Destroy(GameObject), which takes an object
// out of the scene at once (inactive and unparented, so its old parent no longer counts or shows
// it) and destroys it, as the engine does, at the end of the frame.
using UnityEngine;

namespace GameToolkit
{
    public static class Utils
    {
        public static void Destroy(GameObject gameObject)
        {
            if (gameObject == null) return;
            gameObject.SetActive(false);
            gameObject.transform.SetParent(null);
            Object.Destroy(gameObject);
        }
    }
}
