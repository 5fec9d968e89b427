/*
 * Wraps the Facebook SDK. It initializes the SDK in Awake, handles login and logout, and raises
 * events that buttons and views subscribe to. Login counts as done both after a successful Login
 * call and at init when a session already exists. App requests and the user profile come from the
 * Graph API, are deserialized with Json.NET, and are cached in fields that Logout clears. Pictures
 * download in a coroutine and reach the caller as textures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook;
using Newtonsoft.Json;

public class FBManager : MonoBehaviour
{
    public FacebookData Data;

    private FBUser userProfile;
    private List<FBRequest> userRequests;

    /// <summary>
    /// Each event starts with an empty handler, so raising it with no subscribers does not throw.
    /// </summary>
    public event Action OnLoggedInAction = delegate { };
    public event Action OnLoggedOutAction = delegate { };
    public event Action OnInitCompleteAction = delegate { };

    /// <summary>
    /// Maps item type names to Graph object ids.
    /// </summary>
    public readonly Dictionary<string, string> RequestableItems = new Dictionary<string, string>()
    {
        {FBItemType.Guide, "FB_OBJECT_ID_PLACEHOLDER"},
    };

    public bool IsConnected { get { return FB.IsInitialized && FB.IsLoggedIn; } }

    protected virtual void Awake()
    {
        // When the SDK is already initialized, the init path runs synchronously here, so
        // subscribers added later miss that call.
        if (!FB.IsInitialized)
            FB.Init(OnInitComplete);
        else
            OnInitComplete();
    }

    protected virtual void OnInitComplete()
    {
        OnInitCompleteAction();
        if (FB.IsLoggedIn)
        {
            OnLoggedIn();
        }
    }

    protected virtual void OnLoggedIn()
    {
        // Time sync runs before subscribers are told about the login.
        Singleton<GameEngine>.Instance.CurrentTime.Sync();
        Debug.Log("Logged in. UserId: " + FB.UserId);
        OnLoggedInAction();
    }

    public void Login()
    {
        if (!FB.IsLoggedIn)
        {
            // Asks for publishing and friend-list permissions. The callback separates an error, a
            // successful login, and a closed dialog (no error but still logged out).
            FB.Login("publish_actions,user_friends", result =>
                {
                    if (result.Error != null)
                    {
                        Debug.Log("Failed to login. Error: " + result.Error);
                    }
                    else if (FB.IsLoggedIn)
                    {
                        OnLoggedIn();
                    }
                    else
                    {
                        Debug.Log("User cancelled login");
                    }
                }
            );
        }
        else
        {
            // Already logged in: login listeners are raised again without showing the dialog.
            OnLoggedIn();
        }
    }

    public void Logout()
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("Logged out");
            FB.Logout();
            // Both caches are dropped so the next user's data is fetched fresh.
            userProfile = null;
            userRequests = null;
            OnLoggedOutAction();
        }
    }

    public void GetUserRequests(Action<List<FBRequest>> callback, bool forceUpdate = false)
    {
        // The cached list is returned unless forceUpdate is set. On a cache miss the callback only
        // runs if the query succeeds.
        if (userRequests != null && !forceUpdate)
            callback(userRequests);
        else
            QueryUserRequests(callback);
    }

    public void RemoveUserRequest(string requestId, Action successCallback)
    {
        // Deletes the request on the server; the local cached entry is removed and successCallback
        // runs only when the call reports no error.
        FB.API("/" + requestId + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, result =>
            {
                if (result.Error == null)
                {
                    // The cache is gone after a logout.
                    var request = userRequests != null ? userRequests.Find(f => f.id == requestId) : null;
                    if (request != null)
                        userRequests.Remove(request);

                    successCallback();
                }
            }
        );
    }

    private void QueryUserRequests(Action<List<FBRequest>> callback)
    {
        // With 64 substituted, the fields part reads
        // "…from.fields(name,id,picture.width(64).height(64))…", then the access token is appended
        // as a query parameter.
        const string openGraphPath = "/me/apprequests?fields={0}&access_token={1}";
        const string requestFields = "id,to,from.fields(name,id,picture.width({0}).height({0})),object.fields(id,title,type),message,action_type";
        string query = string.Format(openGraphPath,
                                     string.Format(requestFields, 64),
                                     FB.AccessToken);
        FB.API(query, HttpMethod.GET, result =>
            {
                if (result.Error != null)
                {
                    Debug.Log("Failed to query user requests. Error: " + result.Error);
                }
                else
                {
                    // The response wraps the list under "data"; the cache is replaced, not merged.
                    userRequests = JsonConvert.DeserializeObject<FBData<FBRequest>>(result.Text).data;
                    callback(userRequests);
                }
            }
        );
    }

    public void GetUserProfile(Action<FBUser> callback)
    {
        // The profile is cached after the first successful query, and no refresh path exists
        // besides Logout.
        if (userProfile != null)
            callback(userProfile);
        else
            QueryUserProfile(callback);
    }

    private void QueryUserProfile(Action<FBUser> callback)
    {
        const string openGraphPath = "/me?fields={0}";
        // Requests friends and invitable friends with 64×64 pictures, matching the 64-unit sprite
        // rects used by the list views.
        const string profileFields = "id,name,friends.fields(name,id,picture.width({0}).height({0})),invitable_friends.fields(name,id,picture.width({0}).height({0}))";
        string query = string.Format(openGraphPath,
                                     string.Format(profileFields, 64));
        FB.API(query, HttpMethod.GET, result =>
            {
                if (result.Error != null)
                {
                    Debug.Log("Failed to query user profile. Error: " + result.Error);
                }
                else
                {
                    userProfile = JsonConvert.DeserializeObject<FBUser>(result.Text);
                    callback(userProfile);
                }
            }
        );
    }

    public void LoadPicture(string url, Action<Texture> callback)
    {
        StartCoroutine(LoadPictureEnumerator(url, callback));
    }

    private IEnumerator LoadPictureEnumerator(string url, Action<Texture> callback)
    {
        // The coroutine yields until the download finishes, then hands over the texture and
        // disposes the request.
        var www = new WWW(url);
        yield return www;
        // The callback is skipped when no texture was produced; each read of www.texture makes a new one.
        Texture2D texture = www.texture;
        if (texture != null)
            callback(texture);
        www.Dispose();
    }
}
