/*
 * Six touch buttons: the four directions, run and jump.
 */
using UnityEngine;

public enum TouchControllerButtonType
{
    LEFT,
    RIGHT,
    UP,
    DOWN,
    RUN,
    JUMP
}
