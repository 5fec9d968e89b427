/*
 * A button that steps the game language through a fixed list and shows the sprite for the current
 * language.
 */
using System;
using UnityEngine;
using SmartLocalization;

public class LocalizationBtn : ButtonScript
{
	private string[] languages = new string[]
	{
		"en",
		"ru"
	};
	public Sprite Ru;
	public Sprite En;
	private int currentLanguageIndex;
	private SpriteRenderer spriteRenderer;
	
	protected override void Start()
	{
		base.Start();
		spriteRenderer = GetComponent<SpriteRenderer>();
		this.currentLanguageIndex = Array.IndexOf(languages, LanguageManager.Instance.LoadedLanguage);
		this.UpdateView();
	}
	
	private void UpdateView()
	{
		string language = this.languages[this.currentLanguageIndex];
		switch (language)
		{
			case "ru":
				this.spriteRenderer.sprite = Ru;
				break;
			// Any language other than "ru" shows the English sprite.
			default:
				this.spriteRenderer.sprite = En;
				break;
		}
	}
	
	public void SwitchLanguage()
	{
		// The index wraps around, so with two languages index 1 goes back to 0. The choice is
		// saved in the settings before the language manager switches.
		this.currentLanguageIndex = (this.currentLanguageIndex + 1) % this.languages.Length;
		string language = this.languages[this.currentLanguageIndex];
		Singleton<GameEngine>.Instance.Settings.Language = language;
		LanguageManager.Instance.ChangeLanguage(language);
		this.UpdateView();
	}
}
