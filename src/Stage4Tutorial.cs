/*
 * A single-phase tutorial that shows the shake hint, then checks every 0.1 s until the shake event
 * has set the flag, and ends.
 */
using UnityEngine;
using System.Collections;

public class Stage4Tutorial : TutorialController
{
    bool shaken = false;
    protected override void InitTutorial()
    {
        DeclarePhases(new TutorialPhase(FirstPhase));
        GameView.OnShakeAction += delegate { shaken = true; };
    }

    IEnumerator FirstPhase()
    {
        ShowShake();
        while (!shaken)
        {
            yield return new WaitForSeconds(.1f);
        }

        EndTutorial();
    }
}
