/*
 * Runs a sliding-card puzzle in which a whole row or column of tiles is dragged and wraps around
 * the board. Awake picks the current level's layout and builds a grid of sprite tiles in parts.
 * OnBeginDrag claims the pointer, finds the tile under it and prepares copies of both its row and
 * its column. The first OnDrag movement fixes the axis, keeps one of those strips and extends it
 * with more copies as it slides. OnEndDrag snaps the strip back onto the grid, writes the tiles
 * that landed into parts, destroys the rest and checks for a win. Tile names ("part" plus the tile
 * number) carry the identity that the win and blocked checks parse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CardMoveDragTrigger : SwipeTrigger 
{
    private const float borderThreshold = 1.6f;

    private SwipeData.Direction dragDirection;

    /// <summary>
    /// Clamp limits used by Drag, set by UpdateBounds on the first movement of each drag; when a
    /// From value equals its To value, that axis is frozen.
    /// </summary>
    public float FromX, ToX, FromY, ToY;
    
    /// <summary>
    /// Tiles indexed [row, column]; after a drag it may hold copies made during that drag in place
    /// of the original objects.
    /// </summary>
    private GameObject[,] parts;
    private GameObject selectedPart = null;
    private CardMoveLevelData levelData;
    private Sprite[] tileSprites;
    private MiniGamesManager.MiniGameType miniGameType = MiniGamesManager.MiniGameType.CardMove;

    private string partPrefix = "part";
    /// <summary>
    /// The extreme float values leave the moving axis effectively unclamped.
    /// </summary>
    private float initFromX = float.MinValue, initToX = float.MaxValue, initFromY = float.MinValue, initToY = float.MaxValue;

    /// <summary>
    /// World-space thresholds that OnDrag compares against strip positions to decide when to add
    /// another copied line at either end.
    /// </summary>
    private float topBorder = 0.30999994f, downBorder = 1.71f, leftBorder = -0.19999993f, rightBorder = -1.6f;

    /// <summary>
    /// World position of row 0, column 0; rows step down and columns step right from it by
    /// tileSize, and AlignParts snaps to it.
    /// </summary>
    private Vector3 tileStartPosition = new  Vector3(-1.8f, 1.91f, 0f);
    private float boardSize = 3.6f;
    private Vector2 tileSize = Vector2.zero;

    /// <summary>
    /// The strip actually being moved, ordered top to bottom or left to right; empty between drags.
    /// </summary>
    private List<GameObject> dragParts = new List<GameObject>();
    /// <summary>
    /// Built at drag start as copies of the column above, then the column's own tiles, then copies
    /// below, so it holds 3 × height entries until OnDrag keeps or discards it; the horizontal list
    /// follows the same layout with width.
    /// </summary>
    private List<GameObject> verticalDragParts = new List<GameObject>();
    private List<GameObject> horizontalDragParts = new List<GameObject>();

    /// <summary>
    /// Set to -1 while no drag is active; events from other pointers are ignored until the owning
    /// pointer ends its drag.
    /// </summary>
    private int pointerID = -1;

    /// <summary>
    /// One entry per level index: tile numbers by row, then the numbers of blocked tiles; numbers
    /// run from 1 to rows × columns and also select the sprite.
    /// </summary>
    CardMoveLevelData[] levelsData = new CardMoveLevelData[]{
        new CardMoveLevelData(new int[,]{{1, 2}, {4, 3}}, new int[]{1 , 2}),

        new CardMoveLevelData(new int[,]{{1, 3}, {2, 4}}, new int[]{1}),
        new CardMoveLevelData(new int[,]{{1, 5, 2}, {4, 3, 6}}, new int[]{4 , 6}),
        new CardMoveLevelData(new int[,]{{2, 6}, {1, 5}, {3, 4}}, new int[]{}),
        new CardMoveLevelData(new int[,]{{1, 5, 3}, {8, 4, 2}, {7, 6, 9}}, new int[]{1, 3, 7, 9}),
        new CardMoveLevelData(new int[,]{{4, 2, 7}, {6, 3, 9}, {1, 8, 5}}, new int[]{2 , 8}),
        new CardMoveLevelData(new int[,]{{9, 3, 4}, {8, 2, 6}, {7, 1, 5}}, new int[]{6}),
        new CardMoveLevelData(new int[,]{{8, 6, 4}, {7, 2, 9}, {3, 1, 5}}, new int[]{}),
        new CardMoveLevelData(new int[,]{{10, 3, 1}, {4, 5, 12}, {7, 8, 2}, {11, 9, 6}}, new int[]{4, 5, 7, 8}),
        new CardMoveLevelData(new int[,]{{9, 5, 2, 1}, {13, 6, 7, 16}, {14, 10, 11, 3}, {8, 4, 15, 12}}, new int[]{6, 7, 10, 11})
    };

    void CreateLevelData() {
        // An index outside levelsData throws here.
        levelData = levelsData[Singleton<GameEngine>.Instance.miniGamesManager.GetMinigameCurrentLevel(miniGameType)];
    }

    private void CreateLevelField() {
        // Example: a 3 × 3 level gives tiles 1.2 units square; a 2-row, 3-column level gives tiles
        // 1.2 wide and 1.8 high.
        tileSize.x = boardSize / levelData.GetWidth();
        tileSize.y = boardSize / levelData.GetHeight() ;
        // Tile number n uses element n - 1 of this array.
        tileSprites = Resources.LoadAll<Sprite>("card" + Singleton<GameEngine>.Instance.miniGamesManager.GetMinigameCurrentLevel(miniGameType));
        parts = new GameObject[levelData.GetHeight(), levelData.GetWidth()];
        for (int i = 0; i < parts.GetLength(0); i++)
        {
            for (int j = 0; j < parts.GetLength(1); j++)
            {
                parts[i, j] = CreateTile(i, j);
            }
        }
    }

    private GameObject CreateTile(int i, int j) {
        int state = levelData.GetTile (i, j);
        GameObject tile = new GameObject ();
        // The name is the only record of which tile this is; copies keep it once "(Clone)" is
        // stripped.
        tile.name = partPrefix + state;
        // Row i, column j sits at start + (j × width, -i × height); e.g. row 1, column 2 with
        // 1.2-unit tiles lands at (0.6, 0.71).
        Vector3 position = tileStartPosition;
        position.x += j * tileSize.x;
        position.y -= i * tileSize.y;
        tile.transform.position = position;
        tile.AddComponent<SpriteRenderer> ().sprite = tileSprites [state-1];
        
        // Added after the sprite is set, because the shadow sizes itself from this
        // SpriteRenderer's bounds when it wakes.
        if (levelData.isBlockedTile (state)) {
            tile.AddComponent<CardMoveShadow> ();
        }
        return tile;
    }

    void Awake() {
        CreateLevelData();
        CreateLevelField();
    }

    public override void OnBeginDrag(PointerEventData data) {
        if (pointerID == -1) {
            pointerID = data.pointerId;
            base.OnBeginDrag(data);
            dragDirection = SwipeData.Direction.NONE;
            // Null when the press misses every tile; nothing is prepared then, and later drag
            // events move nothing.
            selectedPart = GetCurrentGameObject(Camera.main.ScreenToWorldPoint(data.position));                                
            verticalDragParts.Clear();
            horizontalDragParts.Clear();
            if (selectedPart) {
                Singleton<SoundManager>.Instance.PlayClickSound();
                // The column goes in first because AddUpLine and AddDownLine position their copies
                // from the list's current first and last entries.
                verticalDragParts.AddRange(GetColumn(selectedPart));
                AddUpLine(selectedPart, verticalDragParts);
                AddDownLine(selectedPart, verticalDragParts);

                horizontalDragParts.AddRange(GetRow(selectedPart));
                AddLeftLine(selectedPart, horizontalDragParts);
                AddRightLine(selectedPart, horizontalDragParts);
            }
        }
    }

    public override void OnDrag(PointerEventData data) {
        if (pointerID == data.pointerId) {
            // The axis is chosen once per drag, from the first movement that yields a direction,
            // and then stays fixed.
            if(dragDirection == SwipeData.Direction.NONE) {
                dragDirection = GetDirection(data.delta);
                UpdateBounds(dragDirection);
            }
            // A line containing a blocked tile can't move; in that case the prepared copies are
            // destroyed and the tiles stay put.
            if(selectedPart != null && canSwipe(selectedPart, dragDirection)) {
                // On the first movable event, keep the strip for this axis and destroy the other
                // strip's copies.
                if(dragParts.Count == 0) {
                    UpdateParts(dragDirection);
                }
                
                if(dragDirection == SwipeData.Direction.UP || dragDirection == SwipeData.Direction.DOWN) {
                    // When the last tile of the top copy block drops below downBorder, another
                    // column copy is inserted at the front. When the first tile of the bottom
                    // block rises above topBorder, one is appended. Either way the strip never
                    // runs out as it slides.
                    if(dragParts[levelData.GetHeight() -1].transform.position.y < downBorder) {
                        AddUpLine(selectedPart, dragParts);
                    }
                    if(dragParts[dragParts.Count - levelData.GetHeight()].transform.position.y > topBorder) {
                        AddDownLine(selectedPart, dragParts);
                    }
                } else if(dragDirection == SwipeData.Direction.LEFT || dragDirection == SwipeData.Direction.RIGHT) {
                    // Same idea across: copies are appended on the right or inserted on the left
                    // as the end blocks cross leftBorder and rightBorder.
                    if(dragParts[dragParts.Count - levelData.GetWidth()].transform.position.x < leftBorder) {
                        AddRightLine(selectedPart, dragParts);
                    }
                    if(dragParts[levelData.GetWidth() -1].transform.position.x > rightBorder) {
                        AddLeftLine(selectedPart, dragParts);
                    }
                }
                DragParts(data);
            } else {
                DeleteStartParts();                
            }
        }
    }

    public override void OnEndDrag(PointerEventData data) {
        if (pointerID == data.pointerId) {
            base.OnEndDrag(data);
            
            // Does nothing if no strip was taken during this drag.
            AlignParts();
            pointerID = -1;
        }
    }

    /// <summary>
    /// Freezes the unused axis by making its limits equal and gives the moving axis the initial
    /// limits; a direction of NONE leaves every limit unchanged.
    /// </summary>
    void UpdateBounds(SwipeData.Direction direction) {
        if (direction == SwipeData.Direction.UP || direction == SwipeData.Direction.DOWN) {
            FromX = 0;
            ToX = 0;
            FromY = initFromY;
            ToY = initToY;
        } else if (direction == SwipeData.Direction.LEFT || direction == SwipeData.Direction.RIGHT) {
            FromX = initFromX;
            ToX = initToX;
            FromY = 0;
            ToY = 0;
        }        
    }

    void DragParts(PointerEventData data) {
        for (int i = 0; i < dragParts.Count; i++)
        {
            Drag(data, dragParts[i]);
        }
    }

    void UpdateParts(SwipeData.Direction direction) {
        if (IsVertical(direction)) {
            dragParts.AddRange(verticalDragParts);
            DeleteHorizontal();
        } else if (IsHorizontal(direction)) {
            dragParts.AddRange(horizontalDragParts);
            DeleteVertical();
        }
    }

    private void Drag(PointerEventData data, GameObject gameObj) {
        // Converts pixels to world units: the orthographic camera shows orthographicSize × 2 units
        // over Screen.height pixels. E.g. size 5 on a 1000-pixel screen gives 100 pixels per unit,
        // so a 50-pixel move is 0.5 units.
        Vector2 swipeDelta = data.delta / (Screen.height/(Camera.main.orthographicSize * 2));
        Vector3 position = gameObj.transform.position;
        // Each axis moves by the delta clamped to [From, To], or stays put if From equals To.
        position.x =  FromX.Equals(ToX)?gameObj.transform.position.x : Math.Min(Math.Max(FromX, gameObj.transform.position.x + swipeDelta.x),ToX);
        position.y =  FromY.Equals(ToY)?gameObj.transform.position.y : Math.Min(Math.Max(FromY, gameObj.transform.position.y + swipeDelta.y),ToY);
        gameObj.transform.position = position;
    }
    
    /// <summary>
    /// Returns the first tile whose renderer bounds contain the point at z = 0, or null.
    /// </summary>
    private GameObject GetCurrentGameObject(Vector2 point)
    {
        foreach (var obj in parts)
        {
            if (obj.renderer.bounds.Contains(new Vector3(point.x, point.y, 0)))
            {
                return obj;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Linear search by reference; returns (row, column) packed as x and y, or (-1, -1) if the
    /// object isn't in parts.
    /// </summary>
    private Vector2 GetIndexesOfPart(GameObject part)
    {
        for (int i = 0; i < parts.GetLength(0); i++)
        {
            for (int j = 0; j < parts.GetLength(1); j++)
            {
                if (parts[i,j].Equals(part))
                {
                    return new Vector2(i, j);
                }
            }
        }
        return new Vector2(-1, -1);
    }

    /// <summary>
    /// Copy i of the current column goes (count - i) tiles above list[0] and is inserted at index
    /// i. With 3 rows the copies sit 3, 2 and 1 tiles higher, in top-to-bottom order.
    /// </summary>
    private void AddUpLine(GameObject selectedObj, List<GameObject> list)
    {
        List<GameObject> column = GetColumn(selectedObj);
        Vector3 currentPosition = list[0].transform.position;
        for (int i = 0; i < column.Count; i++)
        {
            GameObject part = (GameObject)Instantiate(column[i]);
            part.name = part.name.Replace("(Clone)", String.Empty);
            Vector3 position = currentPosition;
            position.y += (column.Count - i) * tileSize.y;
            part.transform.position = position;
            list.Insert(i, part);
        }
    }

    /// <summary>
    /// Each copy goes one tile below whatever is last in the list at that moment, so it positions
    /// from the previous copy.
    /// </summary>
    private void AddDownLine(GameObject selectedObj, List<GameObject> list)
    {
        List<GameObject> column = GetColumn(selectedObj);
        for (int i = 0; i < column.Count; i++)
        {
            GameObject part = (GameObject)Instantiate(column[i]);
            part.name = part.name.Replace("(Clone)", String.Empty);
            Vector3 position = list[list.Count - 1].transform.position;
            position.y -= tileSize.y;
            part.transform.position = position;
            list.Add(part);
        }
    }

    /// <summary>
    /// Mirror of AddUpLine along x: copy i goes (count - i) tiles left of list[0].
    /// </summary>
    private void AddLeftLine(GameObject selectedObj, List<GameObject> list)
    {
        List<GameObject> row = GetRow(selectedObj);
        Vector3 currentPosition = list[0].transform.position;
        for (int i = 0; i < row.Count; i++)
        {
            GameObject part = (GameObject)Instantiate(row[i]);
            part.name = part.name.Replace("(Clone)", String.Empty);
            Vector3 position = currentPosition;
            position.x -= (row.Count - i) * tileSize.x;
            part.transform.position = position;
            list.Insert(i, part);
        }
    }

    private void AddRightLine(GameObject selectedObj, List<GameObject> list)
    {
        List<GameObject> row = GetRow(selectedObj);
        for (int i = 0; i < row.Count; i++)
        {
            GameObject part = (GameObject)Instantiate(row[i]);
            part.name = part.name.Replace("(Clone)", String.Empty);
            Vector3 position = list[list.Count - 1].transform.position;
            position.x += tileSize.x;
            part.transform.position = position;
            list.Add(part);
        }
    }

    /// <summary>
    /// The selected tile must be in parts; its column index picks parts[row, c] for every row.
    /// </summary>
    private List<GameObject> GetColumn(GameObject selectedObj)
    {
        Vector2 indexes = GetIndexesOfPart(selectedObj);
        List<GameObject> column = new List<GameObject>();
        for (int i = 0; i < parts.GetLength(0); i++)
        {
            column.Add(parts[i, (int)indexes.y]);
        }
        return column;
    }

    private List<GameObject> GetRow(GameObject selectedObj)
    {
        Vector2 indexes = GetIndexesOfPart(selectedObj);
        List<GameObject> row = new List<GameObject>();
        for (int j = 0; j < parts.GetLength(1); j++)
        {
            row.Add(parts[(int)indexes.x, j]);
        }
        return row;
    }

    /// <summary>
    /// Takes the first strip tile within half a tile of the top row (or left column) as head, plus
    /// the next height (or width) tiles. These are snapped to the grid and stored into the selected
    /// line of parts; everything else is destroyed. Example: with 1.2-unit tiles, a tile at y 2.3
    /// is 0.39 from 1.91, within 0.6, so it becomes row 0. If no tile qualifies, the head stays at
    /// index 0.
    /// </summary>
    private void AlignParts() {               
        if (dragParts.Count > 0)
        {
            // Read before parts is overwritten, because afterwards the selected tile may no longer
            // be in parts.
            Vector2 indexes = GetIndexesOfPart(selectedPart);
            int headIndex = 0;
            if (IsVertical(dragDirection))
            {
                for (int i = 0; i < dragParts.Count; i++)
                {
                    if (Math.Abs(dragParts[i].transform.position.y - tileStartPosition.y) <= tileSize.y / 2)
                    {
                        headIndex = i;
                        break;
                    }
                }
                int tailIndex = headIndex + levelData.GetHeight();
                for (int i = 0; i < headIndex; i++)
                {
                    Destroy(dragParts[i]);
                }
                for (int i = headIndex; i < tailIndex; i++)
                {
                    Vector3 position = dragParts[i].transform.position;
                    position.y = tileStartPosition.y - (i - headIndex) * tileSize.y;
                    dragParts[i].transform.position = position;
                    parts[i - headIndex, (int)indexes.y] = dragParts[i];
                }
                for (int i = tailIndex; i < dragParts.Count; i++)
                {
                    Destroy(dragParts[i]);
                }
            } else if(IsHorizontal(dragDirection)) {
                for (int i = 0; i < dragParts.Count; i++)
                {
                    if (Math.Abs(dragParts[i].transform.position.x - tileStartPosition.x) <= tileSize.x / 2)
                    {
                        headIndex = i;
                        break;
                    }
                }
                int tailIndex = headIndex + levelData.GetWidth();
                for (int i = 0; i < headIndex; i++)
                {
                    Destroy(dragParts[i]);
                }
                for (int i = headIndex; i < tailIndex; i++)
                {
                    Vector3 position = dragParts[i].transform.position;
                    position.x = tileStartPosition.x + (i - headIndex) * tileSize.x;
                    dragParts[i].transform.position = position;
                    parts[(int)indexes.x, i - headIndex] = dragParts[i];
                }
                for (int i = tailIndex; i < dragParts.Count; i++)
                {
                    Destroy(dragParts[i]);
                }
            }
            dragParts.Clear();
            CheckWin();
        }
    }

    /// <summary>
    /// Solved when the tile at row i, column j is numbered i × width + j + 1; e.g. on a 3 × 3
    /// board, row 1, column 2 must hold 6.
    /// </summary>
    private void CheckWin() {
        bool isWin = true;
        for (int i = 0; i < parts.GetLength(0); i++)
        {
            for (int j = 0; j < parts.GetLength(1); j++)
            {
                int index = i*parts.GetLength(1) + j + 1;
                int last = GetIndexFromName(parts[i,j].name);
                
                if (index != last)
                {
                    isWin = false;
                    // Leaves only the inner loop; the outer rows still run, but the result stays
                    // false.
                    break;
                }
            }
        }
        if (isWin) {
            // WinGame is called by name one second later, while the shadows on blocked tiles fade
            // out.
            Invoke("WinGame", 1f);
            
            for (int i = 0; i < parts.GetLength(0); i++)
            {
                for (int j = 0; j < parts.GetLength(1); j++)
                {
                    CardMoveShadow shadow = parts[i,j].GetComponent<CardMoveShadow>();
                    if (shadow) {
                        shadow.Remove();
                    }
                }
            }
        }          
    }

    private int GetIndexFromName(string name)
    {
        // A name without a number after the prefix throws.
        return int.Parse(name.Replace(partPrefix, String.Empty));
    }

    /// <summary>
    /// A direction of NONE returns true.
    /// </summary>
    private bool canSwipe(GameObject part, SwipeData.Direction direction) {
        if (IsVertical(direction)) {
            List<GameObject> column = GetColumn(part);
            foreach (GameObject item in column) {
                if (levelData.isBlockedTile(GetIndexFromName(item.name))) {
                    return false;
                }
            }
        } else if (IsHorizontal(direction)) {
            List<GameObject> row = GetRow(part);
            foreach (GameObject item in row) {
                if (levelData.isBlockedTile(GetIndexFromName(item.name))) {
                    return false;
                }
            }
        }
        return true;
    }

    private bool IsVertical(SwipeData.Direction direction)
    {
        return direction == SwipeData.Direction.UP || direction == SwipeData.Direction.DOWN;
    }

    private bool IsHorizontal(SwipeData.Direction direction)
    {
        return direction == SwipeData.Direction.LEFT || direction == SwipeData.Direction.RIGHT;
    }

    /// <summary>
    /// Destroys the up copies (the first height entries) and the down copies (from 2 × height on),
    /// keeping the column's own tiles in the middle.
    /// </summary>
    private void DeleteVertical()
    {
        if (verticalDragParts.Count > 0)
        {
            for (int i = 0; i < levelData.GetHeight(); i++)
            {
                Destroy(verticalDragParts[i]);
            }                            
            for (int i = levelData.GetHeight()*2; i < verticalDragParts.Count; i++)
            {
                Destroy(verticalDragParts[i]);
            }            
        }
    }

    private void DeleteHorizontal()
    {        
        if (horizontalDragParts.Count > 0)
        {
            for (int i = 0; i < levelData.GetWidth(); i++)
            {
                Destroy(horizontalDragParts[i]);
            }                            
            for (int i = levelData.GetWidth()*2; i < horizontalDragParts.Count; i++)
            {
                Destroy(horizontalDragParts[i]);
            }            
        }
    }

    private void DeleteStartParts()
    {
        DeleteVertical();
        DeleteHorizontal();
    }

    void WinGame() {                
        Camera.main.GetComponent<MiniGameView>().WinGame();
    }
}
