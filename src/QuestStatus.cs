/// <summary>
/// Quest states; the values are unnumbered, so Closed is 0 and Rewarded is 4.
/// </summary>
public enum QuestStatus
{
    Closed,
    Available,
    InProgress,
    Completed,
    Rewarded
}
