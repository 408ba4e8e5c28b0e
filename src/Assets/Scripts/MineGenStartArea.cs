/*
 * Start areas left, middle and right; _MAX is 3, their count.
 */
using UnityEngine;

public enum MineGenStartArea
{
    LEFT = 0,
    MIDDLE,
    RIGHT,
    _MAX
}
