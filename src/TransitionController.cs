/*
 * Plays a scene-hiding or scene-showing animation through Animator triggers and runs a callback
 * when each one ends. HideScene also disables the scene's EventSystem. OnHideSceneComplete and
 * OnShowSceneComplete run whichever action was set last; nothing in this class calls them. While
 * the Animator is outside the Idle state, a screen-sized trigger collider is switched on.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class TransitionController : MonoBehaviour
{
    public string HideSceneTrigger = "hideScene";
    public string ShowSceneTrigger = "showScene";

    private Action hideCompleteAction;
    private Action showCompleteAction;

    private BoxCollider2D touchBlocker;

    public void OnHideSceneComplete()
    {
        if (hideCompleteAction != null)
            hideCompleteAction();
    }

    public void OnShowSceneComplete()
    {
        if (showCompleteAction != null)
            showCompleteAction();
    }

    public void SetOnHideCompleteAction(Action action)
    {
        // Replaces any earlier action. If it is null, nothing runs.
        hideCompleteAction = action;
    }

    public void SetOnShowCompleteAction(Action action)
    {
        showCompleteAction = action;
    }

    public void HideScene()
    {
        EventSystem eventSystem = FindObjectOfType<EventSystem>();
        if (eventSystem != null)
            eventSystem.enabled = false;

        gameObject.GetComponent<Animator>().SetTrigger(HideSceneTrigger);
    }

    public void ShowScene()
    {
        gameObject.GetComponent<Animator>().SetTrigger(ShowSceneTrigger);
    }

    private void Awake()
    {
        // The collider covers the BaseView camera area and starts switched off. Update turns it on
        // whenever layer 0 is not in Idle.
        touchBlocker = gameObject.AddComponent<BoxCollider2D>();
        touchBlocker.size = new Vector2(BaseView.CameraWidth, BaseView.CameraHeight);
        touchBlocker.isTrigger = true;
        touchBlocker.enabled = false;

        // The added SpriteRenderer puts this object on the "transition" sorting layer.
        SpriteRenderer renderer = gameObject.AddComponent<SpriteRenderer>();
        renderer.sortingLayerName = "transition";
    }

    private void Update()
    {
        touchBlocker.enabled = !gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle");
    }
}
