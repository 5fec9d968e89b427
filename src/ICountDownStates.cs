/// <summary>
/// A view that CountDownProcessor switches between its countdown and its default (ready) state.
/// </summary>
public interface ICountDownStates
{
    void SetDefaultState();

    void SetCountDownState();
}
