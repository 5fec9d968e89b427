/*
 * Base for popups: Show and Hide, plus a flag that subclasses set during animations.
 */
using UnityEngine;

public abstract class PopupBehaviour : MonoBehaviour {

    protected bool IsAnimating;

    public abstract void Show();

    public abstract void Hide();
}
