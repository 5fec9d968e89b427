/*
 * Returns the localized text for a key from SmartLocalization's LanguageManager.
 */
using SmartLocalization;

public static class Strings
{
    public static string Get(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }
}
