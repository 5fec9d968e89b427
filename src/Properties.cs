using System;
using System.Collections.Generic;

/// <summary>
/// Everything the game saves. A new player starts at level 1 with GameEngine.MoneyOnStart coins and
/// the story at Intro.
/// </summary>
[Serializable]
public class Properties
{
    public int OpenedLevel = 1;
    public bool IsRated;
    public bool IsShared;
    public Settings Settings = new Settings();
    public Currency Money = new Currency(GameEngine.MoneyOnStart);
    public Currency Keys = new Currency();
    public Hints Hints = new Hints();
    public StoryLine StoryLinePhase = StoryLine.Intro;
    public DateTime LastSpinTime;
    public DateTime LastAdsShowTime;
    public QuestsData QuestsData = new QuestsData();
    public MinigamesData MinigamesData = new MinigamesData();
    public List<string> CompletedTutorials = new List<string>();
    public FacebookData FacebookData = new FacebookData();
}
