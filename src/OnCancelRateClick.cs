/*
 * When touched, plays the click sound and deactivates this object's parent.
 */
using UnityEngine;

public class OnCancelRateClick : MonoBehaviour {
    public void OnTouchDown()
    {
        Singleton<SoundManager>.Instance.Click.Play();
        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
