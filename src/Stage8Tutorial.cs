/*
 * Two-step tutorial. It points at the help button until the tips panel is active, then at the
 * panel's info button until the info popup is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage8Tutorial : TutorialController
{
    private GameObject TipsPanel;
    private GameObject InfoPopup;
    private GameObject HelpBtn;
    private GameObject InfoBtn;

    protected override void InitTutorial()
    {
        DeclarePhases(new TutorialPhase(FirstPhase), new TutorialPhase(SecondPhase));

        TipsPanel = GameView.Inventory.panel;
        InfoPopup = GameView.Inventory.InfoPopup.gameObject;

        InfoBtn = TipsPanel.transform.Find("info").gameObject;
        // The help button is looked up by path under the inventory object, so a missing child
        // makes the .gameObject access throw.
        HelpBtn = GameView.Inventory.transform.Find("HelpButton/open").gameObject;
    }

    private IEnumerator FirstPhase()
    {
        ShowPointer(1.95f, -1.95f);

        SetTouchableObject(HelpBtn);

        // Polls every 0.1 s until the tips panel becomes active.
        while (!TipsPanel.activeSelf)
            yield return new WaitForSeconds(0.1f);

        NextTutorialPhase();
    }


    private IEnumerator SecondPhase()
    {
        ShowPointer(1.68f, -0.86f);

        SetTouchableObject(InfoBtn);

        while (!InfoPopup.activeSelf)
            yield return new WaitForSeconds(0.1f);

        EndTutorial();
    }
}
