// Stand-in for the Facebook SDK for Unity: FB (init, login, logout, Graph API calls, app requests,
// feed posts) and FBResult. It talks to no server: a local user signs in, and the Graph calls are
// answered from the in-memory graph in Facebook.StandIn.FacebookGraph, which the host or a test fills.
// Init completes at once; the other calls do their work at once but answer on a later frame, as the
// SDK's own game object receives the platform's answers: the callbacks wait for its next Update.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Facebook;
using Facebook.StandIn;
using UnityEngine;

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

/// <summary>What a call answers: the JSON text on success, or an error message.</summary>
public class FBResult
{
    internal FBResult(string text, string error) { Text = text; Error = error; }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    internal static readonly HashSet<string> GrantedScopes = new HashSet<string>();

    public static bool IsInitialized { get; internal set; }
    public static bool IsLoggedIn { get; internal set; }
    public static string AccessToken { get; internal set; } = string.Empty;
    public static string UserId { get { return IsLoggedIn ? FacebookGraph.Me.Id : string.Empty; } }

    public static void Init(InitDelegate onInitComplete)
    {
        IsInitialized = true;
        // A session the device kept from an earlier run comes back during init.
        if (FacebookGraph.RememberSession && !IsLoggedIn) StartSession(FacebookGraph.RememberedScopes);
        if (onInitComplete != null) onInitComplete();
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        if (!IsInitialized) { Reply(callback, null, "FB.Login called before FB.Init"); return; }
        if (FacebookGraph.DeclineLogin) { Reply(callback, "{\"cancelled\":true}", null); return; }
        StartSession(scope);
        var text = new JsonObject
        {
            ["user_id"] = UserId,
            ["access_token"] = AccessToken,
            ["granted_scopes"] = string.Join(",", GrantedScopes),
        };
        Reply(callback, text.ToJsonString(), null);
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        AccessToken = string.Empty;
        GrantedScopes.Clear();
        FacebookGraph.RememberSession = false;
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback)
    {
        if (!IsLoggedIn) { Reply(callback, null, "An active access token must be used to query information about the current user."); return; }
        string error;
        string text = FacebookGraph.Answer(query, method, out error);
        Reply(callback, error == null ? text : null, error);
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to,
                                  string data, string title, FacebookDelegate callback)
    {
        if (!IsLoggedIn) { Reply(callback, null, "The user is not logged in"); return; }
        if (FacebookGraph.DeclineRequests) { Reply(callback, "{\"cancelled\":true}", null); return; }
        string error;
        string text = FacebookGraph.SendRequests(message, actionType == OGActionType.AskFor ? "askfor" : "send",
                                                 objectId, to, out error);
        Reply(callback, text, error);
    }

    public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
                            string picture = "", FacebookDelegate callback = null)
    {
        if (!IsLoggedIn) { Reply(callback, null, "The user is not logged in"); return; }
        var post = new FacebookPost { LinkDescription = linkDescription };
        post.Id = FacebookGraph.Me.Id + "_" + (FacebookGraph.Feed.Count + 1);
        FacebookGraph.Feed.Add(post);
        Reply(callback, new JsonObject { ["id"] = post.Id }.ToJsonString(), null);
    }

    private static int sessions;

    private static void StartSession(string scope)
    {
        IsLoggedIn = true;
        AccessToken = "local-token-" + FacebookGraph.Me.Id + "-" + (++sessions);
        GrantedScopes.Clear();
        foreach (var s in (scope ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0)) GrantedScopes.Add(s);
        FacebookGraph.RememberSession = true;
        FacebookGraph.RememberedScopes = scope;
    }

    internal static void Reset()
    {
        FacebookCallbacks.Pending.Clear();
        IsInitialized = false;
        IsLoggedIn = false;
        AccessToken = string.Empty;
        GrantedScopes.Clear();
    }

    private static void Reply(FacebookDelegate callback, string text, string error)
    {
        if (callback == null) return;
        var result = new FBResult(text, error);
        FacebookCallbacks.Post(() => callback(result));
    }
}

namespace Facebook.StandIn
{
    /// <summary>The SDK's game object: it raises the answers that were waiting when a frame began.</summary>
    public class FacebookCallbacks : MonoBehaviour
    {
        internal static readonly List<Action> Pending = new List<Action>();
        private static FacebookCallbacks instance;

        internal static void Post(Action answer)
        {
            Pending.Add(answer);
            if (instance == null)
            {
                instance = new GameObject("UnityFacebookSDKPlugin").AddComponent<FacebookCallbacks>();
                DontDestroyOnLoad(instance.gameObject);
            }
        }

        private void Update()
        {
            for (int n = Pending.Count; n > 0 && Pending.Count > 0; n--)
            {
                var answer = Pending[0];
                Pending.RemoveAt(0);
                answer();
            }
        }
    }
}

namespace Facebook
{
    public enum HttpMethod { GET, DELETE }

    public enum OGActionType { Send, AskFor }
}
