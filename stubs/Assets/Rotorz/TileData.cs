// Stands in for Rotorz Tile System's Rotorz.Tile.TileData: what is painted in one cell of a tile system.
using UnityEngine;

namespace Rotorz.Tile
{
    public class TileData
    {
        /// <summary>The brush that painted the tile.</summary>
        public Brush brush;

        /// <summary>The tile's 16 user flags (bit n-1 is flag n); a brush paints its own.</summary>
        public int UserFlags;

        /// <summary>Which of the brush's variations the tile shows.</summary>
        public byte variationIndex;

        /// <summary>The rotation (quarter turns) the tile was painted with.</summary>
        public int PaintedRotation;

        /// <summary>The rotation (quarter turns) of the tile.</summary>
        public int Rotation;

        /// <summary>The GameObject the brush's prefab made for the tile, if any.</summary>
        public GameObject gameObject;

        /// <summary>Whether the tile holds nothing.</summary>
        public bool Empty = true;

        /// <summary>Copies everything from another tile.</summary>
        public void SetFrom(TileData other)
        {
            brush = other.brush;
            UserFlags = other.UserFlags;
            variationIndex = other.variationIndex;
            PaintedRotation = other.PaintedRotation;
            Rotation = other.Rotation;
            gameObject = other.gameObject;
            Empty = other.Empty;
        }
    }
}
