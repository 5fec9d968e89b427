using UnityEngine;

/// <summary>
/// A room opened by a code: the "Code Toggle Button" opens and closes the code tab, and the right
/// code opens the doors unless a room does something else.
/// </summary>
public class CodeGameView : GameView
{
    public CodeTabScript CodeTab;

    protected override void Start()
    {
        base.Start();
        CodeTab.OnCodeCompleted = OnCodeTabCompleted;
    }

    public void OnCodeTabToggleClick()
    {
        SoundManager.Instance.PlayClickSound();
        CodeTab.gameObject.SetActive(!CodeTab.gameObject.activeSelf);
    }

    public bool IsCodeTabActive()
    {
        return CodeTab.gameObject.activeSelf;
    }

    public CodeTabScript GetCodeTab()
    {
        return CodeTab;
    }

    protected virtual void OnCodeTabCompleted()
    {
        OpenDoors();
    }
}
