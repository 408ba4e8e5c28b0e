/*
 * Tile contents numbered 0 to 21; Num_Ores is 22, their count, and _Invalid is 63.
 */
using UnityEngine;

public enum TileOre_ENUM
{
    Iron,
    Lead,
    Nickel,
    Cobalt,
    Copper,
    Silver,
    Gold,
    Platinum,
    Uranium,
    Diamond,
    Amethyst,
    Sapphire,
    Ruby,
    Garnet,
    Emerald,
    Topaz,

    Map,
    Bones,
    Fossil,
    Artifact,

    Collectible,
    Box,

    Num_Ores,

    _Invalid = 63,
}
