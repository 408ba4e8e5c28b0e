/*
 * Two control schemes: touch controls (0) and keyboard controls (1).
 */
using UnityEngine;

public enum InputControlType
{
    TOUCH_CONTROLS,
    KEYBOARD_CONTROLS,
}
