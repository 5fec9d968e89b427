using System.Linq;
using UnityEngine;

/// <summary>
/// A room of cells named CellPrefix + n (from 1), each with a CellScript. CurrentCellsState starts
/// with the states set in the scene; the room is solved when it equals CorrectCellsState.
/// </summary>
public class CellGameView : GameView
{
    public string CellPrefix = "Cell";
    public int[] CurrentCellsState;
    public int[] CorrectCellsState;

    private CellScript[] cells;

    protected override void Start()
    {
        base.Start();
        cells = new CellScript[CurrentCellsState.Length];
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i] = GameObject.Find(CellPrefix + (i + 1)).GetComponent<CellScript>();
        }
    }

    public CellScript GetCellScript(int cellIndex)
    {
        return cells[cellIndex];
    }

    public void IncreaseCellState(int cellIndex)
    {
        CurrentCellsState[cellIndex] = GetCellScript(cellIndex).GetNextState(CurrentCellsState[cellIndex]);
        UpdateCellImage(cellIndex);
    }

    public virtual void UpdateCellImage(int cellIndex)
    {
        GetCellScript(cellIndex).UpdateCellImage(CurrentCellsState[cellIndex]);
    }

    public void DisableCell(int cellIndex)
    {
        GetCellScript(cellIndex).collider2D.enabled = false;
    }

    public void EnableCell(int cellIndex)
    {
        GetCellScript(cellIndex).collider2D.enabled = true;
    }

    public virtual bool IsCellsInCorrectState()
    {
        return CurrentCellsState.SequenceEqual(CorrectCellsState);
    }

    /// <summary>
    /// The tag is the cell's number from 1. When every cell is right the doors open and the room
    /// takes no more input.
    /// </summary>
    public virtual void OnCellClick(EventData eventData)
    {
        int cellIndex = int.Parse(eventData.Tag) - 1;
        IncreaseCellState(cellIndex);
        SoundManager.Instance.PlayClickSound();

        if (IsCellsInCorrectState())
        {
            OpenDoors();
            DisableUserInteractions();
        }
    }
}
