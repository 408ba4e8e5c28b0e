/*
 * Items a tile can hold, numbered 0 to 9; _Invalid is set apart at 63.
 */
using UnityEngine;

public enum TileItem_ENUM
{
    Ladder,
    Support,
    Bridge,
    Elevator,

    O2Station,
    Store,
    FuelStation,

    Rocket,
    Respawn,
    EndOfTrial,

    _Invalid = 63,
}
