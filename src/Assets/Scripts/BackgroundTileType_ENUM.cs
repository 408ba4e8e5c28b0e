/*
 * Kinds of background tile: plain, or at the left or right edge.
 */
using UnityEngine;

public enum BackgroundTileType_ENUM
{
    Background,
    BackgroundLeftEdge,
    BackgroundRightEdge,
}
