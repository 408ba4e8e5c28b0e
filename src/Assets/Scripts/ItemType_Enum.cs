/*
 * Item kinds: equipment, or a one-time buy.
 */
using UnityEngine;

public enum ItemType_Enum
{
    Equipment,
    OneTimeBuy
}
