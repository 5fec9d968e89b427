/*
 * Builds a sprite from the image bytes of a TextAsset, in play mode and in the editor, and shows
 * it on the SpriteRenderer. The texture and sprite are freed when they are replaced or when the
 * object is destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class ImageLoader : MonoBehaviour
{
    public TextAsset Asset;

    private Texture2D texture;
    private Sprite sprite;

    private TextAsset loadedAsset;

    private void Awake()
    {
        TryToLoadAsset();
    }

    private void TryToLoadAsset()
    {
        if(loadedAsset != null)
            Destroy();

        if (Asset == null)
        {
            return;
        }

        // LoadImage resizes the 1x1 placeholder to the image's size. DontSave keeps the texture
        // out of saved scenes.
        texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        texture.hideFlags = HideFlags.DontSave;
        texture.LoadImage(Asset.bytes);
        // The rect covers the whole texture and the pivot is at its centre.
        sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);
        GetComponent<SpriteRenderer>().sprite = sprite;
        loadedAsset = Asset;

    }

    private void OnDestroy()
    {
        Destroy();
    }

    private void Destroy()
    {
        Destroy(sprite);
        Destroy(texture);
    }
}
