/*
 * Button code lock. Each click adds its tag to the input, and completing the code opens the doors
 * and hides the clock.
 */
using UnityEngine;

public class Stage60Script : GameView
{
    private string code = "dhekib";

    // Button is clicked
    public void OnButtonClick(EventData eventData)
    {
        SoundManager.Instance.PlayClickSound();

        ProcessUserInput(eventData.Tag);

        if (IsPatternCompleted(code))
            OpenDoors();
    }

    // Opens doors and hides clock
    public override void OpenDoors()
    {
        base.OpenDoors();
        LeanTween.hide(GameObject.Find("clock"));
    }
}
