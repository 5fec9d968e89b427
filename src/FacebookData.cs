using System;
using System.Collections.Generic;

/// <summary>
/// Saved Facebook state: when each friend was last asked for help, as DateTime ticks by friend id.
/// </summary>
[Serializable]
public class FacebookData
{
    public Dictionary<string, long> RequestTimes = new Dictionary<string, long>();
}
