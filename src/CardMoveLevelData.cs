/*
 * Holds one card-move level: tile numbers by [row, column] and the numbers of tiles that can't be
 * moved.
 */
using UnityEngine;

public class CardMoveLevelData : MiniGameLevelData {
    private int[,] matrix;
    private int[] blockedTiles;

    /// <summary>
    /// Arrays are kept, not copied, so SetTile writes into the array the caller passed.
    /// </summary>
    public CardMoveLevelData(int[,] pMatrix, int[] pBlockedTiles) {
        matrix = pMatrix;
        blockedTiles = pBlockedTiles;
    }

    public void SetTile(int i, int j, int state) {
        matrix [i, j] = state;
    }

    public int GetTile(int i, int j) {
        return matrix [i, j];
    }

    public int GetWidth() {
        return matrix.GetLength (1);
    }

    public int GetHeight() {
        return matrix.GetLength (0);
    }

    /// <summary>
    /// Linear search; an empty list means no tile is blocked.
    /// </summary>
    public bool isBlockedTile(int state) {
        for (int i=0; i<blockedTiles.Length; i++) {
            if (blockedTiles[i] == state) {
                return true;
            }
        }
        return false;
    }
}
