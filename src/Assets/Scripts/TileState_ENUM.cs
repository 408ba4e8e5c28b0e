/*
 * Tile states: normal, then three crack stages; MaxStates is 4.
 */
using UnityEngine;

public enum TileState_ENUM
{
	Normal,
	Crack1,
	Crack2,
	Crack3,
	MaxStates,
}
