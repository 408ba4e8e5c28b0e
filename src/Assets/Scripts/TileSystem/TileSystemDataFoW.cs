/*
 * Serializable fog-of-war cell record: row, col, and fog brush, variation and rotation.
 */
using UnityEngine;

[System.Serializable]
public class TileSystemDataFoW 
	{
	//mine tile brush data:
	public int row;
	public int col;

	public bool fogBrushExists;
	public int fogBrush;
	public byte fogVariation;
	public int fogRotation;

	public TileSystemDataFoW()
		{

		}
	}
