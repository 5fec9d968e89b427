/*
 * Animates a sprite button using only alpha and scale. Selecting fades it to SelectedStateAlpha
 * and shrinks it by SelectedStateScale over 0.05 s. Deselecting fades it back to
 * UnselectedStateAlpha over 0.15 s and restores the base class's initialScale.
 */
using UnityEngine;

/// <summary>
/// Child of ButtonScript. Use it for buttons, made purely by Alpha channel
/// </summary>
public class AlphaButtonScript : ButtonScript 
{
    public float SelectedStateAlpha = 0.5f;
    public float SelectedStateScale = 0.9f;
    public float UnselectedStateAlpha;

    public void OnStart() 
    {
        this.gameObject.GetComponent<SpriteRenderer>().SetAlpha(UnselectedStateAlpha);
    }

    protected override void Select() 
    {
        // Running tweens are cancelled first, so a quick select/deselect pair does not leave two
        // tweens competing for alpha and scale.
        LeanTween.cancel(gameObject);
        LeanTween.alpha(gameObject, this.SelectedStateAlpha, 0.05F);
        // The target is the current localScale times the factor, for example 1.0 becomes 0.9 with
        // the default 0.5 alpha.
        LeanTween.scale(gameObject, gameObject.transform.localScale * SelectedStateScale, 0.05F);
	}

    protected override void Deselect() 
    {
        LeanTween.cancel(gameObject);
        LeanTween.alpha(gameObject, this.UnselectedStateAlpha, 0.15F);
        LeanTween.scale(gameObject, initialScale, 0.05F);
	}

}
