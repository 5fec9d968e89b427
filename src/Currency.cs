/*
 * Holds an integer balance that grows freely but shrinks only when funds suffice, raising an event
 * after each change.
 */
using System;
using Newtonsoft.Json;

[Serializable]
public class Currency
{
    public delegate void OnCurrencyBalanceChanged();
    /// <summary>
    /// Keeps the event's backing field out of serialization, so listeners are not saved with the
    /// balance.
    /// </summary>
    [field: NonSerialized]
    public event OnCurrencyBalanceChanged OnBalanceChanged;
    
    [JsonProperty]
    public int Amount { get; private set; }

    public Currency(int initialAmount = 0)
    {
        Amount = initialAmount;
    }

    public void Give(int amount)
    {
        Amount += amount;
        if (OnBalanceChanged != null)
            OnBalanceChanged();
    }

    public bool Take(int amount)
    {
        // Taking exactly the balance succeeds and leaves zero; a larger amount changes nothing and
        // raises no event.
        if (Amount >= amount)
        {
            Amount -= amount;
            if (OnBalanceChanged != null)
                OnBalanceChanged();
            return true;
        }
        return false;
    }
}
