// Stands in for Rotorz Tile System's brushes (Rotorz.Tile.Brush, OrientedBrush, TilesetBrush). A brush
// paints a tile: the cell gets the brush, the brush's user flags and, when the brush has a prefab, an
// instance of it at the tile's position under the tile system.
using UnityEngine;

namespace Rotorz.Tile
{
    public abstract class Brush : ScriptableObject
    {
        /// <summary>The user flags the brush paints (bit n-1 is flag n).</summary>
        public int userFlags;

        /// <summary>The prefab instantiated for each painted tile (none: nothing is instantiated).</summary>
        public GameObject prefab;

        /// <summary>User flag number 1..16 of the brush.</summary>
        public bool GetUserFlag(int flag)
        {
            return (userFlags & (1 << (flag - 1))) != 0;
        }

        public TileData Paint(TileSystem system, int row, int column)
        {
            return system.PaintTile(this, row, column, 0);
        }

        public TileData Paint(TileSystem system, TileIndex index)
        {
            return system.PaintTile(this, index.row, index.column, 0);
        }

        /// <summary>Paints the tile again with the given variation.</summary>
        public bool Cycle(TileSystem system, TileIndex index, int variation)
        {
            return system.PaintTile(this, index.row, index.column, variation) != null;
        }
    }

    /// <summary>A brush that paints a prefab (Rotorz's oriented brush, without orientations here).</summary>
    public class OrientedBrush : Brush
    {
    }

    /// <summary>A brush that paints from a tileset.</summary>
    public class TilesetBrush : Brush
    {
        public Tileset Tileset { get; set; }
    }
}
