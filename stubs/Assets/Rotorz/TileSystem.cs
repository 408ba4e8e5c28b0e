// Stands in for Rotorz Tile System's Rotorz.Tile.TileSystem: a grid of TileData cells, rows growing
// downward. The centre of tile (row, column) is at (column*w + w/2, -(row*h + h/2), 0) from the system's
// transform. Tile GameObjects live under chunk objects that are children of the system, as in Rotorz.
using UnityEngine;

namespace Rotorz.Tile
{
    public class TileSystem : MonoBehaviour
    {
        private TileData[,] tiles = new TileData[0, 0];
        private GameObject[,] chunks = new GameObject[0, 0];
        private int bulkEditCount;

        public float TileWidth { get; private set; } = 1f;

        public float TileHeight { get; private set; } = 1f;

        public float TileDepth { get; private set; } = 1f;

        public int RowCount { get; private set; }

        public int ColumnCount { get; private set; }

        public int ChunkWidth { get; private set; } = 30;

        public int ChunkHeight { get; private set; } = 30;

        /// <summary>Marks the system's tiles as made at runtime (no effect here).</summary>
        public bool MarkProceduralDynamic { get; set; }

        /// <summary>Whether a bulk edit is open.</summary>
        public bool IsEditingBulk
        {
            get { return bulkEditCount > 0; }
        }

        /// <summary>Makes the system an empty grid of that size (any tiles it had are erased).</summary>
        public void CreateSystem(float tileWidth, float tileHeight, float tileDepth, int rows, int columns,
            int chunkWidth, int chunkHeight)
        {
            if (rows < 0 || columns < 0)
                throw new System.ArgumentOutOfRangeException(rows < 0 ? "rows" : "columns");
            EraseAllTiles();
            foreach (GameObject chunk in chunks)
            {
                if (chunk != null)
                    Object.Destroy(chunk);
            }

            TileWidth = tileWidth;
            TileHeight = tileHeight;
            TileDepth = tileDepth;
            RowCount = rows;
            ColumnCount = columns;
            ChunkWidth = System.Math.Max(1, chunkWidth);
            ChunkHeight = System.Math.Max(1, chunkHeight);
            tiles = new TileData[rows, columns];
            chunks = new GameObject[(rows + ChunkHeight - 1) / ChunkHeight, (columns + ChunkWidth - 1) / ChunkWidth];
        }

        public bool InBounds(int row, int column)
        {
            return row >= 0 && row < RowCount && column >= 0 && column < ColumnCount;
        }

        /// <summary>The tile at a cell, null when the cell is empty; out of range throws.</summary>
        public TileData GetTile(int row, int column)
        {
            CheckBounds(row, column);
            return tiles[row, column];
        }

        public TileData GetTile(TileIndex index)
        {
            return GetTile(index.row, index.column);
        }

        /// <summary>Empties a cell, destroying the tile's GameObject.</summary>
        public void EraseTile(int row, int column)
        {
            CheckBounds(row, column);
            TileData tile = tiles[row, column];
            if (tile == null)
                return;
            DestroyTileObject(tile);
            tiles[row, column] = null;
        }

        public void EraseTile(TileIndex index)
        {
            EraseTile(index.row, index.column);
        }

        /// <summary>
        /// Puts a copy of the given tile data in a cell. Its GameObject reference is copied too; when it has
        /// none, its brush's prefab is painted there.
        /// </summary>
        public void SetTileFrom(int row, int column, TileData other)
        {
            if (other == null)
            {
                EraseTile(row, column);
                return;
            }
            CheckBounds(row, column);
            TileData old = tiles[row, column];
            if (old != null && old != other && old.gameObject != null && old.gameObject != other.gameObject)
                DestroyTileObject(old);

            var tile = new TileData();
            tile.SetFrom(other);
            tile.Empty = false;
            tiles[row, column] = tile;
            if (tile.gameObject == null)
                InstantiatePrefab(row, column, tile);
        }

        public Vector3 WorldPositionFromTileIndex(int row, int column, bool world = true)
        {
            var position = new Vector3(column * TileWidth + TileWidth / 2f, -(row * TileHeight + TileHeight / 2f), 0f);
            if (world)
                position = position + transform.position;
            return position;
        }

        public Vector3 WorldPositionFromTileIndex(TileIndex index, bool world = true)
        {
            return WorldPositionFromTileIndex(index.row, index.column, world);
        }

        /// <summary>The index of the tile nearest a world point, clamped into the grid.</summary>
        public TileIndex ClosestTileIndexFromWorld(Vector3 worldPoint)
        {
            Vector3 origin = transform.position;
            int column = (int)System.Math.Floor((worldPoint.x - origin.x) / TileWidth);
            int row = (int)System.Math.Floor(-(worldPoint.y - origin.y) / TileHeight);
            row = System.Math.Max(0, System.Math.Min(row, RowCount - 1));
            column = System.Math.Max(0, System.Math.Min(column, ColumnCount - 1));
            return new TileIndex(row, column);
        }

        /// <summary>
        /// Refreshes a tile: it takes its brush's user flags again (unless PreservePaintedFlags), and with
        /// Force its GameObject is made again.
        /// </summary>
        public void RefreshTile(int row, int column, RefreshFlags flags = RefreshFlags.None)
        {
            CheckBounds(row, column);
            TileData tile = tiles[row, column];
            if (tile == null || tile.brush == null)
                return;
            if ((flags & RefreshFlags.PreservePaintedFlags) == 0)
                tile.UserFlags = tile.brush.userFlags;
            if ((flags & RefreshFlags.Force) != 0)
            {
                DestroyTileObject(tile);
                InstantiatePrefab(row, column, tile);
            }
        }

        public void RefreshTile(TileIndex index, RefreshFlags flags = RefreshFlags.None)
        {
            RefreshTile(index.row, index.column, flags);
        }

        /// <summary>Refreshes a tile and the eight around it (those inside the grid).</summary>
        public void RefreshSurroundingTiles(int row, int column, RefreshFlags flags = RefreshFlags.None)
        {
            for (int r = row - 1; r <= row + 1; ++r)
            {
                for (int c = column - 1; c <= column + 1; ++c)
                {
                    if (InBounds(r, c))
                        RefreshTile(r, c, flags);
                }
            }
        }

        public void RefreshSurroundingTiles(TileIndex index, RefreshFlags flags = RefreshFlags.None)
        {
            RefreshSurroundingTiles(index.row, index.column, flags);
        }

        public void RefreshAllTiles(RefreshFlags flags = RefreshFlags.None)
        {
            for (int r = 0; r < RowCount; ++r)
            {
                for (int c = 0; c < ColumnCount; ++c)
                    RefreshTile(r, c, flags);
            }
        }

        public void BeginBulkEdit()
        {
            ++bulkEditCount;
        }

        public void EndBulkEdit()
        {
            if (bulkEditCount > 0)
                --bulkEditCount;
        }

        // Brush.Paint and Brush.Cycle: the cell keeps its TileData object (or gets a new one) and takes the
        // brush, its flags and the variation; the old GameObject goes and the brush's prefab is instantiated.
        internal TileData PaintTile(Brush brush, int row, int column, int variation)
        {
            if (!InBounds(row, column))
                return null;
            TileData tile = tiles[row, column];
            if (tile == null)
            {
                tile = new TileData();
                tiles[row, column] = tile;
            }
            else
            {
                DestroyTileObject(tile);
            }
            tile.brush = brush;
            tile.UserFlags = brush.userFlags;
            tile.variationIndex = (byte)variation;
            tile.Rotation = 0;
            tile.PaintedRotation = 0;
            tile.Empty = false;
            InstantiatePrefab(row, column, tile);
            return tile;
        }

        private void InstantiatePrefab(int row, int column, TileData tile)
        {
            tile.gameObject = null;
            GameObject prefab = tile.brush != null ? tile.brush.prefab : null;
            if (prefab == null)
                return;
            Vector3 position = WorldPositionFromTileIndex(row, column, true);
            var instance = (GameObject)Object.Instantiate(prefab, position, prefab.transform.rotation);
            instance.transform.SetParent(ChunkFor(row, column));
            instance.transform.position = position;
            tile.gameObject = instance;
        }

        private Transform ChunkFor(int row, int column)
        {
            int chunkRow = row / ChunkHeight;
            int chunkColumn = column / ChunkWidth;
            GameObject chunk = chunks[chunkRow, chunkColumn];
            if (chunk == null)
            {
                chunk = new GameObject("chunk_" + chunkRow + "_" + chunkColumn);
                chunk.transform.SetParent(transform);
                chunk.transform.localPosition = Vector3.zero;
                chunks[chunkRow, chunkColumn] = chunk;
            }
            return chunk.transform;
        }

        private static void DestroyTileObject(TileData tile)
        {
            if (tile.gameObject != null)
                Object.Destroy(tile.gameObject);
            tile.gameObject = null;
        }

        private void EraseAllTiles()
        {
            for (int r = 0; r < tiles.GetLength(0); ++r)
            {
                for (int c = 0; c < tiles.GetLength(1); ++c)
                {
                    if (tiles[r, c] != null)
                        DestroyTileObject(tiles[r, c]);
                    tiles[r, c] = null;
                }
            }
        }

        private void CheckBounds(int row, int column)
        {
            if (!InBounds(row, column))
                throw new System.IndexOutOfRangeException(
                    "Tile index (" + row + ", " + column + ") is outside the " + RowCount + "x" + ColumnCount + " tile system");
        }
    }
}
