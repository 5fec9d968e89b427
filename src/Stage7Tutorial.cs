/*
 * One-phase tutorial that runs on a fixed timer and never waits for input. It pulses a wall
 * highlight and then a floor highlight. Three times it shows a highlight with a downward arrow for
 * 2 s, with 0.5 s gaps, and then ends itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage7Tutorial : TutorialController
{
    private const float highlightAlpha = 0.6f;

    private GameObject highlightWall;
    private GameObject highlightFloor;

    protected override void InitTutorial()
    {
        DeclarePhases(new TutorialPhase(FirstPhase));

        GameObject tutorialStuff = GameObject.Find("TutorialStuff");

        highlightWall = tutorialStuff.transform.FindChild("highlight_wall").gameObject;
        highlightFloor = tutorialStuff.transform.FindChild("highlight_floor").gameObject;
    }

    private IEnumerator FirstPhase()
    {
        yield return new WaitForSeconds(0.4f);

        // Each custom highlight fades on its own with 1.5 s legs while the following steps
        // continue.
        ShowCustomHighlight(highlightWall);

        yield return new WaitForSeconds(2f);

        ShowCustomHighlight(highlightFloor);

        yield return new WaitForSeconds(3);

        ShowHighlight(new Vector3(-1.92f, 2.19f), highlightAlpha);
        ShowArrow(new Vector2(-1.53f, -0.98f), Direction.Down, Vector3.one * 0.7f);

        yield return new WaitForSeconds(2);

        HideArrow();
        HideHighlight();

        yield return new WaitForSeconds(0.5f);

        ShowHighlight(new Vector3(-1.16f, 0.96f), highlightAlpha);
        ShowArrow(new Vector2(-0.88f, -1.24f), Direction.Down, Vector3.one * 0.85f);

        yield return new WaitForSeconds(2);

        HideArrow();
        HideHighlight();

        yield return new WaitForSeconds(0.5f);

        ShowHighlight(new Vector3(-1.17f, -0.2f), highlightAlpha);
        // The arrow grows across the three spots, with scales 0.7, 0.85 and 1.
        ShowArrow(new Vector2(-1.03f, -1.58f), Direction.Down, Vector3.one * 1);

        yield return new WaitForSeconds(2f);

        HideArrow();
        HideHighlight();

        yield return new WaitForSeconds(0.5f);

        EndTutorial();
    }

    private void ShowCustomHighlight(GameObject highlightObject)
    {
        // Alpha is set to 0 before activation so the sprite does not show at its stored alpha
        // before the fade begins.
        highlightObject.GetComponent<SpriteRenderer>().SetAlpha(0);

        highlightObject.SetActive(true);
        LeanTween.alpha(highlightObject, highlightAlpha, 1.5f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().setLoopCount(2);
    }
}
