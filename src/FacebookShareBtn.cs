/*
 * Posts a fixed localized share message with a store link and a picture to the player's wall on
 * every successful login, with no shared-state check; the SDK result is only logged.
 */
using UnityEngine;
using Facebook;

public class FacebookShareBtn : FacebookBtn
{
    protected override void OnUserLoggedIn()
    {
        PostWall();
    }
    
    private void PostWall()
    {
        string caption = "Escape Saga";
        // Unlike the help post, this text takes no format arguments.
        string text = Strings.Get("Facebook.ShareMessage");
        string pic = "https://lh6.ggpht.com/E1LvYMuUPFhJDwPAwsCDVjLjlJxgRWPokHAvcw6BxJkrIab6vS-_qOXUYSh3zvzkTg=w300";
        string url = "https://play.google.com/store/apps/details?id=com.valtetia.escapeaction";
        
        string descr = "Google Play";
        
        FB.Feed(link: url, linkName: caption, linkCaption: descr, linkDescription: text, picture: pic, callback: OnPostedToWall);
    }
    
    private void OnPostedToWall(FBResult result)
    {
        Debug.Log("Posted = " + result.Text);
    }
}
