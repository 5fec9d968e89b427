/*
 * Gives the current time and prefers a network time. Sync starts one coroutine that asks
 * NetworkTime up to five times, waiting 1.5 s after each failure. When a time arrives, it is
 * stored with the realtime clock reading at that moment, and Value adds the realtime elapsed since
 * then. Until that happens, Value is the local UTC clock. Enabling the object or resuming the app
 * retries the sync while it is still unsynced.
 */
using System;
using System.Collections;
using UnityEngine;

public class CurrentTime : MonoBehaviour
{
    private const string TimeProvider = "http://currentmillis.com/api/millis-since-unix-epoch.php";
    private const int ConnectAttempts = 5;
    private const float ConnectTimeout = 1.5f;

    private DateTime? networkTime;

    private float networkSyncTimeSinceStartup;

    private bool gettingNetworkTime;

    public DateTime Value
    {
        get { return IsSynced ? GetSyncedTime() : DateTime.UtcNow; }
    }

    public bool IsSynced
    {
        get { return networkTime != null; }
    }

    public void Sync()
    {
        // The flag keeps two lookups from running at once.
        if (!IsSynced && !gettingNetworkTime)
            StartCoroutine(GetNetworkTime());
    }

    private IEnumerator GetNetworkTime()
    {
        gettingNetworkTime = true;

        for (int i = 0; i < ConnectAttempts; i++)
        {
            // GetTime blocks the frame for up to its 3 s receive timeout and returns null on any
            // failure.
            networkTime = NetworkTime.GetTime();

            if (networkTime != null)
            {
                networkSyncTimeSinceStartup = Time.realtimeSinceStartup;
                break;
            }

            yield return new WaitForSeconds(ConnectTimeout);
        }

        gettingNetworkTime = false;
    }

    private DateTime GetSyncedTime()
    {
        // Example: synced at realtime 10 s to 12:00:00, read at 25 s gives 12:00:15.
        return networkTime.Value.AddSeconds(Time.realtimeSinceStartup - networkSyncTimeSinceStartup);
    }

    public void OnEnable()
    {
        Sync();
    }

    private void OnApplicationPause(bool pause)
    {
        if(!pause && !IsSynced)
        {
            Sync();
        }
    }
}
