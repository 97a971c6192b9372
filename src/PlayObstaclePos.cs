/*
 * Pairs an obstacle position with a borrowed flag that starts false.
 */
using UnityEngine;

public struct PlayObstaclePos
{
    public Vector3 vec3Pos;
    public bool isBorrowed;

    public PlayObstaclePos(Vector3 _vec3Pos)
    {
        vec3Pos = _vec3Pos;
        isBorrowed = false;
    }
}
