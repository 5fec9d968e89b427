/*
 * Mirrors the sound, music and notification flags from GameEngine settings onto three switchers
 * and writes every toggle back. GameEngine properties are saved when the hide animation ends.
 * Clicks arrive in OnSettingClick by tag, and a language switch refreshes every TextLocalization
 * found under the popup at Start.
 */
using UnityEngine;


public class SettingsPopup : Popup
{

    public SettingsSwitcher SoundSwitcher;
    public SettingsSwitcher MusicSwitcher;
    public SettingsSwitcher NotificationSwitcher;
    public LocalizationBtn LanguageSwitcher;
    public GameObject RestoreButton;

    TextLocalization[] localizedComponents;
    Settings settings;

    void Start()
    {
        settings = Singleton<GameEngine>.Instance.Settings;

        // States are applied before the handlers are attached, so loading them neither writes back
        // to settings nor mutes the music.
        SoundSwitcher.SetState(settings.Sounds);
        MusicSwitcher.SetState(settings.Music);
        NotificationSwitcher.SetState(settings.Notifications);

        SoundSwitcher.OnSwitchState += () =>
        {
            settings.Sounds = SoundSwitcher.State;
        };

        MusicSwitcher.OnSwitchState += () =>
        {
            settings.Music = MusicSwitcher.State;
            Singleton<SoundManager>.Instance.MuteMusicSource(!settings.Music);
        };

        NotificationSwitcher.OnSwitchState += () =>
        {
            settings.Notifications = NotificationSwitcher.State;
        };

        // Collected once, so text components added under the popup later are not refreshed on a
        // language switch.
        localizedComponents = gameObject.GetComponentsInChildren<TextLocalization>();

        OnHideAnimationEnd += () =>
        {
            Singleton<GameEngine>.Instance.SaveProperties();
        };
    }

    public void OnSettingClick(EventData data)
    {
        switch (data.Tag)
        {
            case "sound":
                SoundSwitcher.SwitchState();
                break;

            case "music":
                MusicSwitcher.SwitchState();
                break;

            case "notification":
                NotificationSwitcher.SwitchState();
                break;

            case "language":
                LanguageSwitcher.SwitchLanguage();
                foreach (TextLocalization component in localizedComponents)
                {
                    component.UpdateText();
                }
                break;
        }

        // The click sound plays for every tag, including unknown tags that change nothing.
        Singleton<SoundManager>.Instance.PlayClickSound();
    }
}
