using UnityEngine;

/// <summary>
/// The fortune wheel scene. Coming from the map's wheel story step, it moves the story on and
/// attaches the wheel tutorial; the back key returns to the map.
/// </summary>
public class FortuneWheelView : BaseView
{
    public FortuneWheel Wheel;
    public FortuneWheelSpinButton SpinButton;
    public FortuneWheelRewardPopup RewardPopup;

    protected override void Start()
    {
        base.Start();
        SoundManager.Instance.PlayFortuneMusic();

        if (gameEngine.StoryLinePhase == StoryLine.WheelMap)
        {
            gameEngine.StoryLinePhase = StoryLine.WheelInner;
            StoryLineTutorials.AttachTutorial(gameObject, StoryLine.WheelInner);
        }
    }

    protected override void OnBackBtnClick()
    {
        SceneManager.Instance.Load("MapScene");
    }
}
