// Stands in for Rotorz Tile System's Rotorz.Tile.Tileset: the tile atlas a tileset brush paints from.
using UnityEngine;

namespace Rotorz.Tile
{
    public class Tileset : ScriptableObject
    {
    }
}
