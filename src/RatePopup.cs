/*
 * Popup that opens the current platform's store rating page and records that the game was rated.
 */
using System.Collections.Generic;
using UnityEngine;

public class RatePopup : Popup
{
    private const string DefaultLink = "https://play.google.com/store/apps/details?id=APP_PACKAGE_ID";

    public int[] ShowInLevels;
    public Dictionary<RuntimePlatform, string> RateLinks;

	private void Awake()
	{
	    base.Awake();
	    RateLinks = new Dictionary<RuntimePlatform, string>()
	    {
	        {RuntimePlatform.Android, DefaultLink},
            {RuntimePlatform.IPhonePlayer, "itms-apps://itunes.apple.com/app/idAPP_STORE_ID"},
            {RuntimePlatform.WP8Player, string.Empty}
	    };
	}

    public void Rate()
    {


        string link;
        // An absent platform leaves link null and the listed empty entry is empty, so both fall
        // back to the Android link.
        RateLinks.TryGetValue(Application.platform, out link);
        if (string.IsNullOrEmpty(link))
        {
            link = DefaultLink;
        }

        Application.OpenURL(link);
        // Set right after the URL opens, whether or not a rating is actually left.
        GameEngine.Instance.IsRated = true;
    }

    public void OnRateClick()
    {
        Rate();
        Hide();
    }
}
