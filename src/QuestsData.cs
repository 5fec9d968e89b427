using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds runtime data used by different quest processors.
/// </summary>
[Serializable]
public class QuestsData
{
    /// <summary>
    /// Collections start empty rather than null, so readers can look up or add entries without a
    /// null check.
    /// </summary>
    public string activeQuestId;
    public Dictionary<string, QuestStatus> status = new Dictionary<string, QuestStatus>();
    public Dictionary<string, int> items = new Dictionary<string, int>();
    public Dictionary<string, DateTime> acceptTime = new Dictionary<string, DateTime>();
    public IList<string> collectedItems = new List<string>();
}
