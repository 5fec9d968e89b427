/*
 * Base for shops: builds the item list and attempts a purchase.
 */
using UnityEngine;

public abstract class AbstractShopProvider : MonoBehaviour
{
	public abstract Item[] CreateShopItems();
	
	public abstract bool TryToBuy(Item item);
}
