/*
 * Shows a left-tilt hint and checks every half second until the key is in the inventory. The hint
 * hides once the bus is left of x = 0. It is shown again if the bus is back at or right of x = 0
 * while phone is inactive.
 */
using System.Collections;
using UnityEngine;

public class Stage5Tutorial : TutorialController {
    GameObject bus;

    protected override void InitTutorial()
    {
        DeclarePhases(new TutorialPhase(FirstPhase));
        bus = GameObject.Find("VW");
    }

    IEnumerator FirstPhase()
    {
        SetTouchableObject(GameObject.Find("Key"));
        
        ShowTilt(TutorialController.Direction.Left);
        while (!GameView.Inventory.ContainsItem("Key"))
        {
            if (bus.transform.position.x < 0)
            {
                HideTilt();
            }
            else if (!phone.activeSelf)
            {
                ShowTilt(TutorialController.Direction.Left);
            }

            yield return new WaitForSeconds(.5f);
        }
         EndTutorial();
    }
}
