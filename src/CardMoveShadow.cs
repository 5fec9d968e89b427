/*
 * Dims a blocked tile: on Awake it adds a child sprite in translucent black that covers the tile's
 * sprite bounds, and Remove fades the child out and then destroys both the child and this
 * component.
 */
using UnityEngine;

public class CardMoveShadow : MonoBehaviour {

    public float Alpha = 0.5f;
    private GameObject shadow;

    void Awake () {
        CreateShadow ();
    }

    private void CreateShadow() {
        shadow = new GameObject("Shadow");                
        shadow.transform.parent = gameObject.transform;
        SpriteRenderer sr = shadow.AddComponent<SpriteRenderer>();
        Texture2D texture = Resources.Load<Texture2D>("blocked_tile");
        Rect rec = new Rect(0, 0, texture.width, texture.height);
        Vector2 pivot = new Vector2(0, 1);
        Sprite sprite = Sprite.Create(texture, rec, pivot, 100.0f);
        sr.sprite = sprite;
        shadow.renderer.sortingLayerName = "foreground";
        shadow.renderer.sortingOrder = 5;
        Vector2 size = gameObject.GetComponent<SpriteRenderer> ().bounds.size;
        // Scale is the tile's size divided by the shadow's unscaled size on each axis, so the
        // shadow matches the tile; the tile's SpriteRenderer must already have its sprite.
        shadow.transform.localScale = new Vector3 (size.x / shadow.renderer.bounds.size.x, size.y / shadow.renderer.bounds.size.y,0f);
        shadow.transform.position = transform.position;
        Color color = new Color (0f, 0f, 0f, Alpha);
        shadow.GetComponent<SpriteRenderer> ().color = color;
    }

    public void Remove() {
        // The fade takes 0.3 seconds, and destruction waits until it completes.
        LeanTween.alpha(shadow, 0f, 0.3f).setOnComplete(()=>{
            Destroy(shadow);
            Destroy(this);
            return;
        });
    }
}
