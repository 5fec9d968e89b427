/// <summary>
/// A view that shows the state of a quest and redraws it on request.
/// </summary>
public interface IQuestView
{
    void UpdateQuestView();
}
