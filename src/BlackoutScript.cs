/*
 * Darkens an object by giving it a child "Shadow" sprite. The shadow is built in Awake from a
 * single blank-pixel texture, stretched to the object's BoxCollider2D size times 100, coloured
 * black at Alpha, and placed in the parent's sorting layer and order. IsVisible, SetAlpha and
 * AddAlpha change the shadow's alpha at once. Show and Hide tween it over Speed seconds: Show
 * fades it to 0 and Hide fades it to Alpha.
 */
using UnityEngine;

public class BlackoutScript: MonoBehaviour 
{
    public float Alpha = 0.5f;
    public float Speed = 2f;
    private GameObject shadow;

    [SerializeField]
    public bool IsVisible 
    {
        get 
        {
            // Only an alpha of exactly 0 counts as not visible, so a shadow partway through a fade
            // reads as visible.
            if (shadow.GetComponent<SpriteRenderer>().color.a == 0) 
            {
                return false;
            } 
            else 
            {
                return true;
            }
        }
        
        // True shows the shadow at Alpha, false clears it; Alpha itself is kept.
        set 
        {
            shadow.GetComponent<SpriteRenderer>().SetAlpha(value ? Alpha : 0);
        }
    }
    
    void Awake() 
    {
        CreateShadow();
    }

    private void CreateShadow() 
    {
        shadow = new GameObject("Shadow");
        shadow.transform.parent = gameObject.transform;
        shadow.AddComponent<SpriteRenderer>();
        shadow.GetComponent<SpriteRenderer>().sprite =  (Sprite) Resources.Load("Textures/blank_pixel", typeof(Sprite));
        shadow.renderer.sortingLayerName = "light";

        //save aspect ratio
        Vector2 scale = GetComponent<BoxCollider2D>().size*100;

        // The z scale is 0, and x and y come from the collider size, so the shadow covers the
        // collider's area.
        shadow.transform.localScale = new Vector3(scale.x, scale.y, 0);
        shadow.transform.position = transform.position;

        Color color = new Color(0, 0, 0, Alpha);
        shadow.GetComponent<SpriteRenderer>().color = color;

        // These sorting values are copied from the parent's renderer, so the parent needs a
        // renderer when Awake runs.
        shadow.renderer.sortingLayerName = gameObject.renderer.sortingLayerName;

        shadow.renderer.sortingOrder = gameObject.renderer.sortingOrder;
    }

    public void Show() 
    {
        LeanTween.alpha(shadow, 0, Speed);
    }

    public void Hide() 
    {
        LeanTween.alpha(shadow, Alpha, Speed);
    }

    /// <summary>
    /// Changes both the stored Alpha, which later IsVisible and Hide use, and the shadow's current
    /// colour, with no tween.
    /// </summary>
    public void SetAlpha(float alpha) 
    {
        Alpha = alpha;
        Color color = shadow.GetComponent<SpriteRenderer>().color;
        color.a = alpha;
        shadow.GetComponent<SpriteRenderer>().color = color;
    }

    public void AddAlpha(float alphaTerm)
    {
        // Adds to the stored Alpha, for example 0.5 plus 0.2 gives 0.7.
        SetAlpha(Alpha+alphaTerm);
    }
}
