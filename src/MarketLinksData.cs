/*
 * Inspector data: a link string per RuntimePlatform in RateLinks, and an int array ShowInLevels.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketLinksData : MonoBehaviour
{
    public List<LinkEntry> RateLinks;

    public int[] ShowInLevels;

    [System.Serializable]
    public class LinkEntry
    {
        public RuntimePlatform Platform;
        public string Link;
    }
}
