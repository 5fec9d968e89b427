/*
 * Displays one incoming app request. Setting Request fills in the message text with the sender's
 * name, loads the sender picture and shows the requested item's sprite. Clicking toggles a
 * selection mark that animates by scale. FBItemType lists the Graph object type strings, which
 * share one namespace prefix.
 */
using UnityEngine;

public class FBItemType
{
    public const string Guide = "escapesaga:ink";
    public const string Pass = "escapesaga:pass";
    public const string Flashlight = "escapesaga:flashlight";
    public const string Codelight = "escapesaga:codelight";
}

public class FBMessageView : MonoBehaviour
{
    public const float ImageSize = 64;

    private FBRequest request;
    private FBUser profile;
    private FBGraphObject item;
    public SpriteRenderer ProfileImageView;
    public SpriteRenderer ItemImageView;
    public TypogenicText MessageView;
    public GameObject SelectView;
    public bool IsItemRequest;

    public FBRequest Request
    {
        get { return request; }
        set
        {
            // Assigning a request with the same id does nothing, so the picture is not reloaded.
            // Once a request is set, value must not be null.
            if (request == null || request.id != value.id)
            {
                request = value;
                UpdateView();
            }
        }
    }

    /// <summary>
    /// A new view counts as selected; the mark's scale only changes when the selection changes.
    /// </summary>
    private bool selected = true;

    public bool IsSelected
    {
        get { return selected; }
        set
        {
            if (selected != value)
            {
                selected = value;
                UpdateSelectView();
            } 
        }
    }

    private void UpdateView()
    {
        profile = request.from;
        item = request.graphObject;
        // action_type "askfor" marks an ask; any other value uses the send text. The sender's name
        // fills the format slot of the localized string.
        IsItemRequest = request.action_type.Equals(FBActionType.AskFor);
        MessageView.Text = string.Format(IsItemRequest ? Strings.Get("Popup.FBMessages.Ask") : Strings.Get("Popup.FBMessages.Send"), profile.name);
        Singleton<GameEngine>.Instance.FacebookManager.LoadPicture(Request.from.picture.data.url, texture =>
            {
                // Cuts a 64×64 sprite from the texture's bottom-left corner with a centered pivot;
                // the Graph query asks for 64-pixel pictures.
                ProfileImageView.sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, ImageSize, ImageSize), Vector2.one * 0.5f);
            }
        );
        if (item != null)
            ItemImageView.sprite = ItemSprites.GetSprite(item.type.Replace("escapesaga:",string.Empty));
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

    public void OnClick()
    {
        IsSelected = !IsSelected;
    }
}
