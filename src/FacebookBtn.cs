using UnityEngine;

/// <summary>
/// A Facebook button: a click logs in when needed, then runs OnUserLoggedIn once for that click.
/// </summary>
public class FacebookBtn : MonoBehaviour
{
    private FBManager manager;

    protected virtual void Start()
    {
        manager = Singleton<GameEngine>.Instance.FacebookManager;
    }

    protected void OnClick()
    {
        if (manager.IsConnected)
        {
            OnUserLoggedIn();
        }
        else
        {
            manager.OnLoggedInAction -= OnLoggedInForClick;
            manager.OnLoggedInAction += OnLoggedInForClick;
            manager.Login();
        }
    }

    private void OnLoggedInForClick()
    {
        manager.OnLoggedInAction -= OnLoggedInForClick;
        OnUserLoggedIn();
    }

    protected virtual void OnUserLoggedIn()
    {
    }
}
