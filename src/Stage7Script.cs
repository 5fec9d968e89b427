/*
 * Cells work in pairs. A click advances both the cell and its partner, then disables the clicked
 * cell and enables the partner.
 */
using UnityEngine;

public class Stage7Script : CellGameView
{
    public override void OnCellClick(EventData eventData)
    {
        int cellIndex = int.Parse(eventData.Tag) - 1;
        // Pairs are 0-1, 2-3 and so on. Cell 2 (tag 3) pairs with 3, and cell 3 (tag 4) pairs with
        // 2.
        int friendIndex = (cellIndex + 1) % 2 == 0 ? cellIndex - 1 : cellIndex + 1;
        
        IncreaseCellState(cellIndex);
        IncreaseCellState(friendIndex);
        DisableCell(cellIndex);
        EnableCell(friendIndex);

        if (IsCellsInCorrectState())
        {
            OpenDoors();
            DisableUserInteractions();
        }

        SoundManager.Instance.PlayClickSound();
    }
}
