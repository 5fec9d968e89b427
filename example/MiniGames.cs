// The engine's part for the inn's minigame scenes (CardMoveGameScene, LockPickingGameScene,
// CardStackGameScene: only its view, as the card stack's play is not in the game's scripts) and the
// lock picking panel prefab, with just the objects, names and field values their scripts look up.
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class MiniGames
    {
        /// <summary>A lock picking panel: two 4.8 wide blocks; the script moves the right one aside to open the hole.</summary>
        public const float BlockWidth = 4.8f, BlockHeight = 0.2f;

        public static void Register()
        {
            Player.RegisterScene("CardMoveGameScene", CardMove);
            Player.RegisterScene("LockPickingGameScene", LockPicking);
            Player.RegisterScene("CardStackGameScene", () => Build.Camera<CardStackGameScript>());
            Player.RegisterPrefab("panel", Panel);
        }

        /// <summary>The board: the drag trigger lays the level's tiles; a collider without a sprite under every popup takes the drags.</summary>
        private static void CardMove()
        {
            Build.Camera<CardMoveGameScript>();
            var preview = Build.Sprite("preview", null, 1.6f, -2.6f);
            preview.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            var board = Build.Obj("Board", null, 0, 0.8f);
            board.AddComponent<BoxCollider2D>().size = new Vector2(BaseView.CameraWidth, 4.2f);
            board.AddComponent<CardMoveDragTrigger>();
        }

        /// <summary>The key above the first panel, and the tap area (a collider without a sprite, under every popup).</summary>
        private static void LockPicking()
        {
            var view = Build.Camera<LockPickingScript>();
            var key = Build.Sprite("Key", null, 0, 3.5f);
            var keyCollider = key.AddComponent<BoxCollider2D>();
            keyCollider.size = new Vector2(0.3f, 0.2f);
            keyCollider.isTrigger = true;
            key.AddComponent<CollisionTrigger>().TriggerEnter = "OnKeyTriggerEnter";
            view.key = key;
            var tapArea = Build.Obj("Tap Area", null, 0, -0.5f);
            tapArea.AddComponent<BoxCollider2D>().size = new Vector2(BaseView.CameraWidth, 7f);
            tapArea.AddComponent<ClickTrigger>().OnClick = "OnScreenClick";
        }

        private static GameObject Panel()
        {
            var panel = Build.Obj("panel");
            foreach (var name in new[] { "left block", "right block" })
            {
                var block = Build.Sprite(name, panel, -BlockWidth);
                block.transform.localScale = new Vector3(BlockWidth, BlockHeight, 1);
                block.AddComponent<BoxCollider2D>();
            }
            return panel;
        }
    }
}
