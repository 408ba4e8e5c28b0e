// Stands in for Rotorz Tile System's Rotorz.Tile.RefreshFlags: how a tile refresh goes.
namespace Rotorz.Tile
{
    [System.Flags]
    public enum RefreshFlags
    {
        None = 0,
        /// <summary>Repaint the tile even if it seems up to date (its GameObject is made again).</summary>
        Force = 0x01,
        UpdateProcedural = 0x02,
        /// <summary>Keep the tile's user flags instead of taking the brush's again.</summary>
        PreservePaintedFlags = 0x04,
        PreserveTransform = 0x08,
    }
}
