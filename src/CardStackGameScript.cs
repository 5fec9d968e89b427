/// <summary>
/// A mini-game view that marks itself as the CardStack type.
/// </summary>
public class CardStackGameScript : MiniGameView {

    void Awake () {
        minigameType = MiniGamesManager.MiniGameType.CardStack;
    }
}
