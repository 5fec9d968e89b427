/*
 * Shop list entry: assigning a non-null Item fills the icon, price and title, and keeps the
 * currency icon placed after the price text whenever that text rebuilds.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public SpriteRenderer BackImage;
    public SpriteRenderer IconImage;
    public TypogenicText PriceText;
    public TypogenicText TitleText;
    public GameObject Currency;
    
    public Item Item
    {
        get
        {
            return item;
        }
        set
        {
            item = value;
            // A null item is stored, but the current visuals stay as they are.
            if (value != null)
            {
                AssignItem();
            }
        }
    }

    private Item item;
    private float spaceWidth = 0.45f;
    
    protected virtual void AssignItem()
    {
        if (IconImage != null)
        {
            IconImage.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(Item.Icon);
        }
        
        if (PriceText != null)
        {
            PriceText.OnRebuild += LayoutCurrency;
            PriceText.Text = Item.Price + "  ";
        }

        if (TitleText != null)
        {
            TitleText.Text = Item.Title.ToString();
        }
    }

    private void LayoutCurrency()
    {
        Vector3 localPos = Currency.transform.localPosition;
        // Offset from the text's centre by half its width less spaceWidth: a width of 2 gives x +
        // 0.775.
        localPos.x = PriceText.transform.localPosition.x + (PriceText.Width - spaceWidth)/2;
        Currency.transform.localPosition = localPos;
    }
}
