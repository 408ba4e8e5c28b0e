/*
 * Serializable snapshot of an ore object's location, type and original tile position.
 */
using UnityEngine;

[System.Serializable]
public class OreData
{
    public Vector3 location;
    public TileOre_ENUM type;
    public Vector3 originalTilePosition;
    public OreData()
    {
    }
}
