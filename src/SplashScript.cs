/*
 * Fades the logo in while scaling it up with an overshoot ease, then loads the map scene three
 * seconds later.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{
	public GameObject Logo;

	public void Start()
	{
		LeanTween.alpha(Logo,1f,1f);
		LeanTween.scale(Logo,new Vector3(0.51f,0.51f),1f).setEase(LeanTweenType.easeOutBack);
		LeanTween.delayedCall( 3f, () => {
			Application.LoadLevel("MapScene");
		});
	}
}
