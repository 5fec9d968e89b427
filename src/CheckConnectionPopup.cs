/*
 * Shows itself as soon as it starts, then one second later deactivates and destroys its own
 * GameObject.
 */
using UnityEngine;

public class CheckConnectionPopup : PopupBehaviour
{

    void Start()
    {
        Show();
    }
    
    public override void Show()
    {
        gameObject.SetActive(true);
        // The one-second timer uses Invoke, so the popup closes without any input.
        Invoke("Hide", 1);
    }

    public override void Hide()
    {
        this.gameObject.SetActive(false); 
        Destroy(gameObject);
    }

}
