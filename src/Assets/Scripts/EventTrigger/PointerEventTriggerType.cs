/*
 * Five pointer event kinds numbered 0 to 4: enter, exit, down, up, click.
 */
using UnityEngine;

public enum PointerEventTriggerType
{
    PointerEnter,
    PointerExit,
    PointerDown,
    PointerUp,
    PointerClick
}
