/*
 * Runs a lights puzzle. The switch toggles the room: in the dark the shadow shows and the six
 * lights pulse one after another, and turning the light back on cancels them and clears their
 * alpha. Quest items respond only in the dark. All hints are required.
 */
using UnityEngine;
using SmartLocalization;

public class Stage33Script : CodeGameView
{
	public GameObject shadow;
	
	private GameObject[] lights;
	private bool isLighted = true;
	
	private int numberOfLights = 6;
	private float delay = 2;
	
	private Color zeroAlphaColor = new Color(1f, 1f, 1f, 0f);
	
	void Awake()
	{
		lights = new GameObject[numberOfLights];
		for (int i = 0; i < numberOfLights; ++i)
			lights[i] = GameObject.Find("light" + (i + 1));
		
		RequireAllHints = true;
	}
	
	public void OnSwitcherClick(EventData eventData)
	{
		isLighted = !isLighted;
		
		if (isLighted)
		{
			shadow.SetActive(false);
			ResetLightAnimation();
		}
		else
		{
			shadow.SetActive(true);
			StartLightAnimation();
		}
		
		Singleton<SoundManager>.Instance.PlayClickSound();
	}
	
	private void StartLightAnimation()
	{	
		for (int i = 0; (i < numberOfLights); i++)
		{
			// Light i starts after 2·i seconds, so light6 starts at 10 s. Each light fades in and
			// back out in a ping-pong loop.
			LeanTween.alpha(lights[i], 1f, 1f).setDelay(delay * i).setLoopPingPong().setLoopCount(2);
		}
	}
	
	private void ResetLightAnimation()
	{
		for (int i = 0; (i < numberOfLights); ++i)
		{
			LeanTween.cancel(lights[i]);
			lights[i].GetComponent<SpriteRenderer>().color = zeroAlphaColor;
		}
	}
	
	public override void PassLevel()
	{
		base.PassLevel();
		LeanTween.hide(shadow);
		for (int i = 0; (i < numberOfLights); ++i)
		{
			LeanTween.cancel(lights[i]);
			LeanTween.hide(lights[i]);
		}
	}
	
	public override void OnQuestItemClick(EventData data)
	{
		// While the room is lit, quest item clicks are ignored.
		if (isLighted)
			return;
		
		base.OnQuestItemClick(data);
	}
}
