/*
 * Nine O2 tank levels numbered 0 to 8; _MaxLevel is 9, their count.
 */
using UnityEngine;

public enum O2TankLevel_ENUM
{
    Level1,
    Level2,
    Level3,
    Level4,
    Level5,
    Level6,
    Level7,
    Level8,
    Level9,
    _MaxLevel
}
