/*
 * Pause overlay: Show fades the background in and slides the content down with an overshoot, and
 * freezes game time only once that finishes; Hide reverses both and deactivates the object. Show
 * and Hide are ignored while a tween is running. The button class fades its own sprite in on
 * select and out on deselect.
 */
using UnityEngine;

public class PausePopupButton: ButtonScript
{
    protected override void Select()
    {
        // Cancelling first keeps an unfinished fade-out from fighting this fade-in.
        LeanTween.cancel(this.gameObject);
        LeanTween.alpha(this.gameObject, 0.6f, 0.05f);
    }

    protected override void Deselect()
    {
        LeanTween.cancel(this.gameObject);
        LeanTween.alpha(this.gameObject, 0f, 0.15f);
    }
}

public class PausePopupScript : PopupBehaviour
{
	private const float BackgroundAlpha = 0.85f;
	private const float AnimationTime = 0.25f;
    private const float ContentHidePosition = 6.7f;
	private const float ContentShowPosition = 0f;

    public GameObject Background;
    public GameObject Content;
	
	public void Awake()
	{
		name = "PausePopup";

        // Starts transparent, above view and inactive, so the first Show animates from hidden.
        Color c = Background.GetComponent<SpriteRenderer>().color;
        c.a = 0f;
        Background.GetComponent<SpriteRenderer>().color = c;

		Vector3 pos = Content.transform.position;
		pos.y = ContentHidePosition;
		Content.transform.position = pos;

		gameObject.SetActive(false);
	}
	
	public override void Show()
	{
		if(IsAnimating) return;
			   
	    IsAnimating = true;

		gameObject.SetActive(true);
		
		LeanTween.alpha(Background, BackgroundAlpha, AnimationTime);
		LeanTween.moveLocalY(Content, ContentShowPosition, AnimationTime)
		     .setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
		     { 
                   IsAnimating = false;

                    // Freezing after the slide lets the show animation play at normal speed.
                    Time.timeScale = 0;
		     });
	}
	
	public override void Hide()
	{
		if(IsAnimating) return;
			   
		IsAnimating = true;

		LeanTween.alpha(Background, 0, AnimationTime);

        LeanTween.moveLocalY(Content, ContentHidePosition, AnimationTime).setEase(LeanTweenType.easeInBack)
		         .setOnComplete(()=>
		        {
					IsAnimating = false;
					gameObject.SetActive(false);
				});
	}
	
	public void OnPlayClick()
	{
	    // Both buttons restore time first, since the game would otherwise stay frozen.
	    Time.timeScale = 1;
		SoundManager.Instance.Click.Play();
		Hide();
	}
	
	public void OnMenuClick()
	{
        Time.timeScale = 1;
		SoundManager.Instance.Click.Play();
		SceneManager.Instance.Load("MapScene");
	}

}
