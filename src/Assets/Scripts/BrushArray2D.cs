using UnityEngine;
using Rotorz.Tile;

// Rows of brushes, x[row][state], e.g. mine_brushes[(int)TileType_ENUM.Ground0][0]
public class BrushArray2D : ScriptableObject {

	public BrushArray[] rows;

	public BrushArray this[int row] {
		get { return rows[row]; }
	}
}

[System.Serializable]
public class BrushArray {

	public Brush[] brushes;

	public Brush this[int state] {
		get { return brushes[state]; }
	}
}
