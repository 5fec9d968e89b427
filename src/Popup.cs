/*
 * Generic popup that finds its Background and Content children. It shows by fading the background
 * to its authored alpha while scaling the content up from zero, and hides by reversing both. The
 * begin and end events toggle IsAnimating, which makes Show and Hide ignore calls mid-animation,
 * and the hide-end event deactivates the object.
 */
using System;
using UnityEngine;

public class Popup : PopupBehaviour 
{
    public enum PopupAnimation
    {
        Scale,
    }
    /// <summary>
    /// Empty initial handlers let the events be invoked without null checks.
    /// </summary>
    public event Action OnShowAnimationBegin = () => {};
    public event Action OnShowAnimationEnd = () => {};
    public event Action OnHideAnimationBegin = () => {};
    public event Action OnHideAnimationEnd = () => {};

    public float AnimationTime = 0.35f;

    public PopupAnimation AnimationType;

    protected float ShowAnimationTime;
    protected float HideAnimationTime;

    protected float BackgroundAlpha;
    protected Action<Popup> ShowAnimation;
    protected Action<Popup> HideAnimation;

    /// <summary>
    /// Takes the popup as a parameter because a field initializer cannot reference this; it reads
    /// the times and alpha set in Awake.
    /// </summary>
    protected Action<Popup> ScaleShowAnimation = (Popup popup) =>
    {
        popup.OnShowAnimationBegin();
        popup.Background.transform.GetComponent<SpriteRenderer>().SetAlpha(0.0f);
        LeanTween.alpha(popup.Background, popup.BackgroundAlpha, popup.ShowAnimationTime);
        popup.Content.transform.localScale = Vector3.zero;
        LeanTween.scale(popup.Content, Vector3.one, popup.ShowAnimationTime).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            popup.OnShowAnimationEnd();
        });
    };

    protected Action<Popup> ScaleHideAnimation = (Popup popup) =>
    {
        popup.OnHideAnimationBegin();
        
        LeanTween.alpha(popup.Background, 0, popup.HideAnimationTime);
        
        LeanTween.scale(popup.Content, Vector3.zero, popup.HideAnimationTime).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            popup.OnHideAnimationEnd();
        });
    };

    public GameObject Background { get; private set; }
    public GameObject Content { get; private set; }
    
    protected virtual void Awake()
    {
        Background = transform.FindChild("Background").gameObject;
        Content = transform.FindChild("Content").gameObject;

        // The alpha authored on the background sprite becomes the show target, because the show
        // animation first resets it to zero.
        BackgroundAlpha = Background.GetComponent<SpriteRenderer>().color.a;

        ShowAnimationTime = AnimationTime;
        HideAnimationTime = AnimationTime;

        OnShowAnimationBegin += () => { IsAnimating = true; };
        OnShowAnimationEnd += () => { IsAnimating = false; };
        OnHideAnimationBegin += () => { IsAnimating = true; };
        OnHideAnimationEnd += () => { IsAnimating = false; 
                                      gameObject.SetActive(false);};

        
        switch (AnimationType)
        {
            case PopupAnimation.Scale:
                ShowAnimation = ScaleShowAnimation;
                HideAnimation = ScaleHideAnimation;
                break;
        }
    }
	
	public override void Show()
	{	
	    if(IsAnimating) return;
	
		SoundManager.Instance.PlayPopupOpenSound();
		gameObject.SetActive(true);
	    
	    ShowAnimation(this);
	}
	
	public override void Hide()
	{
		if(IsAnimating) return;

		SoundManager.Instance.PlayPopupCloseSound();
		HideAnimation(this);
	}

    /// <summary>
    /// Runs as the show animation begins, before the content has scaled in.
    /// </summary>
    public void AddOnShowAction(Action onShow)
    {
        OnShowAnimationBegin += onShow;
    }

    /// <summary>
    /// Runs after the hide animation, following the Awake handler that deactivates the popup.
    /// </summary>
    public void AddOnHideAction(Action onHide)
    {
        OnHideAnimationEnd += onHide;
    }
}
