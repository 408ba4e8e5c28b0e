using Rotorz.Tile;
using System;
using UnityEngine;

/// <summary>
/// Record of a brush that is stored in a runtime brush database.
/// </summary>
[Serializable]
public sealed class RuntimeBrushRecord {

	/// <summary>
	/// Unique identifier for brush.
	/// </summary>
	/// <remarks>
	/// <para>GUID for brush is hardly ever required in its raw form so it is
	/// not exposed directly as a property. Instead you should use the
	/// <see cref="RuntimeBrushDatabase.FindGuid"/> API to find the GUID for
	/// any brush that is stored in the database.</para>
	/// </remarks>
	[SerializeField]
	private string _guid;

	/// <summary>
	/// Serialized reference to brush that can be used at runtime.
	/// </summary>
	[SerializeField]
	private Brush _brush;

	/// <summary>
	/// Serialzied reference to tileset that is used by <c>tilesetBrush</c>.
	/// </summary>
	[SerializeField]
	private Tileset _tileset;

	/// <summary>
	/// Initializes a new instance of the <see cref="RuntimeBrushRecord"/>
	/// class with the specified settings.
	/// </summary>
	/// <param name="guid">
	/// Unique identifier for brush.
	/// </param>
	/// <param name="brush">
	/// Reference to serialized brush.
	/// </param>
	public RuntimeBrushRecord(string guid, Brush brush){
		// Nothing is validated here. A null brush or guid is stored as given.
		_guid = guid;
		_brush = brush;

		// Only a TilesetBrush supplies a tileset. For any other brush _tileset stays null, so the
		// record never shows up in RuntimeBrushDatabase.Tilesets or LookupBrushes.
		TilesetBrush tilesetBrush = brush as TilesetBrush;
		if (tilesetBrush != null)
			_tileset = tilesetBrush.Tileset;
	}


	/// <summary>
	/// Gets globally unique identifier for brush.
	/// </summary>
	public string Guid {
		// There are no setters, so a record keeps what the constructor or serialization gave it.
		get { return _guid; }
	}

	/// <summary>
	/// Gets serialized reference to brush that can be used at runtime.
	/// </summary>
	public Brush Brush {
		get { return _brush; }
	}

	/// <summary>
	/// Gets reference to tileset that is used by tileset brush.
	/// </summary>
	public Tileset Tileset {
		get { return _tileset; }
	}

}
