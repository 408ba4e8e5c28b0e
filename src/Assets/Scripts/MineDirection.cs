/*
 * Mine directions numbered 1 to 4; no member is zero, so a default value matches none.
 */
using UnityEngine;

public enum MineDirection
{
    FROMABOVE = 1,
    FROMBELOW = 2,
    FROMLEFT = 3,
    FROMRIGHT = 4
}
