/*
 * Posts a help request to the player's Facebook wall once the login handled by the base button
 * succeeds, unless the game is already marked as shared.
 */
using System;
using UnityEngine;
using Facebook;

public class FacebookHelpBtn : FacebookBtn
{
    protected override void OnUserLoggedIn()
    {
        if (!Singleton<GameEngine>.Instance.IsShared)
        {
            PostWall();
        }
    }

    private void PostWall()
    {
        string caption = "Escape Saga";
        // Fills the localized help message with the current level number, which is 0 on the map
        // scene.
        string text = String.Format(Strings.Get("Facebook.HelpMessage"), Singleton<GameEngine>.Instance.GetCurrentLevelNumber());
        string pic = "https://lh6.ggpht.com/E1LvYMuUPFhJDwPAwsCDVjLjlJxgRWPokHAvcw6BxJkrIab6vS-_qOXUYSh3zvzkTg=w300";
        string url = "https://play.google.com/store/apps/details?id=com.valtetia.escapeaction";

        string descr = "Google Play";

        FB.Feed(link: url, linkName: caption, linkCaption: descr, linkDescription: text, picture: pic, callback: OnPostedToWall);
    }

    /// <summary>
    /// Only logs the SDK response text; nothing here sets IsShared after posting.
    /// </summary>
    private void OnPostedToWall(FBResult result)
    {
        Debug.Log("Posted = " + result.Text);
    }
}
