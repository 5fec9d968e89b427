/*
 * At Start, replaces the sprite's texture with the localized texture named Name. The sprite's rect
 * and pivot are kept, at 100 pixels per unit.
 */
using SmartLocalization;
using UnityEngine;

public class TextureLocalization : MonoBehaviour
{
    public string Name;

    private void Start()
    {
        LanguageManager languageManager = LanguageManager.Instance;
        Texture texture = languageManager.GetTexture(Name);
        
        SpriteRenderer image = gameObject.GetComponent<SpriteRenderer>();

        Texture2D newTexture = (Texture2D) texture;
        Bounds bounds = image.sprite.bounds;

        // The pivot on each axis is 0.5 − centre/(2·extent). A centred sprite gives 0.5, and one
        // whose bounds centre sits at +extent (pivot on its left edge) gives 0.
        Vector2 pivot = new Vector2(
            (-bounds.center.x/bounds.extents.x)/2 + 0.5f,
            (-bounds.center.y/bounds.extents.y)/2 + 0.5f);

        Sprite sprite = Sprite.Create(newTexture, image.sprite.rect, pivot, 100);
        image.sprite = sprite;
    }
}
