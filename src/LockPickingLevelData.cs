using System.Collections.Generic;

/// <summary>
/// One lock picking level: its panels from top to bottom, built by chained AddPanel calls.
/// </summary>
public class LockPickingLevelData
{
    private List<Panel> panels = new List<Panel>();

    public int NumberOfPanels
    {
        get { return panels.Count; }
    }

    public LockPickingLevelData AddPanel(float holeSize, float speed)
    {
        panels.Add(new Panel(holeSize, speed));
        return this;
    }

    public Panel GetPanel(int index)
    {
        return panels[index];
    }
}
