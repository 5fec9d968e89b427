/*
 * Cycles a tile through the sprites loaded from Resources under TileTexture's name. It starts at
 * StartState, which is also kept as the initial state. NextState wraps around after the last
 * sprite, and SetState ignores indices at or beyond the sprite count.
 */
using UnityEngine;

public class TileScript : MonoBehaviour {
	
	public Texture2D TileTexture;
    public int StartState;
    private int currentState;
    private int initState;
	private Sprite[] sprites;
	
	void Awake () 
	{
		// The sprite list is loaded by the texture's name, so the sheet must be available through
		// Resources under that name.
		sprites = Resources.LoadAll<Sprite>(TileTexture.name);
        
		currentState = StartState;
        // initState keeps the Awake value so GetInitState stays the same after later state
        // changes.
        initState = currentState;
		gameObject.GetComponent<SpriteRenderer>().sprite = sprites[currentState];
	}
	
    public void NextState()
    {
        // For example, with 4 sprites, state 3 goes to 0 and state 1 goes to 2.
        currentState = (currentState==sprites.Length-1)?0:currentState+1;
        gameObject.GetComponent<SpriteRenderer>().sprite = sprites[currentState];
    }
    
    //Set Current State
    public void SetState(int state) 
    {
        // An index at or beyond the sprite count leaves the current state and image unchanged.
        if (state<sprites.Length)
        {
            currentState = state;
            gameObject.GetComponent<SpriteRenderer>().sprite = sprites[currentState];
        }
    }
    
    //Get Current State
    public int GetState() 
    {
        return currentState;
    }
	
    //Get Init State
    public int GetInitState() 
    {
        return initState;
    }
}
