/*
 * Each time the object is enabled, sets its TypogenicText to the localized text for Name.
 */
using SmartLocalization;
using UnityEngine;

public class TextLocalization : MonoBehaviour
{
    public string Name;

    private void OnEnable()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        gameObject.GetComponent<TypogenicText>().Text = LanguageManager.Instance.GetTextValue(Name);
    }
}
