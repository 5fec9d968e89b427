/*
 * Shows a number followed by an icon, and also runs in the editor because of ExecuteInEditMode. It
 * needs child objects named "AmountText" (TypogenicText) and "ItemSprite" (SpriteRenderer). Update
 * compares the public Amount, ItemSprite and SpriteOffset against private copies. A changed amount
 * rebuilds the text, and its rebuild callback then places the icon. A changed sprite or offset
 * only places the icon again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CountableItem : MonoBehaviour {

    private TypogenicText amountText;
    private SpriteRenderer spriteRenderer;

    private int amount;

    public int Amount;

    private Sprite itemSprite;

    public Sprite ItemSprite;

    private Vector2 spriteOffset;

    public Vector2 SpriteOffset;

    public float IconScale = 1f;

    public CountableItem()
    {

    }

    public void Start()
    {
        amountText = transform.FindChild("AmountText").GetComponent<TypogenicText>();
        spriteRenderer = transform.FindChild("ItemSprite").GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = ItemSprite;
        // A zero offset is replaced by the sprite's half-width on x and 0 on y.
        if (SpriteOffset == Vector2.zero)
        {
            SpriteOffset = new Vector2(spriteRenderer.bounds.extents.x, 0);
        }
        UpdateText();

    }

    private void UpdateText()
    {
        amount = Amount;
        // UpdateSprite is set as the text's OnRebuild callback before Text is assigned, so the
        // icon is laid out from the rebuilt text's Bounds.
        amountText.OnRebuild = UpdateSprite;
        amountText.Text = Amount.ToString();
    }

    private void UpdateSprite()
    {
        // With no sprite, the cached copies are not updated, so Update keeps calling this every
        // frame until a sprite is set.
        if (ItemSprite == null)
        {
            return;
        }
        itemSprite = ItemSprite;
        spriteOffset = SpriteOffset;
        spriteRenderer.sprite = ItemSprite;
        Bounds textBounds = amountText.Bounds;
        Vector3 spritePosition = spriteRenderer.gameObject.transform.position;
        // The icon goes at the text's right edge plus the offset on x, and at the text's vertical
        // centre plus the offset on y.
        spritePosition.x = textBounds.max.x + spriteOffset.x;
        spritePosition.y = textBounds.center.y + spriteOffset.y;
        spriteRenderer.gameObject.transform.localPosition = spritePosition;
        // The icon's height is scaled to the text height, for example a text height of 0.5 and a
        // sprite height of 2 give a scale of 0.25 × IconScale.
        spriteRenderer.transform.localScale = Vector3.one * (amountText.Height / ItemSprite.bounds.size.y) 
            * IconScale;

    }

    void Update()
    {
        // An amount change takes priority; a sprite change in the same frame is picked up by
        // UpdateSprite through the text rebuild.
        if (amount != Amount)
        {
            UpdateText();
        } else if (itemSprite != ItemSprite || spriteOffset != SpriteOffset)
        {
            UpdateSprite();
        }
    }
}
