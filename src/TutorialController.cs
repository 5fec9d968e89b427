/*
 * Runs a scripted tutorial as a list of coroutine phases over the game view. Start switches off
 * each camera's SpriteRaycaster and puts a RestrictedRaycaster in its list, finds or spawns the
 * tutorial layer, and wires the popup's OK button back to this object. It then has the subclass
 * fill Phases through InitTutorial and starts phase 0. Each later phase change hides the hint
 * sprites and resets hittable objects, then starts the next phase after a short delay, or ends the
 * tutorial once the index passes the last phase. OK presses go through OnOkButtonClick, which
 * defaults to advancing the phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialController : MonoBehaviour
{
    /// <summary>
    /// None and Up fall through the arrow switch to the default rotation of 0.
    /// </summary>
    protected enum Direction { None, Left, Right, Up, Down }
    protected enum DialogPosition { TOP, MIDDLE, UNDER_MIDDLE, BOTTOM };

    private Popup messagePopup;
    private TypogenicText messagePopupText;
    private GameObject messagePopupOkBtn;
    /// <summary>
    /// Children of the tutorial layer, looked up in Start; the Show and Hide helpers fade and
    /// toggle them.
    /// </summary>
    protected GameObject phone, hand, highlight, arrow;

    /// <summary>
    /// One entry per camera found in Start; while restriction is on, each one's HittableObjects
    /// list decides what can be touched.
    /// </summary>
    protected List<RestrictedRaycaster> Raycasters;
    protected GameView GameView;
    protected BaseView BaseView;

    protected List<TutorialPhase> Phases;
    /// <summary>
    /// Index into Phases; a value at or past Phases.Count ends the tutorial in
    /// OnTutorialPhaseChange.
    /// </summary>
    protected int CurrentTutorialPhase;
    /// <summary>
    /// Set to NextTutorialPhase in Start; ShowMultiMessage swaps it out until its last message is
    /// reached.
    /// </summary>
    protected System.Action OnOkButtonClick;

    /// <summary>
    /// Re-added after every Clear of the hittable lists, so these stay touchable in every phase.
    /// </summary>
    protected List<GameObject> UnrestrictedObjects;

    public GameObject TutorialLayer { get; protected set; }
    public bool IsComplete { get; private set; }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        BaseView = gameObject.GetComponent<BaseView>();
        // Null when the view is not a GameView; DeclareUnrestrictedObject checks this.
        GameView = BaseView as GameView;

        Raycasters = new List<RestrictedRaycaster>();
        Camera[] cameras = FindObjectsOfType<Camera>();
        foreach (Camera camera in cameras)
        {
            SpriteRaycaster spriteRaycaster = camera.GetComponent<SpriteRaycaster>();
            if (spriteRaycaster != null)
            {
                spriteRaycaster.enabled = false;
            }

            // Reuses a RestrictedRaycaster already on the camera, so running Start again does not
            // stack a second one. The engine's null check, not ??, tells a missing component.
            RestrictedRaycaster restrictedRaycaster = camera.GetComponent<RestrictedRaycaster>();
            Raycasters.Add(restrictedRaycaster != null ? restrictedRaycaster : camera.gameObject.AddComponent<RestrictedRaycaster>());
        }

        // A spawned prefab instance gets "(Clone)" appended by Instantiate, so it is renamed to
        // match this Find next time.
        TutorialLayer = GameObject.Find("TutorialLayer");
        if (!TutorialLayer)
        {
            TutorialLayer = (GameObject)Instantiate(Resources.Load("Tutorial Layer/Prefabs/Tutorial Layer"));
            TutorialLayer.name = "TutorialLayer";
        }

        messagePopup = TutorialLayer.transform.FindChild("MessagePopup").GetComponent<Popup>();
        messagePopupText = messagePopup.transform.FindChild("Content/MessageText").GetComponent<TypogenicText>();
        messagePopupOkBtn = messagePopup.transform.FindChild("Content/OkBtn").gameObject;
        ButtonScript button = messagePopupOkBtn.transform.Find("btn").GetComponent<ButtonScript>();
        // The button is pointed at this GameObject with the method name of the private
        // OnOkBtnClick handler below.
        button.CallRecipient = gameObject;
        button.OnClick = "OnOkBtnClick";

        phone = TutorialLayer.transform.FindChild("phone").gameObject;
        hand = TutorialLayer.transform.FindChild("hand").gameObject;
        highlight = TutorialLayer.transform.FindChild("highlight").gameObject;
        arrow = TutorialLayer.transform.FindChild("arrow").gameObject;

        // Must follow the lookups above, since it reads messagePopupOkBtn and fills the Raycasters
        // list built earlier.
        DeclareUnrestrictedObject();

        // Phases has to exist before InitTutorial fills it; BeginTutorial then reads Phases[0],
        // which throws if no phase was declared.
        Phases = new List<TutorialPhase>();
        OnOkButtonClick = NextTutorialPhase;

        InitTutorial();

        BeginTutorial();
    }

    protected abstract void InitTutorial();

    public void ShowMessage(string message, bool showOkBtn = false, bool autoType = true, float positionY = -1)
    {
        messagePopupOkBtn.SetActive(showOkBtn);

        messagePopup.Show();
        if (autoType)
        {
            messagePopupText.Text = string.Empty;
            LeanTween.delayedCall(0.35f, () => { messagePopupText.GetComponent<AutoTypeText>().Type(message); }); // animation required before type
        }
        else
        {
            messagePopupText.Text = message;
        }

        // Only the world y of the content moves; the default of -1 places it at y = -1, not at its
        // prefab position.
        var contentPos = messagePopup.Content.transform.position;
        contentPos.y = positionY;
        messagePopup.Content.transform.position = contentPos;
    }

    /// <summary>
    /// During the sequence the OK button is always shown; showOkBtn only decides whether it stays
    /// after the last message. With three messages, the first two presses show messages two and
    /// three, and the third press restores NextTutorialPhase and fires OnLastMessage.
    /// </summary>
    public void ShowMultiMessage(string[] messages, System.Action OnLastMessage = null, bool showOkBtn = false, bool autoType = true, float positionY = -1)
    {
        // Captured by the closure below, so the count survives between OK presses.
        int currentMessage = 0;

        ShowMessage(messages[currentMessage], true, autoType, positionY);

        var messageAutoType = messagePopupText.GetComponent<AutoTypeText>();

        OnOkButtonClick = () =>
        {
            if (currentMessage + 1 == messages.Length)
            {
                if (!showOkBtn)
                {
                    messagePopupOkBtn.SetActive(false);
                }
                // The default handler is restored, so the next OK press moves to the next phase,
                // unless the last-message callback installs its own.
                OnOkButtonClick = NextTutorialPhase;
                OnLastMessage?.Invoke();
            }
            else
            {
                currentMessage++;
                if (autoType)
                {
                    messageAutoType.Type(messages[currentMessage]);
                }
                else
                {
                    messagePopupText.Text = messages[currentMessage];
                }
            }
        };
    }

    public void HideMessage()
    {
        if (messagePopup.gameObject.activeSelf)
        {
            messagePopup.Hide();
        }
    }

    public void ShowPointer(Vector2 position)
    {
        ShowPointer(position.x, position.y);
    }

    public void ShowPointer(float x, float y)
    {
        // Hiding and cancelling first restarts the bob from the new spot instead of stacking
        // tweens.
        hand.SetActive(false);
        LeanTween.cancel(hand);

        hand.transform.localEulerAngles = Vector3.zero;

        // The hand sits on the side facing the origin. For x = 2, y = 3 both directions are -1,
        // giving -45 degrees and a bob of (-0.15, -0.15). At x = 0.01 or y = -0.01 the sign is 0,
        // so that axis gets no tilt factor or motion.
        var xDirection = -System.Math.Sign(x - 0.01);
        var yDirection = -System.Math.Sign(y + 0.01);

        hand.transform.position = new Vector3(x, y);
        hand.transform.localEulerAngles = new Vector3(0, 0, ((yDirection == 1) ? 135 : 45) * xDirection);

        var xMove = xDirection * 0.15f;
        var yMove = yDirection * 0.15f;

        LeanTween.alpha(hand, 1.0f, 0.5f);

        LeanTween.move(hand, new Vector3(hand.transform.position.x + xMove, hand.transform.position.y + yMove), 0.65f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();

        hand.SetActive(true);

    }

    protected void ShowArrow(Vector2 position, Direction direction)
    {
        ShowArrow(position, direction, Vector3.one);
    }

    protected void ShowArrow(Vector2 position, Direction direction, Vector3 scale)
    {
        arrow.SetActive(false);

        LeanTween.cancel(arrow);

        // Each case pairs a z rotation with a 0.3 unit bob along the matching axis; the default
        // bobs by -0.3 on y.
        Vector2 moveDirection = new Vector2(0, -0.3f);
        Vector3 rotation = Vector3.zero;

        switch (direction)
        {
            case Direction.Down:
                rotation.z = 180;
                moveDirection = new Vector2(0, 0.3f);
                break;
            case Direction.Left:
                rotation.z = 90;
                moveDirection = new Vector2(0.3f, 0);
                break;
            case Direction.Right:
                rotation.z = -90;
                moveDirection = new Vector2(-0.3f, 0);
                break;
        }

        arrow.transform.localEulerAngles = rotation;
        arrow.transform.localScale = scale;
        arrow.transform.position = position;

        LeanTween.alpha(arrow, 1.0f, 0.5f);

        LeanTween.move(arrow, new Vector3(position.x + moveDirection.x, position.y + moveDirection.y), 0.65f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();

        arrow.SetActive(true);
    }

    public void HideArrow()
    {
        // Fades over 0.4 s before deactivating; ShowArrow cancels any tween still running on the
        // arrow.
        LeanTween.alpha(arrow, 0, 0.4f).setOnComplete(() =>
        {
            arrow.SetActive(false);
        });
    }

    public void ShowHighlight(Vector3 position, float size)
    {
        LeanTween.cancel(highlight);
        // Sets the sprite's local width to twice size. A sprite 4 units wide with size 1 gets
        // scale 0.5 and width 2, pulsing up to 1.4 times that.
        float scale = 2 * size / highlight.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

        highlight.transform.localScale = Vector3.one * scale;
        highlight.transform.position = position;
        LeanTween.alpha(highlight, 1.0f, 0.5f);
        // A repeat of -1 makes the spin run until the tweens on the highlight are cancelled.
        LeanTween.rotateAroundLocal(highlight, Vector3.back, 360, 2.0f).setRepeat(-1);
        LeanTween.scale(highlight, Vector3.one * (scale * 1.4f), 0.8f).setEase(LeanTweenType.easeOutSine).setLoopPingPong();

        highlight.SetActive(true);
    }

    public void HideHighlight()
    {
        LeanTween.alpha(highlight, 0, 0.4f).setOnComplete(() =>
        {
            highlight.SetActive(false);
        });
    }

    protected void ShowTilt(Direction tilt, Vector3 position)
    {
        // Also cancels the pending restart below, because that delayed call is bound to the phone
        // object.
        LeanTween.cancel(phone);
        phone.transform.localPosition = position;
        phone.SetActive(true);
        LeanTween.alpha(phone, 1.0f, 0.1f);
        // 1.2 s out to 60 degrees (right tilts negative), then 0.45 s back, leaving a 0.15 s pause
        // before the 1.8 s restart.
        LeanTween.rotateZ(phone, 60 * (tilt == Direction.Right ? -1 : 1), 1.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            LeanTween.rotateZ(phone, 0, 0.45f).setEase(LeanTweenType.easeInOutSine);
        });


        // Calling itself keeps the loop going until HideTilt cancels tweens on the phone.
        LeanTween.delayedCall(phone, 1.8f, () =>
        {
            ShowTilt(tilt, position);
        });
    }

    protected void ShowTilt(Direction tilt)
    {
        ShowTilt(tilt, phone.transform.localPosition);
    }

    protected void HideTilt()
    {
        LeanTween.cancel(phone);
        LeanTween.alpha(phone, 0, 0.4f).setOnComplete(() =>
        {
            phone.SetActive(false);
        });
    }

    protected void ShowShake(Vector3 position)
    {
        phone.transform.localPosition = position;
        phone.SetActive(true);
        // An earlier HideTilt may have faded the phone out.
        LeanTween.alpha(phone, 1.0f, 0.1f);

        phone.transform.localEulerAngles = new Vector3(0, 0, -5);
        LeanTween.rotateAround(phone, Vector3.back, -60, 0.15f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setRepeat(6);

        // Restarts the shake every 1.75 s, bound to the phone so HideTilt's cancel stops it.
        LeanTween.delayedCall(phone, 1.75f, () =>
        {
            ShowShake(position);
        });
    }

    protected void ShowShake()
    {
        ShowShake(phone.transform.localPosition);
    }

    protected void HideShake()
    {
        // Both animations live on the phone, and HideTilt cancels all of its tweens and delayed
        // restarts.
        HideTilt();
    }

    public void HidePointer()
    {
        LeanTween.alpha(hand, 0, 0.15f).setOnComplete(() =>
        {
            hand.SetActive(false);
        });
    }

    public void BeginTutorial()
    {
        enabled = true;
        OnTutorialBegin();
    }

    protected void EndTutorial()
    {
        OnTutorialEnd();
    }

    protected void NextTutorialPhase()
    {
        CurrentTutorialPhase++;
        OnTutorialPhaseChange();
    }

    protected void SetTutorialPhase(TutorialPhase tutorialPhase)
    {
        // The phase must be one passed to DeclarePhases; IndexOf gives -1 for any other.
        CurrentTutorialPhase = Phases.IndexOf(tutorialPhase);
        OnTutorialPhaseChange();
    }

    /// <summary>
    /// Each Invoke builds a fresh enumerator, so a phase can be run again from its start.
    /// </summary>
    protected delegate IEnumerator TutorialPhase();

    public virtual void OnTutorialBegin()
    {
        CurrentTutorialPhase = 0;
        EnableRaycastersRestriction(true);
        TutorialLayer.SetActive(true);
        // Phase 0 starts at once, without the delay later phase changes use.
        StartCoroutine(Phases[CurrentTutorialPhase].Invoke());
    }

    public virtual void OnTutorialEnd()
    {
        HideElements();
        IsComplete = true;
        // With restriction off, the raycasters no longer limit hits to their lists.
        EnableRaycastersRestriction(false);
    }

    private void HideElements()
    {
        HideMessage();
        HidePointer();
        HideTilt();
        HideHighlight();
        HideArrow();
    }

    public virtual void OnTutorialPhaseChange()
    {
        if (CurrentTutorialPhase < Phases.Count)
        {
            HideElements();
            foreach (RestrictedRaycaster raycaster in Raycasters)
            {
                // Clearing drops any target set by SetTouchableObject in the previous phase.
                raycaster.HittableObjects.Clear();
                raycaster.HittableObjects.AddRange(UnrestrictedObjects);
            }
            // The 0.5 s delay lets the 0.4 s hide fades finish before the next phase shows its
            // elements.
            // A later phase change, such as a second OK press within the delay, makes this call stale.
            int phase = CurrentTutorialPhase;
            LeanTween.delayedCall(0.5f, () =>
            {
                if (phase == CurrentTutorialPhase)
                    StartCoroutine(Phases[phase].Invoke());
            });
        }
        else
        {
            EndTutorial();
        }
    }

    protected void SetTouchableObject(GameObject touchableObject)
    {
        // Until the next phase change, only this object and the unrestricted ones can be hit.
        foreach (RestrictedRaycaster raycaster in Raycasters)
        {
            raycaster.HittableObjects.Clear();
            raycaster.HittableObjects.Add(touchableObject);
            raycaster.HittableObjects.AddRange(UnrestrictedObjects);
        }
    }

    /// <summary>
    /// Appended in call order, and NextTutorialPhase walks that order one step at a time.
    /// </summary>
    protected void DeclarePhases(params TutorialPhase[] phases)
    {
        foreach (TutorialPhase phase in phases)
        {
            Phases.Add(phase);
        }
    }

    /// <summary>
    /// Phase changes and SetTouchableObject read UnrestrictedObjects, so an override must leave the
    /// list set.
    /// </summary>
    protected virtual void DeclareUnrestrictedObject()
    {
        UnrestrictedObjects = new List<GameObject>();
        UnrestrictedObjects.Add(messagePopupOkBtn);

        GameView view = BaseView as GameView;
        // The inventory and pause popup stay touchable in game views unless StoryLineTutorials
        // matches this tutorial.
        if (view != null && !StoryLineTutorials.IsStorylineTutorial(this))
        {
            UnrestrictedObjects.Add(view.Inventory.gameObject);
            UnrestrictedObjects.Add(view.Inventory.PausePopup.gameObject);
        }

        foreach (RestrictedRaycaster raycaster in Raycasters)
        {
            raycaster.HittableObjects.AddRange(UnrestrictedObjects);
        }
    }

    protected void EnableRaycastersRestriction(bool enable)
    {
        foreach (RestrictedRaycaster raycaster in Raycasters)
        {
            raycaster.RestrictionEnabled = enable;
        }
    }

    private void OnOkBtnClick()
    {
        // Plays the click sound before running whichever handler is currently installed.
        SoundManager.Instance.PlayClickSound();
        OnOkButtonClick();
    }
}
