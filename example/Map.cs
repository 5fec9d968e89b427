// The engine's part for the map scene (MapScene): the locations with their level doors, the houses,
// the popups and the cameras that MapView and the map's tutorials look up.
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class Map
    {
        public static void Register()
        {
            Player.RegisterScene("MapScene", Build);
        }

        private static void Build()
        {
            Example.Build.Camera<MapView>();
        }
    }
}
