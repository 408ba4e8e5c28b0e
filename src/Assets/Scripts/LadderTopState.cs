/*
 * Six phases of getting over a ladder top, going up or down.
 */
using UnityEngine;

public enum LadderTopState
{
    CLIMBING_UP,
    FINISHED_UP,
    CLIMBING_DOWN,
    CLIMBING_DOWN_ACTION,
    CLIMBING_DOWN_PAUSE,
    FINISHED_DOWN
}
