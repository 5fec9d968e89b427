/*
 * Maps item ids to sprite resource paths and loads each sprite lazily through Resources.Load,
 * caching it by id. Quest items use ids from QuestItems, while shop items use literal ids.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ItemSprites
{

    /// <summary>
    /// Static cache filled on demand by GetSprite; entries last as long as the class is loaded.
    /// </summary>
    private static Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// An id missing from this table never gets a sprite from GetSprite.
    /// </summary>
    private static Dictionary<string, string> Paths = new Dictionary<string, string>()
    {
        {QuestItems.NOTEBOOK, "Textures/Quests/notebook"},
        {QuestItems.KEYS,   "Textures/Quests/keys"},
        {QuestItems.CUP,    "Textures/Quests/cup"},
        {QuestItems.FIRST_KEY,    "Textures/Quests/key1"},
        {QuestItems.LOG,    "Textures/Quests/log"},
        {QuestItems.KNIFE,  "Textures/Quests/knife"},
        {QuestItems.TORCH,  "Textures/Quests/torch_fire"},
        {QuestItems.SECOND_KEY,    "Textures/Quests/key2"},
        {QuestItems.ORANGE, "Textures/Quests/orange"},
        {QuestItems.SPEAKER,    "Textures/Quests/speaker"},
        {QuestItems.NEON,   "Textures/Quests/lamp_neon"},
        {QuestItems.GOLD_OWL,   "Textures/Quests/owl"},
        {QuestItems.THIRD_KEY,    "Textures/Quests/key3"},

        {"coin","Textures/Shop/coin"},
        {"coins", "Coins/coins1"},
        {"codelight", "Codelights/code_1"},
        {"flashlight", "Flashlights/light_1"},
        {"ink", "Inks/ink_1"},
        {"pass","Passes/exit_1"} 
};

    public static Sprite GetSprite(string itemId)
    {

        Sprite sprite;

        // TryGetValue leaves sprite null when the id has not been cached yet, which sends the
        // lookup on to the path table.
        Sprites.TryGetValue(itemId, out sprite);

        // Unknown ids return null and are not cached. Known paths are cached even when the load
        // yields null, so every later call retries Resources.Load and replaces the cached entry.
        if (sprite == null)
        {
            string path;

            Paths.TryGetValue(itemId, out path);

            if (!string.IsNullOrEmpty(path))
            {
                sprite = Resources.Load<Sprite>(path);
                Sprites[itemId] = sprite;
            }
        }

        return sprite;
    }
}
