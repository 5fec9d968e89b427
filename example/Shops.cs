// The engine's part for the shops: a shop popup with its provider, its Content/Items grid and the
// shop item prefab it fills the grid with.
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Example
{
    public static class Shops
    {
        /// <summary>A hint shop: a ShopPopUp with the hint provider P beside it.</summary>
        public static ShopPopUp Hint<P>(string name, GameObject parent = null) where P : AbstractShopProvider
        {
            return Shop<ShopPopUp, P>(name, parent, 60);
        }

        /// <summary>The coin shop.</summary>
        public static ShopPopUp Coins(GameObject parent = null)
        {
            return Shop<CoinShopPopup, CoinShopProvider>("CoinShop", parent, 80);
        }

        /// <summary>A shop drawn at the order (above the room and the shops under it), its items just above.</summary>
        private static ShopPopUp Shop<T, P>(string name, GameObject parent, int order) where T : ShopPopUp where P : AbstractShopProvider
        {
            var popup = Build.Popup<T>(name, parent);
            popup.gameObject.AddComponent<P>();
            var items = new GameObject("Items", typeof(RectTransform));
            items.transform.SetParent(popup.transform.Find("Content"), false);
            items.transform.localPosition = new Vector3(-1, 2.5f, 0);
            var grid = items.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(1.2f, 1f);
            grid.constraintCount = 2;
            popup.ShopItem = Build.Raise(ItemPrefab(), order);
            Build.Trigger<ClosePopupButton>("CloseBtn", string.Empty, popup.transform.Find("Content").gameObject, 2f, 3.5f);
            Build.Raise(popup.gameObject, order);
            return popup;
        }

        /// <summary>Builds one shop entry prefab (one for each shop): back, icon, title, price with its currency sign; a tap sends OnShopItemClick.</summary>
        private static GameObject ItemPrefab()
        {
            return Player.Asset(() =>
            {
                var go = Build.Click("ShopItem", "OnShopItemClick", size: 0.9f);
                var item = go.AddComponent<ShopItem>();
                item.BackImage = Build.Sprite("Back", go).GetComponent<SpriteRenderer>();
                item.IconImage = Build.Sprite("Icon", go).GetComponent<SpriteRenderer>();
                item.TitleText = Build.Text("Title", go, 0, 0.3f);
                item.PriceText = Build.Text("Price", go, 0, -0.3f);
                item.Currency = Build.Sprite("Currency", go, 0.3f, -0.3f);
                return go;
            });
        }
    }
}
