/*
 * Sets up the card-move mini game screen: it sets the view's mini game type, shows the current
 * level's whole picture on the scene object named "preview", and reloads the current scene for
 * both the restart and the win buttons.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class CardMoveGameScript : MiniGameView {
    
    private GameObject preview;
    
    void Awake () {        
        minigameType = MiniGamesManager.MiniGameType.CardMove;
        CreatePreview();
    }
    
    public void OnRestartClick (EventData eventData) {
        Application.LoadLevel(Application.loadedLevelName);
    }
    
    public void OnWinClick(EventData eventData){
        Application.LoadLevel(Application.loadedLevelName);
    }
        
    private void CreatePreview() {
        preview = GameObject.Find("preview");
        // Uses the same resource name as the tile sprites, loaded whole as one texture and shown
        // at 100 pixels per unit with a centered pivot.
        Texture2D texture = Resources.Load<Texture2D>("card" + Singleton<GameEngine>.Instance.miniGamesManager.GetMinigameCurrentLevel(minigameType));
        Rect rec = new Rect(0, 0, texture.width, texture.height);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        Sprite sprite = Sprite.Create(texture, rec, pivot, 100.0f);
        preview.GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
