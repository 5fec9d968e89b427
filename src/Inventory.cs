/*
 * Runs the three-slot inventory and the hint panel of a level screen. Items enter either from the
 * scene, shrinking away before landing in the first empty slot, or directly by id and sprite. A
 * click selects or deselects a filled slot, and other code queries or removes the selected item by
 * id. Each hint button spends one unit of a Hints currency on the GameEngine or opens its shop
 * when the balance is zero, and balance events keep the counters current until OnDestroy
 * unsubscribes. Slots are built in Start; only ContainsItem checks for a missing slots array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Inventory : AbstractInventory
{

    private InventorySlot[] slots;
    private InventorySlot selectedSlot;

    /// <summary>
    /// Local Y positions the hint panel slides between; time is the slide duration in seconds.
    /// </summary>
    private float panelUpY = 1.34f;
    private float panelDownY = 0.121f;
    private float time = 0.5f;

    public GameObject panel;
    public GameObject OpenHelpBtn;
    public GameObject CloseHelpBtn;

    public GameObject guideButton;
    public GameObject passButton;
    public GameObject flashlightButton;
    public GameObject codelightButton;

    public InfoPopup InfoPopup;
    public GuidePopup GuidePopup;

    public ShopPopUp FlashlightShop;
    public ShopPopUp GuideShop;
    public ShopPopUp PassShop;
    public ShopPopUp CodelightShop;
    public FacebookHelpPopup FacebookHelpPopup;

    private GameView gameView;
    private GameEngine engine;
    private bool isPanelOpened = false;
    private List<GameObject> lights = new List<GameObject>();

    /// <summary>
    /// Guide pages load in Awake, and the engine reference is taken before Start subscribes to its
    /// hint balances.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GuidePopup.LoadPages();
        engine = Singleton<GameEngine>.Instance;
    }

    void Start()
    {
        // Slots are listed in this order and AddItem takes the first empty one, so Slot1 fills
        // before Slot2 and Slot3.
        slots = new InventorySlot[] 
        {
            transform.FindChild("Slots/Slot1").GetComponent<InventorySlot>(),
            transform.FindChild("Slots/Slot2").GetComponent<InventorySlot>(),
            transform.FindChild("Slots/Slot3").GetComponent<InventorySlot>()
        };
        gameView = Camera.main.GetComponent <GameView>();

        // The codelight button appears only on code levels, where the flashlight is shown only if
        // the view requires all hints; on other levels the flashlight button keeps its scene
        // state.
        if (gameView is CodeGameView)
        {
            codelightButton.SetActive(true);
            flashlightButton.SetActive(gameView.RequireAllHints);
        }
        else
        {
            codelightButton.SetActive (false);
        }

        // Any tutorial other than Stage8Tutorial disables the help button; with no tutorial it
        // stays active.
        TutorialController tutorial = Camera.main.GetComponent<TutorialController>();
        if (tutorial != null)
        {
            if (!(tutorial is Stage8Tutorial))
            {
                DisableHelpButton ();
            }
        }

        // Counters are set once from the current balances, then kept in sync by the subscriptions
        // below.
        SetNumberOfHint(passButton, engine.Hints.PassCount.Amount);
        SetNumberOfHint(codelightButton, engine.Hints.CodelightCount.Amount);
        SetNumberOfHint(flashlightButton, engine.Hints.FlashlightCount.Amount);
        SetNumberOfGuides(guideButton, engine.Hints.GuideCount.Amount);

        engine.Hints.PassCount.OnBalanceChanged += UpdateNumberOfPasses;
        engine.Hints.CodelightCount.OnBalanceChanged += UpdateNumberOfCodelights;
        engine.Hints.FlashlightCount.OnBalanceChanged += UpdateNumberOfFlashlights;
        engine.Hints.GuideCount.OnBalanceChanged += UpdateNumberOfGuides;
    }

    protected override void SetLevelNumberText()
    {
        LevelNumberText.Text = Singleton<GameEngine>.Instance.GetCurrentLevelNumber().ToString("00");
    }

    public void AddItem(GameObject o)
    {

        // The collider is switched off first so the object cannot be clicked again while the
        // shrink tween runs.
        o.collider2D.enabled = false;

        // The slot is filled only when the 0.3-second tween completes, while the sound plays at
        // once; the scene object is deactivated, not destroyed.
        LeanTween.scale(o, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(() => 
        {
            ShowPoof(o);
            AddItem(new InventoryItem(o));
            o.SetActive(false);
        });

        Singleton<SoundManager>.Instance.PlayItemToInventorySound();
    }

    public void AddItem(string itemId, Sprite sprite)
    {
        AddItem(new InventoryItem(itemId, sprite));
        Singleton<SoundManager>.Instance.PlayItemToInventorySound();
    }

    /// <summary>
    /// When every slot is full the item is dropped with no signal; callers can check IsFull first.
    /// </summary>
    private void AddItem(InventoryItem item)
    {
        foreach (InventorySlot slot in slots)
        {
            if (slot.Empty)
            {
                slot.SetItem(item);
                break;
            }
        }
    }

    public bool ContainsItem(string itemId)
    {
        // Returns false instead of throwing when Start has not yet built the slots.
        return slots != null && slots.Any(slot => !slot.Empty && slot.Item.Id.Equals(itemId));
    }

    public string GetSelectedItem()
    {
        // An empty string means nothing is selected.
        return selectedSlot != null ? selectedSlot.Item.Id : string.Empty;
    }

    public bool SelectedItemIs(string itemId)
    {
        return selectedSlot != null && selectedSlot.Item.Id.Equals(itemId);
    }

    public void RemoveSelectedItem()
    {
        if (selectedSlot != null)
        {
            // Free clears the item only when its tween finishes, but selectedSlot is cleared right
            // away.
            selectedSlot.Free();
            selectedSlot = null;
        }
    }

    public void RemoveAllItems()
    {
        foreach (InventorySlot slot in slots)
        {
            slot.Free();
        }
        selectedSlot = null;
    }

    public bool IsFull()
    {
        return slots.All(slot => !slot.Empty);
    }

    /// <summary>
    /// Only filled slots react. Clicking the selected slot again deselects it, and clicking another
    /// slot moves the highlight, so at most one slot is selected at a time.
    /// </summary>
    public void OnSlotClick(EventData data)
    {
        foreach (InventorySlot slot in slots)
        {
            if (!slot.Empty && slot.gameObject.Equals(data.EventObject))
            {
                if (slot.Equals(selectedSlot))
                {
                    slot.Deselect();
                    selectedSlot = null;
                }
                else
                {
                    Singleton<SoundManager>.Instance.SelectItem.Play();
                    if (selectedSlot != null)
                    {
                        selectedSlot.Deselect();
                    }
                    slot.Select();
                    selectedSlot = slot;
                }
            }
        }
    }

    private void ShowPoof(GameObject o)
    {
        GameObject poofObject = (GameObject)Instantiate(Resources.Load("Prefabs/FX/To Inventory FX"));
        poofObject.transform.position = o.transform.position;
        float duration = poofObject.GetComponent<ParticleSystem>().duration;
        // The effect object is destroyed after one particle-system duration.
        Destroy(poofObject, duration);
    }

    #region help button

    private void OnHelpClick(EventData eventData)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        // isPanelOpened is set at the start of ShowPanel and HidePanel, not when their tweens end,
        // so quick repeated clicks still alternate.
        if (!isPanelOpened)
        {
            ShowPanel();
        }
        else
        {
            HidePanel();
        }
    }

    private void ShowPanel()
    {
        isPanelOpened = true;
        panel.SetActive(true);
        LeanTween.moveLocalY(panel, panelUpY, time).setEase(LeanTweenType.easeOutQuart);
        LeanTween.alpha(CloseHelpBtn, 1f, 0.2f);
    }

    public void HidePanel()
    {
        isPanelOpened = false;
        // The panel is deactivated only after the slide-down finishes, so it stays visible during
        // the animation.
        LeanTween.moveLocalY(panel, panelDownY, time).setEase(LeanTweenType.easeInQuart).setOnComplete(() => 
        {
            panel.SetActive(false);
        });
        LeanTween.alpha(CloseHelpBtn, 0f, 0.2f);
    }

    #endregion

    #region pass button

    public void OnPassClick(EventData eventData)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        // A unit is taken only when the balance is positive; otherwise the pass shop opens and
        // nothing is spent.
        if (ConsumeHint(engine.Hints.PassCount))
        {
            // After passing, the panel, flashlight glows and guide popup are all closed.
            gameView.PassLevel();
            HidePanel();
            DisableHighlight();
            GuidePopup.Hide();

            engine.analyticsManager.LogPassHintUsedEvent();
        }
        else
        {
            PassShop.Show();
        }
    }

    #endregion

    #region guide button

    public void OnGuideClick(EventData eventData)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        // Opening the guide spends no hint here; the panel is hidden first.
        HidePanel();
        GuidePopup.Show();


    }

    #endregion

    #region codelight button

    public void OnCodelightClick(EventData eventData)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        // The unit is taken before the cast; Start shows this button only when the view is a
        // CodeGameView.
        if (ConsumeHint(engine.Hints.CodelightCount))
        {
            CodeGameView codeView = gameView as CodeGameView;
            if (codeView != null)
            {
                HidePanel();
                CodeTabScript codeTab = codeView.GetCodeTab();
                codeTab.EnableHighlights(true);
                engine.analyticsManager.LogCodeHintUsedEvent();

                // Opens the code tab if it is hidden, so the highlights just enabled can be seen.
                if (!codeTab.gameObject.activeSelf)
                {
                    codeView.OnCodeTabToggleClick();
                }
            }
        }
        else
        {
            CodelightShop.Show();
        }
    }

    #endregion

    #region flashlight button 


    public void OnFlashlightClick(EventData eventData)
    {
        Singleton<SoundManager>.Instance.PlayClickSound();

        // Existing glows are cleared first, even when the player has no flashlight left.
        DisableHighlight();
        if (ConsumeHint(engine.Hints.FlashlightCount))
        {
            GameObject interactions = GameObject.Find("UserInteractions");
            if (interactions)
            {
                HidePanel();
                HighlightAllChildrenObjects(interactions);
                engine.analyticsManager.LogFlashlightHintUsedEvent();
            }
        }
        else
        {
            FlashlightShop.Show();
        }
    }

    private void HighlightAllChildrenObjects(GameObject root)
    {

        // GetComponentsInChildren includes the root itself, so the root can glow too if it
        // qualifies.
        foreach (Transform child in root.GetComponentsInChildren<Transform>()){

            // A transform glows only if it has a BasicTrigger, an enabled 2D collider and is not
            // tagged noninteractive.
            if (child.GetComponent<BasicTrigger>()
                && child.collider2D.enabled
                && child.tag != "noninteractive")
            {

                float size = 0.6f;
                GameObject light = (GameObject)Instantiate(Resources.Load("Prefabs/glow_circle"));
                light.transform.parent = child;
                // Scales the glow to be twice size wide, 1.2 units; a sprite 2.4 units wide gets
                // scale 0.5.
                float scale = size * 2 / light.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
                light.transform.localScale = Vector3.one * scale;
                // Objects tagged boxinteraction glow at their collider's center instead of at
                // their transform position.
                if (child.tag == "boxinteraction")
                {
                    light.transform.position = child.collider2D.bounds.center;
                }
                else
                {
                    light.transform.position = child.position;
                }
                LeanTween.alpha(light, 1f, 0.5f);
                // An endless spin plus a ping-pong pulse up to 1.4 times the base scale; both run
                // until DisableHighlight cancels them.
                LeanTween.rotateAroundLocal(light, Vector3.back, 360f, 2f).setRepeat(-1);
                LeanTween.scale(light, Vector3.one * scale * 1.4f, 0.8f).setEase(LeanTweenType.easeOutSine).setLoopPingPong();
                lights.Add(light);
            }

        }
    }
    #endregion

    public void OnInfoClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();
        InfoPopup.Show();
    }

    /// <summary>
    /// Each glow shrinks to zero in 0.1 seconds and is then destroyed; the list is cleared at once,
    /// so later calls do not touch these glows again.
    /// </summary>
    public void DisableHighlight()
    {
        foreach (GameObject light in lights)
        {
            // Copying the loop variable gives each completion callback its own glow to destroy.
            GameObject target = light;
            LeanTween.cancel(light);
            LeanTween.rotateAroundLocal(light, Vector3.back, 360f, 2f).setRepeat(-1);
            LeanTween.scale(light, Vector3.zero, 0.1f).setOnComplete(() => Destroy(target));
        }
        lights.Clear();
    }
    public void OnOpenDoors()
    {
        HidePanel();
        // Closes the panel and then disables the open button's collider so it can no longer be
        // clicked.
        OpenHelpBtn.GetComponent<BoxCollider2D>().enabled = false;
    }

    private void DisableHelpButton()
    {
        OpenHelpBtn.GetComponent<TileScript>().SetState(1);
        OpenHelpBtn.GetComponent<BoxCollider2D>().enabled = false;
    }

    #region Hints service

    /// <summary>
    /// Returns whether one unit was taken; a balance of zero or below spends nothing.
    /// </summary>
    private bool ConsumeHint(Currency currency)
    {
        if (currency.Amount > 0)
        {
            currency.Take(1);
            return true;
        }
        return false;
    }

    private void UpdateNumberOfPasses()
    {
        SetNumberOfHint(passButton, engine.Hints.PassCount.Amount);
    }

    private void UpdateNumberOfCodelights()
    {
        SetNumberOfHint(codelightButton, engine.Hints.CodelightCount.Amount);
    }

    private void UpdateNumberOfFlashlights()
    {
        SetNumberOfHint(flashlightButton, engine.Hints.FlashlightCount.Amount);
    }

    private void UpdateNumberOfGuides()
    {
        SetNumberOfGuides(guideButton, engine.Hints.GuideCount.Amount);
    }

    private void SetNumberOfHint(GameObject hint, int number)
    {
        // Expects each hint button to have children back/count and plus.
        TypogenicText counter = hint.transform.Find("back/count").GetComponent<TypogenicText>();

        // A positive balance shows the number; zero hides the counter and shows the plus marker
        // instead.
        if (number > 0)
        {
            hint.transform.FindChild("plus").gameObject.SetActive(false);
            counter.gameObject.SetActive(true);
            counter.Text = number.ToString();
        }
        else
        {
            hint.transform.FindChild("plus").gameObject.SetActive(true);
            counter.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Guides always show their count, including 0, and never the plus marker.
    /// </summary>
    private void SetNumberOfGuides(GameObject hint, int number)
    {
        TypogenicText counter = hint.transform.Find("back/count").GetComponent<TypogenicText>();

        counter.gameObject.SetActive(true);
        counter.Text = number.ToString();
    }

    /// <summary>
    /// Unsubscribing stops the currency events from calling into this destroyed inventory.
    /// </summary>
    void OnDestroy()
    {
        engine.Hints.PassCount.OnBalanceChanged -= UpdateNumberOfPasses;
        engine.Hints.CodelightCount.OnBalanceChanged -= UpdateNumberOfCodelights;
        engine.Hints.FlashlightCount.OnBalanceChanged -= UpdateNumberOfFlashlights;
        engine.Hints.GuideCount.OnBalanceChanged -= UpdateNumberOfGuides;
    }
    #endregion

    public void OnFacebookHelpClick()
    {
        Application.OpenURL(GameEngine.FacebookHelpUrl);
    }
}
