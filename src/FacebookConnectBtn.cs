/*
 * Toggles the Facebook login on click and shows a login or logout sprite to match. The sprite is
 * refreshed on enable, after SDK init, after a login, and right after logout.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class FacebookConnectBtn : MonoBehaviour
{
    public Sprite LoginSprite;
    public Sprite LogoutSprite;

    private FBManager manager;

    private void Start()
    {
        manager = Singleton<GameEngine>.Instance.FacebookManager;
        manager.OnInitCompleteAction += OnInitComplete;
        manager.OnLoggedInAction += OnUserLoggedIn;
        // If the SDK is already initialized the view is drawn now rather than waiting for the init
        // event.
        if (FB.IsInitialized)
            UpdateView();
    }

    private void OnDestroy()
    {
        manager.OnInitCompleteAction -= OnInitComplete;
        manager.OnLoggedInAction -= OnUserLoggedIn;
    }

    protected void OnInitComplete()
    {
        UpdateView();
    }
    protected void OnEnable()
    {
        UpdateView();
    }

    protected void OnClick()
    {
        if (FB.IsLoggedIn)
        {
            manager.Logout();
            // The sprite is set from an explicit false instead of reading FB.IsLoggedIn.
            UpdateView(false);
        }
        else
        {
            // A successful login redraws the button through the manager's login event.
            manager.Login();
        }
    }

    protected void OnUserLoggedIn()
    {
        UpdateView();
    }

    private void UpdateView(bool? loggedIn = null)
    {
        // An explicit value takes precedence; without one, the SDK's current login state decides.
        if (loggedIn.HasValue)
            GetComponent<SpriteRenderer>().sprite = loggedIn.Value ? LogoutSprite : LoginSprite;
        else
            GetComponent<SpriteRenderer>().sprite = FB.IsLoggedIn ? LogoutSprite : LoginSprite;
    }
}
