/*
 * A map quest marker implementing IQuestView. Start finds the Indicator child and its InProgress
 * and Completed children, keyed by status, then calls UpdateQuestView. That call only resets the
 * view: it disables the 2D collider and hides every indicator, so the marker ends up unclickable
 * with no indicator visible.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtetia;

public class QuestPreview : ButtonScript, IQuestView
{
    private GameObject indicator;

    private Dictionary<QuestStatus, GameObject> indicatorViews;

    public string QuestId;

    protected override void Start()
    {
        base.Start();

        indicator = transform.Find("Indicator").gameObject;

        indicatorViews = new Dictionary<QuestStatus, GameObject>()
        {
            { QuestStatus.InProgress,	indicator.transform.FindChild("InProgress").gameObject},
            { QuestStatus.Completed,	indicator.transform.FindChild("Completed").gameObject},
        };

        UpdateQuestView();
    }

    public void UpdateQuestView()
    {
        ResetView();
    }

    public GameObject GetQuestViewObject()
    {
        return base.gameObject;
    }

    void ResetView()
    {
        collider2D.enabled = false;

        foreach (GameObject v in indicatorViews.Values)
        {
            v.SetActive(false);
        }
    }

    public string GetQuestId()
    {
        return QuestId;
    }
}
