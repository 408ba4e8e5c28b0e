/*
 * Boundary tile kinds: sky, stone, and the left and right mountain edges.
 */
using UnityEngine;

public enum BoundaryTileType_ENUM
{
    SkyBoundary,
    StoneBoundary,
    MountainEdgeLeftBoundary,
    MountainEdgeRightBoundary
}
