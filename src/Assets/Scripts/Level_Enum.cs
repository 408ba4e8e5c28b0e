/*
 * Six levels numbered 0 to 5; _NUM_LEVELS is 6 and _LevelSelect is 7.
 */
using UnityEngine;

public enum Level_Enum
{
    Meteor = 0,
    Moon = 1,
    Star = 2,
    Ice = 3,
    Cheese = 4,
    Mars = 5,
    _NUM_LEVELS = 6,
    _LevelSelect
}
