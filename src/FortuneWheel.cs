using System;
using UnityEngine;

/// <summary>
/// The wheel: a spin records the spin time, turns the wheel to a random sector over SpinTime
/// seconds, then reports that sector's reward and shows it in the reward popup.
/// </summary>
public class FortuneWheel : MonoBehaviour
{
    /// <summary>
    /// A sector of the wheel and what it gives: an item id of ItemSprites ("coins", "pass",
    /// "flashlight", "codelight", "ink") and an amount.
    /// </summary>
    [Serializable]
    public class Sector
    {
        public string ItemId;
        public int Amount;
    }

    private const int FullTurns = 3;

    public Sector[] Sectors;
    public FortuneWheelRewardPopup RewardPopup;
    public float SpinTime = 4f;

    public event Action<Sector> OnSpinFinished = reward => {};

    public bool IsSpinning { get; private set; }

    public void Spin()
    {
        IsSpinning = true;
        SoundManager.Instance.PlaySpinningSound();
        GameEngine.Instance.LastSpinTime = GameEngine.Instance.CurrentTime.Value;

        // Sector i comes under the pointer at the top when the wheel has turned i sectors
        // clockwise, after a few full turns.
        int sector = UnityEngine.Random.Range(0, Sectors.Length);
        float angle = FullTurns * 360f + sector * 360f / Sectors.Length;
        transform.localEulerAngles = Vector3.zero;
        LeanTween.rotateAroundLocal(gameObject, Vector3.back, angle, SpinTime).setEase(LeanTweenType.easeOutQuart).setOnComplete(() =>
        {
            IsSpinning = false;
            OnSpinFinished(Sectors[sector]);
            RewardPopup.Show(Sectors[sector]);
        });
    }
}
