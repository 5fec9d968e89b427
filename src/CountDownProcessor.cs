/*
 * Runs a per-second countdown to a given end time, measured against the GameEngine's current time.
 * Init must be called first: it stores the end time, the view and the state callbacks, stops any
 * running coroutine, then either starts counting or switches to the default state. While counting,
 * TimeLeft is recomputed each second, OnTimeUpdate fires and the view is refreshed.
 * TryToMakeAction runs an action only once the time is up, and it can first require synced time.
 */
using System;
using System.Collections;
using UnityEngine;

public class CountDownProcessor : MonoBehaviour {
    /// <summary>
    /// The empty default lambda lets the coroutine call OnTimeUpdate without a null check.
    /// </summary>
    public Action OnTimeUpdate = () => {};
    
    public TimeSpan TimeLeft { get; private set; }
    
    private DateTime countdownEndTime;
    private bool isCountDown;
    private TypogenicTimeView timeView;
    private ICountDownStates countDownStates;
    private IEnumerator timeLeftCountdown;
    
    public void Init(DateTime pCountdownEndTime, TypogenicTimeView pTimeView, ICountDownStates pCountDownStates) {
        // The flag is cleared here so StartCountDown will start a fresh coroutine for the new end
        // time.
        isCountDown = false;
        countdownEndTime = pCountdownEndTime;
        timeView = pTimeView;
        countDownStates = pCountDownStates;
        
        if (timeLeftCountdown != null) {
            StopCoroutine(timeLeftCountdown);
        }
        
        if (!IsTimeUp()) { 
            StartCountDown(); 
        } else {
            countDownStates.SetDefaultState();
        }
    }
    
    private bool IsTimeUp() {
        return countdownEndTime <= Singleton<GameEngine>.Instance.CurrentTime.Value;
    }
    
    public void StartCountDown() {
        // This guard keeps a second coroutine from starting while one is already counting.
        if (!isCountDown) {
            isCountDown = true;
            countDownStates.SetCountDownState();
            timeLeftCountdown = TimeLeftCountdown();
            StartCoroutine(timeLeftCountdown);
        }
    }
    
    IEnumerator TimeLeftCountdown() {
        TimeLeft = countdownEndTime - Singleton<GameEngine>.Instance.CurrentTime.Value;
        // For example, with the end 2.5 s away, the loop ticks at about 2.5 s, 1.5 s and 0.5 s,
        // then switches to the default state.
        while (TimeLeft.TotalMilliseconds > 0) {
            OnTimeUpdate();
            timeView.SetTime(TimeLeft, false);
            yield return new WaitForSeconds(1f);
            TimeLeft = countdownEndTime - Singleton<GameEngine>.Instance.CurrentTime.Value;
        }
        countDownStates.SetDefaultState();
    }
    
    public void TryToMakeAction(Action action, bool requireSyncedTime=false) {
        if (!requireSyncedTime || Singleton<GameEngine>.Instance.CurrentTime.IsSynced)
        {
            // If the time is not up yet, the action is not run; instead the countdown is started
            // so the remaining time is shown.
            if (IsTimeUp()) {
                action();
            } else {
                StartCountDown();
            }
        }
        else
        {
            // Without synced time, the action is dropped: a short-lived popup is shown and a sync
            // is requested.
            Instantiate(Resources.Load("Prefabs/CheckConnectionPopup"));
            Singleton<GameEngine>.Instance.CurrentTime.Sync();
        }
    }
}
