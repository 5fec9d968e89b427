/*
 * Standard popup that, when hidden on level 8, notifies the camera's stage script.
 */
using UnityEngine;

public class InfoPopup : Popup 
{
    public override void Hide()
    {
        base.Hide();
        if (GameEngine.Instance.GetCurrentLevelNumber() == 8)
        {
            Camera.main.GetComponent<Stage8Script>().OnInfoPopupClose();
        }
    }
}
