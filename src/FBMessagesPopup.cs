/*
 * Shows the player's pending Facebook requests as a list of message rows and lets them accept the
 * selected ones. Start subscribes to the manager's login and logout events. Login shows a loading
 * view and fetches requests, which UpdateView turns into rows. Logout destroys every row and shows
 * the connect view. Accepting first asks the manager to remove the request on the server; only in
 * that callback is a gift granted or an ask answered by sending the item back, and then the row is
 * dropped and the mailbox counter refreshed.
 */
using System;
using System.Collections.Generic;
using GameToolkit;
using UnityEngine;

public class FBMessagesPopup : Popup
{
    public FBMailboxBtn MailboxBtn;
    public FacebookHelpPopup InvitePopup;
    public GameObject ConnectView;
    public GameObject LoadingView;
    public GameObject NoMessagesView;
    public GameObject MessagesView;
    
    public GameObject GiftMessageSample;
    public GameObject RequestMessageSample;

    public GameObject SelectAllTick;
    /// <summary>
    /// Starts true, so the first select-all click clears the selection; every toggle pushes the new
    /// state to all rows.
    /// </summary>
    private bool selectedAll = true;

    private FBManager manager;
    /// <summary>
    /// Holds the rows currently on screen, at most one per request id; it stays null until Start
    /// runs.
    /// </summary>
    private List<FBMessageView> messageViews;
    
    void Start()
    {
        messageViews = new List<FBMessageView>();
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
        // OnEnable runs before Start on the first activation, when manager is still unset; the
        // null check skips that call, and Start handles the first fetch.
        if (messageViews != null)
        {
            if (manager.IsConnected)
            {
                manager.GetUserRequests(requests => 
                {
                    UpdateView(requests);
                }, false);
            }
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
        
        manager.GetUserRequests(requests =>
        {
            UpdateView(requests);
        }, false);
    }

    private void OnLoggedOut()
    {
        ResetView();
        
        ConnectView.SetActive(true);
    }
    
    private void ResetView()
    {
        LoadingView.SetActive(false);
        NoMessagesView.SetActive(false);
        
        foreach (FBMessageView messageView in messageViews)
        {
            Utils.Destroy(messageView.gameObject);
        }
        
        messageViews.Clear();
    }
    
    public void UpdateView(List<FBRequest> requests)
    {
        LoadingView.SetActive(false);
        NoMessagesView.SetActive(false);
        
        foreach (FBRequest request in requests)
        {
            // Requests that already have a row, matched by id, are skipped, so the refetch on each
            // reopen adds only new ones.
            if (messageViews.Find(messageView => messageView.Request.id.Equals(request.id)) == null)
            {
                BuildRequestView(request);
            }
        }
        
        if (requests.Count == 0)
        {
            NoMessagesView.SetActive(true);
        }
    }

    private void BuildRequestView(FBRequest request)
    {
        GameObject viewSample;
        
        // Only ask and send requests get a row; any other action type is ignored and never enters
        // messageViews.
        if (request.action_type.Equals(FBActionType.AskFor))
        {
            viewSample = RequestMessageSample;
        } else if (request.action_type.Equals(FBActionType.Send))
        {
            viewSample = GiftMessageSample;
        }
        else
        {
            return;
        }
        
        FBMessageView view = ((GameObject) Instantiate(viewSample)).GetComponent<FBMessageView>();
        view.transform.SetParent(MessagesView.transform);
        // Depth and scale are reset after reparenting into the layout, so the copy sits flat in
        // the list at its own size.
        view.transform.SetLocalPositionZ(0);
        view.transform.localScale = Vector3.one;
        view.Request = request;
        
        messageViews.Add(view);
    }

    private void AcceptRequest(FBMessageView requestView)
    {
        FBRequest req = requestView.Request;
        Hints hints = Singleton<GameEngine>.Instance.Hints;
        
        // Any item type other than Guide, Pass or Flashlight falls back to the codelight count.
        Currency targetCurrency = hints.CodelightCount;

        switch (req.graphObject.type)
        {
            case FBItemType.Guide:
                targetCurrency = hints.GuideCount;
                break;
            
            case FBItemType.Pass:
                targetCurrency = hints.PassCount;
                break;
            
            case FBItemType.Flashlight:
                targetCurrency = hints.FlashlightCount;
                break;
        }
        
        // An ask for an item that can't be sent is not accepted, so it stays on the server.
        if (req.action_type.Equals(FBActionType.AskFor) && !manager.RequestableItems.ContainsKey(req.graphObject.type))
            return;

        // The gift or the reply happens only inside the removal callback, after the server request
        // for removal returns.
        manager.RemoveUserRequest(req.id, () =>
        {
            if (req.action_type.Equals(FBActionType.Send))
            {
                targetCurrency.Give(1);
            }
            else if (req.action_type.Equals(FBActionType.AskFor))
            {
                SendItem(req.graphObject.type, req.from.id);
            }
            
            RemoveRequestView(requestView);
        });
    }
    
    private void RemoveRequestView(FBMessageView requestView)
    {
        messageViews.Remove(requestView);
        Utils.Destroy(requestView.gameObject);

        // The mailbox button is optional; when it is set, it is told how many rows remain.
        if (MailboxBtn)
        {
            MailboxBtn.UpdateMessagesCountView(messageViews.Count);
        }
    }

    private void SendItem(string itemType, string recipientId, Action OnSentCallback = null)
    {
        Debug.Log("Sending Item: "+ itemType);
        
        // AcceptRequest sends only the requestable items.
        string actionLink = manager.RequestableItems[itemType];
        
        string message = Strings.Get("Facebook.Send.Msg");
        string title = Strings.Get("Facebook.Send.Title");
        
        // Sends the item to the single asker as a Send request; the object id comes from the
        // manager's requestable-item link map.
        FB.AppRequest(
            message: message,
            actionType: Facebook.OGActionType.Send,
            objectId: actionLink,
            to: new []{recipientId},
            data: string.Empty,
            title: title,
            callback: res => 
            {
                if (res.Error == null && OnSentCallback != null)
                {
                    OnSentCallback();
                }
            }
        );
    }

    public void OnConnectClick()
    {
        manager.Login();
    }

    public void OnInviteClick()
    {
        Hide();
        // Opens the invite popup three quarters of the way through this popup's hide animation,
        // e.g. 0.3 s after hiding when AnimationTime is 0.4.
        LeanTween.delayedCall(AnimationTime * 0.75f, InvitePopup.Show);
    }

    public void OnSelectAllClick()
    {
        selectedAll = !selectedAll;
        // Cancelling first stops an unfinished scale tween from fighting the new one when clicks
        // come quickly.
        LeanTween.cancel(SelectAllTick);
        if (selectedAll)
        {
            LeanTween.scale(SelectAllTick, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            LeanTween.scale(SelectAllTick, Vector3.zero, 0.1f);
        }
        
        foreach (FBMessageView messageView in messageViews)
        {
            messageView.IsSelected = selectedAll;
        }
    }

    public void OnAcceptClick()
    {
        foreach (FBMessageView messageView in messageViews)
        {
            // Only selected rows are accepted; each goes through AcceptRequest's server removal on
            // its own.
            if (messageView.IsSelected)
            {
                AcceptRequest(messageView);
            }
        }
    }
}
