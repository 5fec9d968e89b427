/*
 * Drives one mini-game panel on the map: Start reads the game's current data from the shared
 * manager and either shows the completed view or fills in icon, name, level, reward and skip
 * price. A countdown component, added on the first refresh, runs to the last win time plus the
 * cooldown and flips the panel between ready and cooldown views through this class's two state
 * methods. Free play waits on that countdown, while paid play spends coins, resets the win time
 * and loads the scene.
 */
using SmartLocalization;

using UnityEngine;

/// <summary>
/// The class represents mini game panel on the map screen.
/// Mainly used to open minigame gui and show the task which should be completed.
/// </summary>
public class MiniGamePreview : MonoBehaviour, ICountDownStates
{
	public MiniGamesManager.MiniGameType miniGameType;

	public SpriteRenderer IconView;
	public TypogenicText NameView;
	public TypogenicText LevelView;
	public CountableItem RewardView;
	public CountableItem PriceView;
	public TypogenicTimeView CountdownView;

	public GameObject CompleteView;
	public GameObject ReadyView;
	public GameObject OnCooldownView;

	private CountDownProcessor countDownProcessor;

	private MiniGameData levelData;
	private Popup parentPopup;
	private MiniGamesManager miniGamesManager;

	int SkipFullPrice;
	float SkipPricePercent = 0.3f;

	void Start()
	{
		miniGamesManager = Singleton<GameEngine>.Instance.miniGamesManager;
		//传minigame 的类型 读取当前level e.g.SearchMinigame; coinminigame
		levelData = miniGamesManager.GetMinigameCurrentData(miniGameType);
		parentPopup = transform.GetComponentInParent<Popup>();
		// A current level equal to the level count means every level is done, so only the
		// completed view is shown and no countdown is created.
		if(miniGamesManager.GetMinigameCurrentLevel(miniGameType) == miniGamesManager.GetNumberOfLevels(miniGameType))
		{
			CompleteView.SetActive(true);
		}
		else
		{
			// The skip price is 30% of the reward rounded up, so a reward of 25 gives 7.5 and a
			// price of 8.
			SkipFullPrice = Mathf.CeilToInt(levelData.Reward * SkipPricePercent);
			IconView.sprite = Resources.Load<Sprite>(levelData.IconPath);
			NameView.Text = LanguageManager.Instance.GetTextValue (levelData.GameName);
			RewardView.Amount = levelData.Reward;
			LevelView.Text = (miniGamesManager.GetMinigameCurrentLevel(miniGameType) + 1).ToString ("00");
			UpdateCountdown ();

			// Re-reads the localized name each time the popup starts showing, so a language change
			// is picked up.
			parentPopup.OnShowAnimationBegin += () => {
				NameView.Text = LanguageManager.Instance.GetTextValue (levelData.GameName);
			};
		}
	}

	public void OnPlayClick (EventData eventData)
	{
		Singleton<SoundManager>.Instance.PlayClickSound();
		//尝试着进行下一关 有cd就不能进行下一关
		countDownProcessor.TryToMakeAction(()=>{Singleton<SceneManager>.Instance.Load(levelData.SceneName);}, false);
	}

	public void OnPaidPlayClick (EventData eventData)
	{		
		Singleton<SoundManager>.Instance.PlayClickSound();
		// Only if the coins can be taken is the cooldown cleared and the scene loaded; otherwise
		// the coin shop opens instead.
		if( Singleton<GameEngine>.Instance.Money.Take( PriceView.Amount ))
        {
            miniGamesManager.ResetMinigameLastWinTime(miniGameType);
			UpdateCountdown();
			Singleton<SceneManager>.Instance.Load(levelData.SceneName);
        }
        else
        {
			Singleton<GameEngine> .Instance.CoinShopPopup.Show ();
        }
	}

	public void SetDefaultState()
	{
		ReadyView.SetActive(true);
		OnCooldownView.SetActive(false);
	}

	public void SetCountDownState()
	{
		ReadyView.SetActive(false);
		OnCooldownView.SetActive(true);
	}

	private void UpdateCountdown()
	{
		// The processor is created once, and the popup re-runs this refresh on every show so the
		// remaining time is recomputed.
		if(countDownProcessor == null)
		{
			countDownProcessor = gameObject.AddComponent<CountDownProcessor>();
			parentPopup.AddOnShowAction(()=>{
				UpdateCountdown();
			});
		}
		// The countdown ends the cooldown seconds after the last win, for example 300 seconds
		// after it.
		var endTime = miniGamesManager.GetMinigameLastWinTime(miniGameType).AddSeconds(levelData.CooldownInSeconds);
		countDownProcessor.Init(endTime, CountdownView, this);
		UpdatePrice();
	}

	private void UpdatePrice()
	{
		PriceView.Amount = SkipFullPrice;
	}
}
