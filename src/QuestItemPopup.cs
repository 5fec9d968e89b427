/*
 * Popup showing one quest item; assigning ItemId loads its sprite and fits it to size.
 */
using UnityEngine;

public class QuestItemPopup : Popup {

    public SpriteRenderer ItemView;

    private string itemId;
    public string ItemId
    {
        set
        {
            itemId = value;
            UpdateItemView();
        }
    }

    private void UpdateItemView()
    {
        ItemView.sprite = ItemSprites.GetSprite(itemId);
        RescaleSpriteRenderer(ItemView, 0.5f);
    }

    private void RescaleSpriteRenderer(SpriteRenderer spriteRenderer, float targetSize = 0.5f)
    {
        Vector3 rendererSize = spriteRenderer.sprite.bounds.extents; // x = width/2, y = height/2
        // The larger half-extent is scaled to targetSize: extents of 1.0 by 0.25 with a target of
        // 0.5 give scale 0.5.
        float scale = targetSize/Mathf.Max(rendererSize.x, rendererSize.y);
        spriteRenderer.transform.localScale = Vector3.one*scale;
    }
   
}
