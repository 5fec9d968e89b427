using System;
using UnityEngine;

/// <summary>
/// A panel of digit buttons (click triggers tagged with their digit, sending OnDigitClick here).
/// It shows the digits entered, clears a wrong full entry and reports the right code.
/// </summary>
public class CodeTabScript : MonoBehaviour
{
    public string Code;
    public TypogenicText CodeText;

    public Action OnCodeCompleted = () => {};

    private static readonly Color HighlightColor = new Color(1f, 0.85f, 0.3f);

    private string input = string.Empty;

    public void SetCode(string code)
    {
        Code = code;
        ShowInput(string.Empty);
    }

    public void OnDigitClick(EventData data)
    {
        SoundManager.Instance.PlayClickSound();
        ShowInput(input + data.Tag);

        if (input.Length < Code.Length)
        {
            return;
        }

        if (input == Code)
        {
            SoundManager.Instance.PlaySuccessSound();
            OnCodeCompleted();
        }
        else
        {
            SoundManager.Instance.PlayFailSound();
            ShowInput(string.Empty);
        }
    }

    /// <summary>
    /// Marks the digit buttons that make the code.
    /// </summary>
    public void EnableHighlights(bool enable)
    {
        foreach (ClickTrigger button in GetComponentsInChildren<ClickTrigger>(true))
        {
            bool inCode = !string.IsNullOrEmpty(button.Tag) && Code.Contains(button.Tag);
            button.GetComponent<SpriteRenderer>().color = enable && inCode ? HighlightColor : Color.white;
        }
    }

    private void ShowInput(string value)
    {
        input = value;
        CodeText.Text = input;
    }
}
