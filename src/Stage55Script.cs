/*
 * Cell puzzle whose cells slide instead of only changing image. Each click advances a cell's
 * state, and the cell moves step units per state from its initial position in its own direction.
 * When all cells reach the correct state, a cap rises to show a key. Taking the key lifts the
 * panel, and a door click with the key selected opens the doors.
 */
using UnityEngine;

public class Stage55Script : CellGameView
{
    // private vars
    private float step = 0.315f;
    /// <summary>
    /// Row i is cell i's unit direction as (x, y), which covers four cells. Cell 0 moves down, 1
    /// right, 2 left and 3 up.
    /// </summary>
    private int[,] directions = new int[,] { { 0, -1 }, { 1, 0 }, { -1, 0 }, { 0, 1 } };

    public override void UpdateCellImage(int cellIndex)
    {
        base.UpdateCellImage(cellIndex);
        
        GameObject cell = GameObject.Find(CellPrefix + (cellIndex + 1).ToString());
        CellScript cellScript = GetCellScript(cellIndex);
        int currentState = CurrentCellsState[cellIndex];

        Vector3 position = cellScript.InitialPosition;
        // For example, cell 1 in state 2 ends 2 * 0.315 = 0.63 to the right of its initial
        // position.
        position.x += directions[cellIndex, 0] * step * currentState;
        position.y += directions[cellIndex, 1] * step * currentState;

        LeanTween.moveLocal(cell, position, 0.15f);
    }

    public override void OnCellClick(EventData eventData)
    {
        // Tags are 1-based, while cell indices are 0-based.
        int cellIndex = int.Parse(eventData.Tag) - 1;
        IncreaseCellState(cellIndex);

        if (IsCellsInCorrectState())
        {
            ShowKey();

            SoundManager.Instance.PlaySuccessSound();
        }

        // The click sound plays on every click, including right after the success sound.
        SoundManager.Instance.PlayClickSound();
    }

    private void ShowKey()
    {
        LeanTween.moveY(GameObject.Find("cap"), 2.75f, 0.5f).setEase(LeanTweenType.easeInOutExpo);
    }

    private void OnKeyClick(EventData eventData)
    {
        Inventory.AddItem(eventData.EventObject);

        LeanTween.moveLocalY(GameObject.Find("panel"), 6.5f, 0.5f).setEase(LeanTweenType.easeInBack).setDelay(0.1f);
    }
    
    public override void OnDoorClick(EventData eventData)
    {
        if (isDoorOpened)
            base.OnDoorClick(eventData);
        else if (Inventory.SelectedItemIs("key"))
        {
            OpenDoors();
            Inventory.RemoveSelectedItem();
        }
    }
    
    public override void PassLevel()
    {
        base.PassLevel();
        // Passing the level lifts the panel out of view with the same tween used after taking the
        // key.
        LeanTween.moveLocalY(GameObject.Find("panel"), 6.5f, 0.5f).setEase(LeanTweenType.easeInBack).setDelay(0.1f);
    }
}
