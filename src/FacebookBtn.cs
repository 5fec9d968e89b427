using System;
using UnityEngine;

/// <summary>
/// A Facebook button: a click logs in when needed, then runs OnUserLoggedIn once for that click.
/// Only the latest click of any Facebook button waits for the login.
/// </summary>
public class FacebookBtn : MonoBehaviour
{
    private static Action waitingClick;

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
            manager.OnLoggedInAction -= waitingClick;
            waitingClick = OnLoggedInForClick;
            manager.OnLoggedInAction += waitingClick;
            manager.Login();
        }
    }

    private void OnLoggedInForClick()
    {
        manager.OnLoggedInAction -= waitingClick;
        waitingClick = null;
        OnUserLoggedIn();
    }

    protected virtual void OnUserLoggedIn()
    {
    }
}
