using System;
using System.Collections.Generic;

/// <summary>
/// Hint balances, and the guide pages bought in each room: BoughtPages[0] is level 1.
/// </summary>
[Serializable]
public class Hints
{
    public Currency PassCount = new Currency();
    public Currency CodelightCount = new Currency();
    public Currency FlashlightCount = new Currency();
    public Currency GuideCount = new Currency();
    public List<Currency> BoughtPages = new List<Currency>();

    public Hints()
    {
        for (var i = 0; i < GameEngine.NumberOfLevelsInCurrentVersion; i++)
        {
            BoughtPages.Add(new Currency());
        }
    }
}
