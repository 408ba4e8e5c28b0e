/*
 * Seven skins numbered 0 to 6; Num_Skins is 7, their count.
 */
using UnityEngine;

public enum CharacterSkin_ENUM
{
    Default,
    Robot,
    Pirate,
    Ninja,
    Zombie,
    Alien,
    DefaultFemale,

    Num_Skins
}
