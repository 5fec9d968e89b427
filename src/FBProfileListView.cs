/*
 * Shows one friend entry with a name, picture and animated selection mark. Setting Profile redraws
 * it, and OnClick toggles selection. While inactive, the entry swaps to its inactive view and
 * IsSelected reports false, but the stored selection is kept for when it becomes active again.
 */
using UnityEngine;

public class FBProfileListView : MonoBehaviour
{
    public const float ImageSize = 64;

    private FBUser profile;

    public GameObject ActiveView;
    public GameObject InactiveView;

    public SpriteRenderer ImageView;
    public TypogenicText NameView;
    public GameObject SelectView;

    public bool IsAppFriend;

    private bool selected = true;
    private bool isActive = true;

    public FBUser Profile
    {
        get { return profile; }
        set
        {
            // Assigning a profile with the same id does nothing, which avoids reloading the
            // picture. Once a profile is set, value must not be null.
            if (profile == null || profile.id != value.id)
            {
                profile = value;
                UpdateView();
            }
        }
    }

    public bool IsSelected
    {
        // Example: selected true and isActive false gives false.
        get { return isActive && selected; }
        set
        {
            // Compares against the stored flag, not the getter, so an inactive entry can still
            // change its stored choice.
            if (selected != value)
            {
                selected = value;
                UpdateSelectView();
            }
        }
    }

    public bool IsActive
    {
        get { return isActive; }
        set
        {
            // Only swaps the active and inactive views; the selection mark is not re-animated
            // here.
            isActive = value;
            UpdateViewState();
        }
    }

    private void UpdateView()
    {
        NameView.Text = Profile.name;
        Singleton<GameEngine>.Instance.FacebookManager.LoadPicture(Profile.picture.data.url, texture =>
            {
                // Cuts a 64×64 sprite from the texture's bottom-left corner with a centered pivot.
                ImageView.sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, ImageSize, ImageSize), Vector2.one * 0.5f);
            }
        );
    }

    private void UpdateSelectView()
    {
        LeanTween.cancel(SelectView);
        if (IsSelected)
        {
            LeanTween.scale(SelectView, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            LeanTween.scale(SelectView, Vector3.zero, 0.1f);
        }
    }

    private void UpdateViewState()
    {
        ActiveView.SetActive(isActive);
        InactiveView.SetActive(!isActive);
    }

    public void OnClick()
    {
        // On an inactive entry the getter returns false, so this sets true. If selected is already
        // true nothing changes. If it was false, it becomes true, yet the mark shrinks because the
        // getter still reports false.
        IsSelected = !IsSelected;
    }
}
