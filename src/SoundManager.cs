/*
 * Plays effects and music for the whole game from one singleton object. Each effect gets its own
 * temporary AudioSource, so sounds can overlap, and none plays while the Sounds setting is off.
 * Music uses one looping source that starts muted according to the Music setting. Fades are
 * LeanTween repeat calls that change that source's volume 30 times a second.
 */
using UnityEngine;

[Prefab("Prefabs/Sound Manager")]
public class SoundManager : Singleton<SoundManager> 
{
	public AudioClip MapMusic;
	public AudioClip GameMusic;
    public AudioClip FortuneMusic;

    public AudioClip Click;
	public AudioClip ItemToInventory;
	public AudioClip LevelComplete;
	public AudioClip KeyFall;
	public AudioClip ItemFall;
	public AudioClip Success;
	public AudioClip Fail;
	public AudioClip BuyCoins;
	public AudioClip BuyItem;
	public AudioClip SelectItem;

	public AudioClip PopupOpen;
	public AudioClip PopupClose;
	public AudioClip MenuClick;
    public AudioClip GlassBreak;
    public AudioClip Gears;
    public AudioClip Water;
    public AudioClip DoorsOpen;
    public AudioClip MagicPotion;
    public AudioClip Spinning;
    public AudioClip CloudTransition;

    AudioSource musicSource;

	protected override void OnInstanceCreated()
	{
		base.OnInstanceCreated();
		// Created when the instance starts, so methods that use the music source need it to exist
		// first.
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
        musicSource.mute = !Singleton<GameEngine>.Instance.Settings.Music;
    }

	/// <summary>
	/// Click plays at a quarter volume; other effects play at full volume.
	/// </summary>
	public void PlayClickSound() { MakeSound(Click, 0.25f); }
	public void PlayItemToInventorySound() { MakeSound(ItemToInventory); }
	public void PlayLevelCompleteSound() { MakeSound(LevelComplete); }
	public void PlayKeyFallSound() { MakeSound(KeyFall); }
	public void PlayItemFallSound() { MakeSound(ItemFall); }
	public void PlaySuccessSound() { MakeSound(Success); }
	public void PlayFailSound() { MakeSound(Fail); }
	public void PlayBuyCoinsSound() { MakeSound(BuyCoins); }
	public void PlayBuyItemSound() { MakeSound(BuyItem); }
	public void PlaySelectItemSound() { MakeSound(SelectItem); }

	public void PlayPopupOpenSound() { MakeSound(PopupOpen); }
	public void PlayPopupCloseSound() { MakeSound(PopupClose); }
	public void PlayMenuClickSound() { MakeSound(MenuClick); }
    public void PlayWaterSound() { MakeSound(Water); }
    public void PlayGlassBreakSound() { MakeSound(GlassBreak); }
    public void PlayGearsSound() { MakeSound(Gears); }
    public void PlayDoorsOpenSound() { MakeSound(DoorsOpen); }
    public void PlayMagicPotionSound() { MakeSound(MagicPotion); }
    public void PlaySpinningSound() { MakeSound(Spinning); }
    public void PlayCloudTransitionSound() { MakeSound(CloudTransition); }

    void MakeSound(AudioClip originalClip, float volume = 1)
	{
		if(!Singleton<GameEngine>.Instance.Settings.Sounds)
			return;

		// A new source per call lets effects overlap; Destroy removes it once the clip's length
		// has passed.
		AudioSource audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = originalClip;
		audioSource.volume = volume;
		audioSource.Play();
		Destroy(audioSource, originalClip.length);
	}

	public void PlayMapMusic() { PlayMusic( MapMusic ); }
	public void PlayGameMusic() { PlayMusic( GameMusic ); }
	public void PlayFortuneMusic() { PlayMusic(FortuneMusic); }

	void PlayMusic(AudioClip musicClip, float volume = 0.25f)
	{
		musicSource.clip = musicClip;
		musicSource.volume = volume;
		musicSource.Play();
		FadeInMusic();
	}	

	public void MuteMusicSource(bool mute)
	{
		// The null check lets muting be requested before the music source has been created.
		if ( musicSource != null ) 
		{
            musicSource.mute = mute;
		}
	}

	public void FadeOutMusic(float fadeTime = 0.65f) { FadeMusic(true, fadeTime); }
	/// <summary>
	/// FadeMusic works out its step from the current volume before the volume is zeroed. After
	/// PlayMusic sets 0.25, the music therefore climbs from 0 back to about that level.
	/// </summary>
	public void FadeInMusic(float fadeTime = 0.65f){ FadeMusic(false, fadeTime); musicSource.volume = 0;}

	void FadeMusic(bool fadeOut, float fadeTime)
	{
		// With volume 0.25 and a fade time of 0.65 s, each step is 0.25 / 19.5, or about 0.0128,
		// and it repeats about 20 times. The step is negated for a fade-out.
		float volumeFadeStep = (musicSource.volume / (30 * fadeTime)) * (fadeOut? -1:1);
		// Cancels any fade still running on this object, so two fades never add steps together.
		LeanTween.cancel (gameObject);
		LeanTween.delayedCall (gameObject, 1/30f, ()=>{musicSource.volume += volumeFadeStep;}).setRepeat (Mathf.RoundToInt(30*fadeTime));
	}
}
