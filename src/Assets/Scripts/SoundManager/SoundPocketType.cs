/*
 * Two sound pocket kinds: additive (0) and subtractive (1).
 */
using UnityEngine;

public enum SoundPocketType
{
    Additive,
    Subtractive
}
