/*
 * A static catalogue of items for six shops. Each getter builds its array on the first call and
 * caches it in a static field. Later calls return the same array and the same Item objects, so any
 * change made to them is seen by every caller. Coin items have fractional prices and store SKUs.
 * Unlock items have a quest ID, a price and a SKU. The other four shops have an icon path, a
 * whole-number price and the bought amount as the title.
 */
using UnityEngine;

public class ShopItemsData
{
    private static Item[] coinShopItems;
    private static Item[] unlockShopItems;
    private static Item[] guideShopItems;
    private static Item[] flashlightsShopItems;
    private static Item[] codelightsShopItems;
    private static Item[] passShopItems;

    public static Item[] GetCoinShopItems()
    {
        // Six coin packs where the amount grows faster than the price: 200 for 0.99 is about 202
        // per unit of price, while 15000 for 49.99 is about 300.
        if(coinShopItems == null)
        {
            // The title is the coin amount as text.
            Item item1 = new Item()
                .WithIcon("Coins/coins1")
                .WithPrice(0.99f)
                .WithTitle(200.ToString())
                .WithSKU("com.valtetia.esaga.coins1");

            Item item2 = new Item()
                .WithIcon("Coins/coins2")
                .WithPrice(1.99f)
                .WithTitle(440.ToString())
                .WithSKU("com.valtetia.esaga.coins2");

            Item item3 = new Item()
                .WithIcon("Coins/coins3")
                .WithPrice(4.99f)
                .WithTitle(1200.ToString())
                .WithSKU("com.valtetia.esaga.coins3");

            Item item4 = new Item()
                .WithIcon("Coins/coins4")
                .WithPrice(9.99f)
                .WithTitle(2600.ToString())
                .WithSKU("com.valtetia.esaga.coins4");

            Item item5 = new Item()
                .WithIcon("Coins/coins5")
                .WithPrice(19.99f)
                .WithTitle(5600.ToString())
                .WithSKU("com.valtetia.esaga.coins5");

            Item item6 = new Item()
                .WithIcon("Coins/coins6")
                .WithPrice(49.99f)
                .WithTitle(15000.ToString())
                .WithSKU("com.valtetia.esaga.coins6");

            // All six items are built before the field is assigned, so the cached array is never
            // partly filled.
            coinShopItems = new[] {item1, item2, item3, item4, item5, item6};
        }

        return coinShopItems;
    }

    public static Item[] GetUnlockShopItems()
    {
        // Each entry links a QuestsHelper ID to its own SKU, and all of them have the same price.
        if (unlockShopItems == null)
        {
            unlockShopItems = new Item[]
            {
                new Item().WithID(QuestsHelper.OPEN_LOCATION2_PART2).WithPrice(0.99f).WithSKU("com.valtetia.esaga.unlock1"),
                new Item().WithID(QuestsHelper.OPEN_LOCATION3_PART4).WithPrice(0.99f).WithSKU("com.valtetia.esaga.unlock2"),
                new Item().WithID(QuestsHelper.OPEN_LOCATION4_PART4).WithPrice(0.99f).WithSKU("com.valtetia.esaga.unlock3"),
            };
        }

        return unlockShopItems;
    }

    public static Item[] GetGuideShopItems()
    {
        // The price per unit falls as the pack grows: 20 for one, then 18 each for 10, 16 each for
        // 20 and 14 each for 50.
        if (guideShopItems == null)
        {
            Item item1 = new Item()
                .WithIcon("Inks/ink_1")
                .WithPrice(20)
                .WithTitle(1.ToString());

            Item item2 = new Item()
                .WithIcon("Inks/ink_2")
                .WithPrice(180)
                .WithTitle(10.ToString());

            Item item3 = new Item()
                .WithIcon("Inks/ink_3")
                .WithPrice(320)
                .WithTitle(20.ToString());

            Item item4 = new Item()
                .WithIcon("Inks/ink_4")
                .WithPrice(700)
                .WithTitle(50.ToString());

            guideShopItems = new[] {item1, item2, item3, item4};
        }

        return guideShopItems;
    }

    public static Item[] GetFlashlightsShopItems()
    {
        // Same pattern as the ink packs: 10, 9, 8 and 7 per unit for packs of 1, 10, 20 and 50.
        if (flashlightsShopItems == null)
        {
            Item item1 = new Item()
                .WithIcon("Flashlights/light_1")
                .WithPrice(10)
                .WithTitle(1.ToString());

            Item item2 = new Item()
                .WithIcon("Flashlights/light_2")
                .WithPrice(90)
                .WithTitle(10.ToString());

            Item item3 = new Item()
                .WithIcon("Flashlights/light_3")
                .WithPrice(160)
                .WithTitle(20.ToString());

            Item item4 = new Item()
                .WithIcon("Flashlights/light_4")
                .WithPrice(350)
                .WithTitle(50.ToString());
        
            flashlightsShopItems = new[] {item1, item2, item3, item4};
        }
        
        return flashlightsShopItems;
    }

    public static Item[] GetCodelightsShopItems()
    {
        // Packs of 1, 3, 5 and 10 cost 30, about 26.7, 24 and 21 per unit.
        if (codelightsShopItems == null)
        {
            Item item1 = new Item()
                .WithIcon("Codelights/code_1")
                .WithPrice(30)
                .WithTitle(1.ToString());

            Item item2 = new Item()
                .WithIcon("Codelights/code_2")
                .WithPrice(80)
                .WithTitle(3.ToString());

            Item item3 = new Item()
                .WithIcon("Codelights/code_3")
                .WithPrice(120)
                .WithTitle(5.ToString());

            Item item4 = new Item()
                .WithIcon("Codelights/code_4")
                .WithPrice(210)
                .WithTitle(10.ToString());

            codelightsShopItems = new[] { item1, item2, item3, item4 };
        }

        return codelightsShopItems;
    }

    public static Item[] GetPassShopItems()
    {
        // Packs of 1, 3, 5 and 10 cost 200, 180, 160 and 140 per unit.
        if (passShopItems == null)
        {
            Item item1 = new Item()
                .WithIcon("Passes/exit_1")
                .WithPrice(200)
                .WithTitle(1.ToString());

            Item item2 = new Item()
                .WithIcon("Passes/exit_2")
                .WithPrice(540)
                .WithTitle(3.ToString());

            Item item3 = new Item()
                .WithIcon("Passes/exit_3")
                .WithPrice(800)
                .WithTitle(5.ToString());

            Item item4 = new Item()
                .WithIcon("Passes/exit_4")
                .WithPrice(1400)
                .WithTitle(10.ToString());

            passShopItems = new[] { item1, item2, item3, item4 };
        }

        return passShopItems;
    }
}
