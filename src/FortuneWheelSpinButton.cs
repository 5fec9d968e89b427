using UnityEngine;

/// <summary>
/// Shows ReadyView when the wheel may spin and the countdown otherwise. The wheel spins once per
/// GameEngine.FortuneWheelCooldown, and only on synced time.
/// </summary>
public class FortuneWheelSpinButton : MonoBehaviour, ICountDownStates
{
    public FortuneWheel Wheel;
    public GameObject ReadyView;
    public GameObject OnCooldownView;
    public TypogenicTimeView CountdownView;

    private CountDownProcessor countDownProcessor;

    private void Start()
    {
        countDownProcessor = gameObject.AddComponent<CountDownProcessor>();
        UpdateCountdown();
    }

    /// <summary>
    /// ReadyView's click trigger sends this.
    /// </summary>
    public void OnSpinClick(EventData eventData)
    {
        if (Wheel.IsSpinning)
            return;

        SoundManager.Instance.PlayClickSound();
        countDownProcessor.TryToMakeAction(() =>
        {
            Wheel.Spin();
            UpdateCountdown();
        }, true);
    }

    public void SetDefaultState()
    {
        ReadyView.SetActive(true);
        OnCooldownView.SetActive(false);
    }

    public void SetCountDownState()
    {
        ReadyView.SetActive(false);
        OnCooldownView.SetActive(true);
    }

    private void UpdateCountdown()
    {
        var endTime = GameEngine.Instance.LastSpinTime.AddSeconds(GameEngine.FortuneWheelCooldown);
        countDownProcessor.Init(endTime, CountdownView, this);
    }
}
