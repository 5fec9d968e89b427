/*
 * Holds a cell's sprite-per-state table and its starting local position. GetNextState cycles a
 * state index, and UpdateCellImage shows the sprite for that state.
 */
using UnityEngine;

public class CellScript : MonoBehaviour {
    public int CellStatesCount;
    public Sprite[] StatesImages;
    
    public Vector3 InitialPosition;
	
    void Awake()
    {
        // This is captured in Awake, so any later moves do not change what GetInitialPosition
        // returns.
        InitialPosition = gameObject.transform.localPosition;
    }
	
    public int GetNextState(int state)
    {
        // Wraps back to 0 after the last state, for example with CellStatesCount 3 the cycle is 0,
        // 1, 2, 0.
        return state < CellStatesCount-1 ? state + 1 : 0;
    }
	
    public void UpdateCellImage(int state)
    {
        // A state with no matching image falls back to the first image.
        if (state < StatesImages.Length)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = StatesImages[state];
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = StatesImages[0];
        }
    }
	
    public Vector3 GetInitialPosition()
    {
        return InitialPosition;
    }
}
