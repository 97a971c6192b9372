/*
 * Holds one obstacle placement: an obstacle index paired with a column and row.
 */
using UnityEngine;

public struct PlayObstacleArrange
{
    public int obsIndex;
    public int col;
    public int row;

    public PlayObstacleArrange (int _obsIndex, int _col, int _row)
    {
        obsIndex = _obsIndex;
        col = _col;
        row = _row;
    }
}
