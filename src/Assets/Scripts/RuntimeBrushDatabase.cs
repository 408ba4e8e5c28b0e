using Rotorz.Tile;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialized brush records, with lookups built lazily on first access. Call ClearLookupCache after
/// changing _brushRecords, or the lookups keep stale contents.
/// </summary>
public class RuntimeBrushDatabase : MonoBehaviour {

	private static readonly Brush[] s_EmptyBrushArray = new Brush[0];

	/// <summary>
	/// Registry of brushes that can be referenced by their unique GUID.
	/// </summary>
	[SerializeField]
	private RuntimeBrushRecord[] _brushRecords = new RuntimeBrushRecord[0];

	/// <summary>
	/// Cache of RuntimeBrushRecords stored indexed by their GUID.
	/// </summary>
	private Dictionary<string, RuntimeBrushRecord> _brushGuidMap;

	/// <summary>
	/// Cache of brushes stored by tileset.
	/// </summary>
	private Dictionary<Tileset, Brush[]> _brushTilesetMap;

	/// <summary>
	/// Cache of array which contains all brushes.
	/// </summary>
	private Brush[] _brushes;

	/// <summary>
	/// Cache of array which contains all tilesets that are stored in this
	/// database.
	/// </summary>
	private Tileset[] _tilesets;

	private void ClearLookupCache(){
		_brushGuidMap = null;
		_brushTilesetMap = null;
		_brushes = null;
		_tilesets = null;
	}
	
	/// <summary>
	/// Gets lookup that maps brush guids to the respective brush definitions.
	/// </summary>
	private IDictionary<string, RuntimeBrushRecord> BrushGuidMap{
		get {
			if (_brushGuidMap == null) {
				_brushGuidMap = new Dictionary<string, RuntimeBrushRecord>();
				foreach(RuntimeBrushRecord record in _brushRecords){
					// Records without a brush are left out. If a guid is repeated, the later
					// record replaces the earlier one.
					if(record.Brush != null){
						_brushGuidMap[record.Guid] = record;
					}
				}
			}

			return _brushGuidMap;
		}
	}

	/// <summary>
	/// Gets lookup that maps a tileset to associated brushes.
	/// </summary>
	private IDictionary<Tileset, Brush[]> BrushTilesetMap {
		get {
			if (_brushTilesetMap == null) {
				// Temporary buffer to be re-used for buidling lists
				var tempBuffer = new List<Brush>();

				// Memoize these as a dictionary so that they are only created
				// once and only contain brushes for the respective tileset
				_brushTilesetMap = new Dictionary<Tileset, Brush[]>();
				// Tilesets holds only distinct, non-null tilesets, so records without a tileset
				// never appear in this map.
				foreach (var tileset in this.Tilesets) {
					// The buffer can be reused because ToArray copies it before the next Clear.
					tempBuffer.Clear();
					foreach (var brushRecord in _brushRecords) {
						if (brushRecord.Tileset == tileset)
							tempBuffer.Add(brushRecord.Brush);
					}
					_brushTilesetMap[tileset] = tempBuffer.ToArray();
				}
			}
			return _brushTilesetMap;
		}
	}

	/// <summary>
	/// Gets array of the brushes present in this database.
	/// </summary>
	public Brush[] Brushes{
		get{
			if(_brushes == null){
				// Brushes come in dictionary order, with one per guid, not one per entry in
				// _brushRecords.
				_brushes = new Brush[this.BrushGuidMap.Count];
				int index = 0;
				foreach(RuntimeBrushRecord record in this.BrushGuidMap.Values){
					_brushes[index++] = record.Brush;
				}
			}

			return _brushes;
		}
	}

	/// <summary>
	/// Gets array of tilesets that are referenced by brush that are contained
	/// in this database.
	/// </summary>
	public Tileset[] Tilesets {
		get {
			if (_tilesets == null) {
				var tilesetsFound = new List<Tileset>();
				foreach(RuntimeBrushRecord record in _brushRecords){
					if(record.Tileset != null && !tilesetsFound.Contains(record.Tileset)){
						tilesetsFound.Add(record.Tileset);
					}
				}

				_tilesets = tilesetsFound.ToArray();
			}
			return _tilesets;
		}
	}

	/// <summary>
	/// Gets brush record by its unique identifier.
	/// </summary>
	/// <param name="guid">
	/// Brush unique identifier.
	/// </param>
	/// <returns>
	/// The brush record or <c>null</c>.
	/// </returns>
	public RuntimeBrushRecord Lookup(string guid){
		// An unknown guid gives null. A null guid throws from the dictionary.
		return this.BrushGuidMap.ContainsKey(guid) ? this.BrushGuidMap[guid] : null;
	}

	/// <summary>
	/// Gets brushes for specified tileset.
	/// </summary>
	/// <param name="tileset">
	/// The tileset.
	/// </param>
	/// <returns>
	/// Array of brushes or array with zero brushes.
	/// </returns>
	public Brush[] LookupBrushes(Tileset tileset){
		// Unknown tilesets all get the same shared empty array, so callers must not write to it.
		return this.BrushTilesetMap.ContainsKey(tileset) ? this.BrushTilesetMap[tileset] : s_EmptyBrushArray;
	}

	/// <summary>
	/// Finds the guid for specified brush.
	/// </summary>
	/// <remarks>
	/// <para>This method searches for a matching brush by reference.</para>
	/// </remarks>
	/// <param name="brush">
	/// The brush for which to find guid.
	/// </param>
	/// <returns>
	/// Brush unique identifier or <c>null</c> if brush not found.
	/// </returns>
	public string FindGuid(Brush brush){
		// This scans the raw records, not the guid map, so records the map skipped still match.
		// The first match by reference wins.
		if(_brushRecords != null){
			foreach(RuntimeBrushRecord record in _brushRecords){
				if(record.Brush == brush){
					return record.Guid;
				}
			}
		}

		return null;
	}
}
