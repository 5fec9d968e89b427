/*
 * Shows a badge with the number of pending Facebook app requests. Start subscribes to the
 * manager's login and logout events, hides the badge and polls every 30 seconds. A poll is skipped
 * while logged out or while the messages popup is open; otherwise it forces a fresh query instead
 * of using the manager's cache. Logging out sets the count to zero, which shrinks the badge away.
 */
using System;
using UnityEngine;

public class FBMailboxBtn : MonoBehaviour
{
    private const float UpdateCountRateInSeconds = 30.0f;

    public FBMessagesPopup MessagesPopup;
    public GameObject MessagesBadge;
    public TypogenicText MessagesCount;

    private FBManager manager;

    /// <summary>
    /// -1 matches no real count, so the first call to UpdateMessagesCountView always updates the
    /// badge, even for zero.
    /// </summary>
    private int currentCount = -1;

    private void Start()
    {
        manager = Singleton<GameEngine>.Instance.FacebookManager;
        manager.OnLoggedOutAction += OnLoggedOut;
        manager.OnLoggedInAction += OnLoggedIn;
        MessagesBadge.SetActive(false);
        // The first poll also waits 30 seconds; an earlier count comes only from the login event.
        InvokeRepeating("UpdateMessagesCount", UpdateCountRateInSeconds, UpdateCountRateInSeconds);
    }

    private void OnLoggedIn()
    {
        UpdateMessagesCount();
    }

    private void OnLoggedOut()
    {
        UpdateMessagesCountView(0);
    }

    private void UpdateMessagesCount()
    {
        if (!manager.IsConnected || MessagesPopup.gameObject.activeSelf)
            return;

        manager.GetUserRequests(requests =>
            {
                UpdateMessagesCountView(requests.Count);
            }, true
        );
    }

    public void UpdateMessagesCountView(int count)
    {
        if (currentCount == count)
            return;

        // Stops a running grow or shrink so the new tween is the only one acting on the badge.
        LeanTween.cancel(MessagesBadge);
        if (count > 0)
        {
            MessagesCount.Text = count.ToString();
            // The badge starts at zero scale and pops up to full size with an overshooting ease.
            MessagesBadge.transform.localScale = Vector3.zero;
            LeanTween.scale(MessagesBadge, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
            MessagesBadge.SetActive(true);
        }
        else
        {
            // The badge is only scaled to zero and stays active.
            LeanTween.scale(MessagesBadge, Vector3.zero, 0.15f);
        }

        currentCount = count;
    }

    private void OnDestroy()
    {
        // Detaches from the manager's events so it no longer calls into a destroyed button.
        manager.OnLoggedInAction -= OnLoggedIn;
        manager.OnLoggedOutAction -= OnLoggedOut;
    }
}
