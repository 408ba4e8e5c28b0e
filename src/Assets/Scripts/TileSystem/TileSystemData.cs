/*
 * Serializable per-cell record at row and col: for each of the mine, background, support and
 * bridge layers, a flag for whether a brush exists, plus its brush, variation and rotation.
 */
using UnityEngine;

[System.Serializable]
public class TileSystemData {

	//mine tile brush data:
	public int row;
	public int col;

	public bool mineBrushExists;
	public int mineBrush;
	public byte mineVariation;
	public int mineRotation;

	public bool bkgBrushExists;
	public int bkgBrush;
	public byte bkgVariation;
	public int bkgRotation;

	public bool supportBrushExists;
	public int supportBrush;
	public byte supportVariation;
	public int supportRotation;

	public bool bridgeBrushExists;
	public int bridgeBrush;
	public byte bridgeVariation;
	public int bridgeRotation;

	public TileSystemData()
		{
			
		}
}
