/*
 * Integer grid cell, compared by field values when looked up in knownSpaces.
 */
using UnityEngine;

public struct Position
{
    public int x;
    public int y;

    public Position(int _x, int _y)
    {
        x = _x;
        y = _y;
    }
}
