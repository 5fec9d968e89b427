/*
 * Lists the player's Facebook friends so they can be asked for a hint item, with a cooldown for
 * each friend. Once logged in, it fetches the profile and builds one hidden row per invitable
 * friend and per app friend. It then parents the rows into the layout of whichever tab is active
 * and marks rows still in cooldown as inactive. Sending collects the selected rows that are active
 * in the hierarchy into one app request. The recipient ids in the SDK response are stamped with
 * the current time in the manager's data, which UpdateFriendViewsState compares on every refresh
 * and reopen.
 */
using System;
using System.Collections.Generic;
using GameToolkit;
using UnityEngine;
using Newtonsoft.Json;

public class FacebookHelpPopup : Popup
{
    /// <summary>
    /// One day: 24 × 60 × 60 = 86400 seconds between requests to the same friend.
    /// </summary>
    private const int FriendRequestCooldown = 24 * 60 * 60; //in seconds

    public GameObject AllFriendsTab, AppFriendsTab;
    public GameObject AllFriendsLayout, AppFriendsLayout;
    public GameObject LoadingView;
    public GameObject ConnectView;
    public GameObject FriendViewSample;

    public GameObject SelectAllTick;
    private bool selectedAll = true;
    
    private FBManager manager;
    private List<FBProfileListView> friendViews;
    
    void Start()
    {
        friendViews = new List<FBProfileListView>();
        manager = Singleton<GameEngine>.Instance.FacebookManager;
        manager.OnLoggedInAction += OnLoggedIn;
        manager.OnLoggedOutAction += OnLoggedOut;

        if (manager.IsConnected)
        {
            OnLoggedIn();
        }
    }

    void OnEnable()
    {
        // friendViews is null until Start, so the first activation, which runs before Start, skips
        // the refresh.
        if (friendViews != null)
        {
            UpdateFriendViewsState();
        }
    }

    void OnDestroy()
    {
        manager.OnLoggedInAction -= OnLoggedIn;
        manager.OnLoggedOutAction -= OnLoggedOut;
    }

    private void OnLoggedIn()
    {
        LoadingView.SetActive(true);
        ConnectView.SetActive(false);
        
        manager.GetUserProfile(profile =>
        {
            UpdateView(profile);
        });
    }

    private void OnLoggedOut()
    {
        ResetView();
        
        ConnectView.SetActive(true);
    }
    
    private void UpdateView(FBUser userProfile)
    {
        // Rebuilds from scratch: old rows are destroyed before new ones are made, so repeated
        // logins never duplicate friends.
        ResetView();

        if (userProfile.invitable_friends != null)
        {
            // Invitable friends are flagged as non-app friends and friends as app friends; only
            // the latter are placed on the app tab.
            PrepareFriendsViews(userProfile.invitable_friends.data, false);
        }
        
        if(userProfile.friends != null)
        {
             PrepareFriendsViews(userProfile.friends.data, true);
        }
        
        PopulateCurrentFriendsList();
        
        UpdateFriendViewsState();
    }

    private void ResetView()
    {
        LoadingView.SetActive(false);
        
        foreach (FBProfileListView friendView in friendViews)
        {
            Utils.Destroy(friendView.gameObject);
        } 
        
        friendViews.Clear();
    }

    private void UpdateFriendViewsState()
    {
        TimeSpan cooldown = new TimeSpan(0, 0, FriendRequestCooldown);
        
        foreach (FBProfileListView friendView in friendViews)
        {
            string id = friendView.Profile.id;
            
            if (manager.Data.RequestTimes.ContainsKey(id))
            {
                // Stored values are DateTime ticks. Example: a request stamped at 10:00 keeps the
                // row inactive until 10:00 the next day, when the stamp plus the cooldown no
                // longer exceeds the current time.
                DateTime lastRequestTime = new DateTime(manager.Data.RequestTimes[id]);
                if (lastRequestTime + cooldown > Singleton<GameEngine>.Instance.CurrentTime.Value)
                {
                    friendView.IsActive = false;
                    continue;
                }
            }

            friendView.IsActive = true;
        }
    }
    
    private void PopulateCurrentFriendsList()
    {
        // On the all tab every row moves to the all layout; on the app tab only app friends move,
        // so other rows stay where they were and, if never placed, stay inactive.
        if (AllFriendsTab.activeInHierarchy)
        {
            foreach (FBProfileListView friendView in friendViews)
            {
                friendView.transform.SetParent(AllFriendsLayout.transform);
                friendView.transform.SetLocalPositionZ(0);
                friendView.transform.localScale = Vector3.one;
                friendView.gameObject.SetActive(true);
            }
        } else
        {
            foreach (FBProfileListView friendView in friendViews)
            {
                if (friendView.IsAppFriend)
                {
                    friendView.transform.SetParent(AppFriendsLayout.transform);
                    friendView.transform.SetLocalPositionZ(0);
                    friendView.transform.localScale = Vector3.one;
                    friendView.gameObject.SetActive(true);
                }
            }
        }
    }

    private void PrepareFriendsViews(List<FBUser> friends, bool appFriend)
    {
        foreach (FBUser friend in friends)
        {
            FBProfileListView friendView = ((GameObject) Instantiate(FriendViewSample)).GetComponent<FBProfileListView>();
            friendView.Profile = friend;
            friendView.IsAppFriend = appFriend;
            
            friendViews.Add(friendView);
            
            // Rows start inactive and unparented; PopulateCurrentFriendsList activates and places
            // them.
            friendView.gameObject.SetActive(false);
        }
    }

    private void SelectAllFriends(bool select)
    {
        foreach (FBProfileListView friendView in friendViews)
        {
            // Only rows active in the hierarchy are changed, so rows under an inactive parent keep
            // their selection.
            if (friendView.gameObject.activeInHierarchy)
            {
                friendView.IsSelected = select;
            }
        }
    }

    private void SendRequests()
    {
        string message = Strings.Get("Facebook.Ask.Msg");
        string title = Strings.Get("Facebook.Ask.Title");
        
        List<string> receiverIds = new List<string>();
        
        foreach (FBProfileListView friendView in friendViews)
        {
            // The same filter as select-all: a selected row that is not active in the hierarchy
            // gets no request.
            if (friendView.IsSelected && friendView.gameObject.activeInHierarchy)
            {
                receiverIds.Add(friendView.Profile.id);
            }
        }
        
        // Every ask names the Guide item's link as its object.
        string actionLink = manager.RequestableItems[FBItemType.Guide];
        
        FB.AppRequest(
            message : message,
            actionType: Facebook.OGActionType.AskFor,
            objectId: actionLink,
            to: receiverIds.ToArray(),
            data : string.Empty,
            title : title,
            callback : OnInviteCallback
        );
    }
    
    private void OnInviteCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("Failed to send requests to friends. Error: " + result.Error);
        }
        else
        {
            Debug.Log("Friends Request Succeed.\n" + result.Text);
            
            FBRequestResponse response = JsonConvert.DeserializeObject<FBRequestResponse>(result.Text);
            // Cooldowns are stored only for recipients the SDK response lists, not for every
            // selected id; a cancelled dialog lists none.
            if (response.to != null)
            {
                foreach (string receiverId in response.to)
                {
                    // Overwrites any earlier stamp for the same friend, restarting the full day.
                    manager.Data.RequestTimes[receiverId] = Singleton<GameEngine>.Instance.CurrentTime.Value.Ticks;
                }
            }
            
            // Saving the game properties writes these request times, since the game engine hands
            // the manager its saved Facebook data at start-up.
            Singleton<GameEngine>.Instance.SaveProperties();
            
            UpdateFriendViewsState();
            Hide();
        }
    }

    public void OnTabClick(EventData data)
    {
        // Any tag other than "all" selects the app friends tab.
        bool allFriends = data.Tag.Equals("all");
        
        AllFriendsTab.SetActive(allFriends);
        AppFriendsTab.SetActive(!allFriends);

        PopulateCurrentFriendsList();
    }
    
    public void OnSelectAllBtnClick()
    {
        selectedAll = !selectedAll;
        LeanTween.cancel(SelectAllTick);
        if (selectedAll)
        {
            LeanTween.scale(SelectAllTick, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            LeanTween.scale(SelectAllTick, Vector3.zero, 0.1f);
        }
    
        SelectAllFriends(selectedAll);
    }
    
    public void OnSendBtnClick()
    {
        SendRequests();
    }

    public void OnConnectClick()
    {
        manager.Login();
    }
}
