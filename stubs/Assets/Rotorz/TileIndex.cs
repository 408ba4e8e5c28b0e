// Stands in for Rotorz Tile System's Rotorz.Tile.TileIndex: the row and column of a tile.
namespace Rotorz.Tile
{
    [System.Serializable]
    public struct TileIndex : System.IEquatable<TileIndex>
    {
        public int row;

        public int column;

        public TileIndex(int row, int column)
        {
            this.row = row;
            this.column = column;
        }

        public bool Equals(TileIndex other)
        {
            return row == other.row && column == other.column;
        }

        public override bool Equals(object obj)
        {
            return obj is TileIndex other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (row * 397) ^ column;
        }

        public static bool operator ==(TileIndex a, TileIndex b)
        {
            return a.row == b.row && a.column == b.column;
        }

        public static bool operator !=(TileIndex a, TileIndex b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return "(" + row + ", " + column + ")";
        }
    }
}
