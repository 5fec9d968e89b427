/// <summary>
/// Story phases in the order the story runs through them; Finished follows the last level.
/// </summary>
public enum StoryLine
{
    Intro,
    WheelIntro,
    WheelMap,
    WheelInner,
    WheelMapFinal,
    InnIntro,
    InnMap,
    InnMapFinal,
    NewLocation,
    LastLevel,
    Finished
}
