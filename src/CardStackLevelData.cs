/*
 * Holds a card-stack level grid of tile states by [row, column], where 0 means empty and 1 a red
 * card, plus an optional star position.
 */
using UnityEngine;

public class CardStackLevelData : MiniGameLevelData {

    public static int EMPTY = 0;
    public static int RED_CARD = 1;

    /// <summary>
    /// Stays at (-1, -1) when the constructor without a star position is used.
    /// </summary>
    public Vector2 StarPosition = new Vector2(-1, -1);

    private int[,] matrix;

    /// <summary>
    /// The array is kept, not copied, so SetTile changes the caller's array.
    /// </summary>
    public CardStackLevelData(int[,] pMatrix) {
        matrix = pMatrix;
    }

    public CardStackLevelData(int[,] pMatrix, Vector2 pStarPosition) {
        StarPosition = pStarPosition;
        matrix = pMatrix;
    }

    public void SetTile(int i, int j, int state) {
        matrix [i, j] = state;
    }

    public int GetTile(int i, int j) {
        return matrix [i, j];
    }

    public bool IsEmptyTile(int i, int j) {
        return  matrix [i, j] == EMPTY;
    }

    public int GetWidth() {
        return matrix.GetLength (1);
    }

    public int GetHeight() {
        return matrix.GetLength (0);
    }
}
