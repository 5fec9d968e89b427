/*
 * Plain data classes that Json.NET fills from Graph API responses. The snake_case field names
 * mirror the JSON keys, so renaming one stops it from being filled. FBData<T> mirrors the list
 * that responses wrap under "data".
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class FBUser
{
    public string id;
    public string name;
    public string first_name;
    public string middle_name;
    public string last_name;
    public FBPicture picture;
    public FBData<FBUser> friends;
    public FBData<FBUser> invitable_friends;
}

public class FBPicture
{
    public FBPictureData data;
}

public class FBPictureData
{
    public string url;
    public bool is_silhouette;
    public int width;
    public int height;
}

public class FBRequest
{
    public string id;
    public FBUser to;
    public FBUser from;
    public string message;
    public string action_type;
    /// <summary>
    /// The JSON key "object" is a C# keyword, so it is mapped explicitly.
    /// </summary>
    [JsonProperty("object")]
    public FBGraphObject graphObject;
}

public class FBRequestResponse
{
    public string request;
    public List<string> to;
}

public class FBGraphObject
{
    public string id;
    public string type;
    public string title;
}

public class FBData<T>
{
    public List<T> data;
}

/// <summary>
/// Values compared against FBRequest.action_type.
/// </summary>
public class FBActionType
{
    public const string AskFor = "askfor";
    public const string Send = "send";
    public const string Turn = "turn";
}
