/// <summary>
/// Plain shop item record with fluent setters: each With method assigns one field and returns the
/// same instance, so calls chain. Hint shops parse Title as a quantity, and SKU is the store
/// identifier.
/// </summary>
public class Item
{
    public string ID;
    public string Title;
    public string Description;
    public string Data;
    // Store id
    public string SKU;
    /// <summary>
    /// Compared against the money balance and cast to int when charged, so the fraction is dropped.
    /// </summary>
    public float Price;
    public string Icon;
    public string Background;
    public int Reward;

    public Item WithID(string id)
    {
        ID = id;
        return this;
    }

    public Item WithTitle(string title)
    {
        Title = title;
        return this;
    }

    public Item WithDescription(string description)
    {
        Description = description;
        return this;
    }

    public Item WithPrice(float price)
    {
        Price = price;
        return this;
    }

    public Item WithSKU(string sku)
    {
        SKU = sku;
        return this;
    }

    public Item WithReward(int reward)
    {
        Reward = reward;
        return this;
    }

    public Item WithIcon(string icon)
    {
        Icon = icon;
        return this;
    }

    public Item WithBackground(string background)
    {
        Background = background;
        return this;
    }
    public Item WithData(string data)
    {
        Data = data;
        return this;
    }
}
