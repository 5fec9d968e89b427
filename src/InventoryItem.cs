/*
 * Holds an item's id and sprite; the scene-object constructor uses the object's name as the id and
 * its SpriteRenderer sprite as the image.
 */
using UnityEngine;

public class InventoryItem
{
    public string Id { get; private set; }
    public Sprite Sprite { get; private set; }

    public InventoryItem(GameObject gameObject) : this(gameObject.name, gameObject.GetComponent<SpriteRenderer>().sprite) { }

    public InventoryItem(string id, Sprite sprite)
    {
        Id = id;
        Sprite = sprite;
    }
}
