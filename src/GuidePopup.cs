/*
 * Hint guide book for the current level. Page images are loaded from Resources as Stage<level>p<n>
 * text assets until one is missing, and they are shown two at a time. Each page is revealed in
 * order by spending one guide chemical, and the count of revealed pages is persisted per level.
 * The next unrevealed page shows a default sprite and a use spot. Flipping shows transitional
 * pages that scale out and in, and the arrow buttons slide away during animations. LoadPages has
 * to be called before Awake runs, because it is what sets engine.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GuidePopup : PopupBehaviour
{
    /// <summary>
    /// Values double as offsets from currentLeftPage and as indexes into pops.
    /// </summary>
    private enum Page
    {
        Left = 0, Right = 1
    }

    private const string StagePrefix = "Stage";
    private const string PagePrefix = "p";
    private const float PageFlipTime = 0.25f;

    private SpriteRenderer leftPage;
    private SpriteRenderer rightPage;
    private SpriteRenderer transitionalLeftPage;
    private SpriteRenderer transitionalRightPage;
    private Sprite defaultLeftPageSprite;
    private Sprite defaultRightPageSprite;
    private TypogenicText chemicalCountText;

    private List<Sprite> guideSprites;
    private int numberOfPages;
    /// <summary>
    /// Pages below this index show their images; the page at exactly this index is the next one
    /// that can be revealed.
    /// </summary>
    private int numberOfRevealedPages;
    /// <summary>
    /// Index of the left page; it starts at 0 and flips move it by two, so it stays even.
    /// </summary>
    private int currentLeftPage;
    /// <summary>
    /// Blocks page taps while a reveal animation runs.
    /// </summary>
    private bool canPageClick = true;
    /// <summary>
    /// Set during a flip so arrow clicks are ignored.
    /// </summary>
    private bool animating;

    private ParticleSystem[] pops;

    public GameObject background;
    public GameObject previous;
    public GameObject next;

    /// <summary>
    /// Local Y positions: shown arrows sit at arrowDownY and slide up to arrowUpY before being
    /// deactivated.
    /// </summary>
    private float arrowUpY = -1.412f;
    private float arrowDownY = -1.84f;
    private float arrowSpeed = 0.2f;
    
    private Inventory inventory;
    private GameEngine engine;

    public override void Show()
    {
        gameObject.SetActive(true);
        // Starts collapsed horizontally and grows to full width; the background dims to about 0.39
        // alpha only after the scale finishes.
        gameObject.transform.localScale = new Vector3(0, 1);
        LeanTween.scaleX(gameObject, 1, PageFlipTime)
            .setEase(LeanTweenType.easeOutBack)
            .setOnComplete(() => { LeanTween.alpha(background, 100 / 255.0f, 0.1f); });
    }

    public override void Hide()
    {
        // Reverses Show: the background fades first, then the width collapses and the object
        // deactivates.
        LeanTween.alpha(background, 0, 0.1f).setOnComplete(() =>
        {
            LeanTween.scaleX(gameObject, 0, 0.15f)
                .setEase(LeanTweenType.easeInSine)
                .setOnComplete(() => gameObject.SetActive(false));
        });
    }
    
    private void Awake()
    {
        // Load revealed pages from state; entry 0 holds level 1
        numberOfRevealedPages = engine.Hints.BoughtPages[engine.GetCurrentLevelNumber() - 1].Amount;
        
        // Found by name in the scene; used to open the guide shop when no chemicals remain.
        inventory = GameObject.Find("Inventory").GetComponent<Inventory>();

        leftPage = transform.Find("LeftPage/sprite").GetComponent<SpriteRenderer>();
        rightPage = transform.Find("RightPage/sprite").GetComponent<SpriteRenderer>();
        transitionalLeftPage = transform.Find("TransitionalLeftPage/sprite").GetComponent<SpriteRenderer>();
        transitionalRightPage = transform.Find("TransitionalRightPage/sprite").GetComponent<SpriteRenderer>();
        // Transitional pages stay hidden except during a flip.
        transitionalLeftPage.gameObject.SetActive(false);
        transitionalRightPage.gameObject.SetActive(false);
        chemicalCountText = transform.Find("ChemicalCount").GetComponent<TypogenicText>();
        UpdateChemicalCountText();

        // Load and save sprites and scene pops.
        pops = new ParticleSystem[2];
        pops[0] = transform.Find("LeftPop").GetComponent<ParticleSystem>();
        pops[1] = transform.Find("RightPop").GetComponent<ParticleSystem>();

        // The authored sprites are kept as placeholders for the next unrevealed page.
        defaultLeftPageSprite = leftPage.sprite;
        defaultRightPageSprite = rightPage.sprite;

        UpdatePages();

        // Subscribe to chemicals amount changed event.
        engine.Hints.GuideCount.OnBalanceChanged += UpdateChemicalCountText;
    }

    public void LoadPages()
    {
        // engine is assigned here, and Awake, GetPageName and the handlers all read it.
        engine = GameEngine.Instance;

        guideSprites = new List<Sprite>();
        // Page numbers start at 1 and must be contiguous: with p1, p2 and p4 present, only two
        // pages load.
        while (GetPage(numberOfPages + 1) != null)
        {
            guideSprites.Add(GetPage(numberOfPages + 1));
            numberOfPages++;
        }
    }

    private Sprite GetPage(int i)
    {
        // Pages are stored as raw image bytes in TextAssets and decoded into a new texture; a
        // missing resource returns null.
        TextAsset data = Resources.Load<TextAsset>(GetPageName(i));
        if (data == null)
            return null;
        
        // LoadImage replaces the 1x1 size with the decoded image's dimensions.
        Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, true);
        tex.LoadImage(data.bytes);
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
    }

    private string GetPageName(int i)
    {
        // For level 3, page 2 this gives Stage3p2.
        return StagePrefix + engine.GetCurrentLevelNumber() + PagePrefix + i;
    }

    private void UpdatePages()
    {
        UpdatePageSprite(leftPage, currentLeftPage);
        UpdatePageSprite(rightPage, currentLeftPage + 1);
        UpdateNavigation();
    }

    private void UpdatePageSprite(SpriteRenderer pageRenderer, int pageIndex, bool animate = false)
    {
        // Labels are 1-based: index 4 of 10 pages reads 5/10.
        string text = (pageIndex + 1) + "/" + numberOfPages;
        GameObject spot = pageRenderer.gameObject.transform.FindChild("use").gameObject;
        // Visible pages are the revealed ones plus the single next page, capped at the real page
        // count.
        if (0 <= pageIndex && pageIndex <= numberOfRevealedPages && pageIndex < numberOfPages)
        {
            if (pageIndex == numberOfRevealedPages)
            {
                // The placeholder is picked by index parity, matching the even left-page indexes.
                pageRenderer.sprite = pageIndex % 2 == 0 ? defaultLeftPageSprite : defaultRightPageSprite;
                // The use spot marks this page as the one that can be revealed next.
                spot.SetActive(true);
            }
            else
            {
                pageRenderer.sprite = guideSprites[pageIndex];
                spot.SetActive(false);
            }

            if (animate)
            {
                pageRenderer.SetAlpha(0.0f);
                LeanTween.alpha(pageRenderer.gameObject, 1.0f, 0.2f);
            }
        }
        else
        {
            // A locked page past the frontier keeps its number label, while an index past the last
            // page gets no label.
            pageRenderer.sprite = null;
            if (pageIndex >= numberOfPages)
                text = string.Empty;
            spot.SetActive(false);
        }
        TypogenicText pageNumber = pageRenderer.transform.Find("pageNumber").GetComponent<TypogenicText>();
        pageNumber.Text = text;
    }

    public void OnPageClick(EventData eventData)
    {
        if(canPageClick)
        {
            // Tag "left" maps to offset 0, and any other tag maps to 1.
            Page page = eventData.Tag.Equals("left") ? Page.Left : Page.Right;
            int pageIndex = currentLeftPage + (int)page;
            if (pageIndex < numberOfPages)
            {
                // Only the next unrevealed page responds; taps on revealed or further locked pages
                // do nothing.
                if (pageIndex == numberOfRevealedPages)
                {
                    if (ConsumeChemical())
                    {
                        RevealPage(page);
                        // The revealed page is logged 1-based.
                        engine.analyticsManager.LogGuideHintUsedEvent((pageIndex + 1).ToString());
                        
                    }
                    else
                    {
                        // With no chemicals left, the guide shop opens instead.
                        inventory.GuideShop.Show();
                    }
                }
            }
        }
    }
    
    private void RevealPage(Page page)
    {
        // Taps stay blocked until ShowPage finishes its fades.
        canPageClick = false;
        SoundManager.Instance.PlayMagicPotionSound();
        pops[(int)page].enableEmission = true;
        pops[(int)page].gameObject.SetActive(true);
        // The count rises immediately, while the image appears after the half-second particle
        // burst.
        LeanTween.delayedCall(0.5f, () => ShowPage(page));
        IncreaseNumberOfRevealedPages();
    }

    private void ShowPage(Page page)
    {
        pops[(int)page].enableEmission = false;
        SpriteRenderer pageRenderer = page == Page.Left ? leftPage : rightPage;
        GameObject previousOrNext = page == Page.Left ? previous : next;

        GameObject spot = pageRenderer.gameObject.transform.FindChild("use").gameObject;
        spot.SetActive(false);

        // Hides the arrow on that side, fades the placeholder out, swaps in the page image and
        // fades it back in, then restores navigation and taps.
        HideNavigationButton(previousOrNext, () =>
        {
            LeanTween.alpha(pageRenderer.gameObject, 0.0f, 0.5f).setOnComplete(() =>
            {
                pageRenderer.sprite = guideSprites[currentLeftPage + (int)page];
                LeanTween.alpha(pageRenderer.gameObject, 1.0f, 0.5f).setOnComplete(()=>
                {
                    UpdateNavigation();
                    canPageClick = true;
                });
            });
        });

        // Revealing the left page makes the right page the new frontier, so it is redrawn as the
        // placeholder with a fade.
        if (page == Page.Left)
        {
            UpdatePageSprite(rightPage, currentLeftPage + 1, true);
        }
    }

    public void OnPreviousClick(EventData eventData)
    {
        if(animating == true)
            return;

         // The arrow slides away first, and the bounds check and flip run only once it is gone.
         HideNavigationButton(eventData.EventObject, () =>
         {
             if (currentLeftPage > 0)
             {
                 SoundManager.Instance.PlayPopupCloseSound();
                 FlipPage(Page.Left);
             }
         });
    }
    
    public void OnNextClick(EventData eventData)
    {
        if(animating == true)
            return;

        HideNavigationButton(eventData.EventObject, () =>
        {
            // A next spread exists only if its left index is below the page count: at
            // currentLeftPage 2 with 5 pages, 4 < 5 allows a flip.
            if (currentLeftPage + 2 < numberOfPages)
            {
                SoundManager.Instance.PlayPopupCloseSound();
                FlipPage(Page.Right);
            }
        });
    }

    private void FlipPage(Page page)
    {
        animating = true;

        SpriteRenderer frontPage;
        SpriteRenderer backPage;
        SpriteRenderer originFrontPage;
        SpriteRenderer originBackPage;
        int frontPageIndex, originFrontPageIndex, newBackPageIndex;
        
        if (page == Page.Right)
        {
            // Forward flip, e.g. from 0: the turning sheet shows page 1 and then page 2, the right
            // page becomes 3 at once, and the left page becomes 2 at the end.
            frontPage = transitionalRightPage;
            backPage = transitionalLeftPage;
            originFrontPage = rightPage;
            originBackPage = leftPage;

            frontPageIndex = currentLeftPage + 1;
            newBackPageIndex = currentLeftPage + 2;
            originFrontPageIndex = newBackPageIndex + 1;

            currentLeftPage = newBackPageIndex;
        }
        else
        {
            // Backward flip, e.g. from 4: the sheet shows page 4 and then page 3, the left page
            // becomes 2 at once, and the right page becomes 3 at the end.
            frontPage = transitionalLeftPage;
            backPage = transitionalRightPage;
            originFrontPage = leftPage;
            originBackPage = rightPage;

            frontPageIndex = currentLeftPage;
            originFrontPageIndex = currentLeftPage - 2;
            newBackPageIndex = originFrontPageIndex + 1;

            currentLeftPage = originFrontPageIndex;
        }

        UpdatePageSprite(frontPage, frontPageIndex);
        frontPage.transform.parent.localScale = new Vector3(1, 1);
        frontPage.gameObject.SetActive(true);
        LeanTween.scaleX(frontPage.transform.parent.gameObject, 0, PageFlipTime).setEase(LeanTweenType.easeInBack);
        
        // The page under the turning sheet is redrawn right away, so it appears as the sheet
        // collapses.
        UpdatePageSprite(originFrontPage, originFrontPageIndex);
        UpdatePageSprite(backPage, newBackPageIndex);
        backPage.transform.parent.localScale = new Vector3(0, 1);
        backPage.gameObject.SetActive(true);
        // The delay lets the back sheet grow only after the front sheet has collapsed.
        LeanTween.scaleX(backPage.transform.parent.gameObject, 1, PageFlipTime).setEase(LeanTweenType.easeOutBack).setDelay(PageFlipTime);
        
        // 0.5 s covers both 0.25 s tweens; then the stationary page takes the new index and both
        // transitional pages hide.
        LeanTween.delayedCall(gameObject, 0.5f, () =>
        {
            UpdatePageSprite(originBackPage, newBackPageIndex);
            backPage.gameObject.SetActive(false);
            frontPage.gameObject.SetActive(false);
            UpdateNavigation();
            animating = false;
        });
    }

    private void ShowNavigationButton(GameObject button, Action onComplete)
    {
        button.SetActive(true);
        LeanTween.moveLocalY(button, arrowDownY, arrowSpeed).setEase(LeanTweenType.easeOutBack).setOnComplete(
            () =>
            {
                if (onComplete != null)
                    onComplete();
            });
    }

    private void HideNavigationButton(GameObject button, Action onComplete)
    {
        // The button is deactivated once it has slid up, and then onComplete runs.
        LeanTween.moveLocalY(button, arrowUpY, arrowSpeed).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            button.SetActive(false);
            if (onComplete != null)
                onComplete();
        });
    }

    /// <summary>
    /// Only ever shows arrows; they are hidden through HideNavigationButton before flips and
    /// reveals.
    /// </summary>
    private void UpdateNavigation()
    {
        if (currentLeftPage > 0)
        {
            ShowNavigationButton(previous, null);
        }

        // Needs the right page revealed and a later spread: at currentLeftPage 0 with 3 of 6
        // revealed, 1 < 3 and 1 < 5, so the arrow shows.
        if (currentLeftPage + 1 < numberOfRevealedPages && currentLeftPage + 1 < (numberOfPages - 1))
        {
            ShowNavigationButton(next, null);
        }
    }

    private bool ConsumeChemical()
    {
        // Takes one chemical only when at least one is available, and returns false without change
        // at zero.
        if (engine.Hints.GuideCount.Amount > 0)
        {
            engine.Hints.GuideCount.Take(1);
            return true;
        }
        return false;
    }

    private void UpdateChemicalCountText()
    {
        int chemicalsCount = engine.Hints.GuideCount.Amount;
        if (chemicalsCount > 0)
        {
            chemicalCountText.Text = chemicalsCount.ToString();
        }
        else
        {
            // At zero the label shows a plus sign instead of a number.
            chemicalCountText.Text = "+";
        }

        // Pulses the label to 1.5x and back on every update, including the first one in Awake.
        LeanTween.scale(chemicalCountText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.25f).setLoopPingPong().setLoopCount(2);
    }

    private void IncreaseNumberOfRevealedPages()
    {
        numberOfRevealedPages++;

        // Uses the same level-1 entry that Awake reads, so the reveal persists for this level.
        engine.Hints.BoughtPages[engine.GetCurrentLevelNumber() - 1].Give(1);
    }

    private void OnCloseClick()
    {
        SoundManager.Instance.PlayClickSound();
        Hide();
    }

    private void OnInkClick()
    {
        inventory.GuideShop.Show();
    }
    
    private void OnDestroy()
    {
        // Make sure that GameEngine instance is still alive, we are unsubscribing from chemicals balance change event.
        if(GameEngine.Instance != null)
        {
            engine.Hints.GuideCount.OnBalanceChanged -= UpdateChemicalCountText;
        }
        
    }
}
