/*
 * Floor and wall tile types numbered 0 to 10, with _Invalid set apart at 63.
 */
using UnityEngine;

public enum TileType_ENUM
{
    // floor types
    Boundary,
    SkySurface,
    GroundSurface,
    Ground0,
    Ground1,
    Ground2,
    Ground3,

    // wall types
    StoneFall,
    StoneNoFall,
    MountainEdgeLeft,
    MountainEdgeRight,

    _Invalid = 63,
}
