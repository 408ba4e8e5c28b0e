/*
 * Four ledge-hanging phases: transition, hang, climbing, finished.
 */
using UnityEngine;

public enum LedgeHangingState
{
    TRANSITION,
    HANG,
    CLIMBING,
    FINISHED,
}
