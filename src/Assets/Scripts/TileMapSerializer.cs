/*
 * Saves and restores five tile layers (mine, background, bridge, support and fog of war) through
 * ES2 tags keyed by save slot and level. Saving walks every cell and replaces each brush with an
 * index into a deduplicated GUID list built by RecordBrush. It then writes a cell list, a fog cell
 * list and that GUID list. Loading reads them back, resolves GUIDs through runtimeDb and paints
 * every layer inside bulk edits; without saved data it generates a fresh mine instead. Start
 * fetches the five systems from TileSystemManager, and until it has run those fields are null.
 */
using System.Collections;
using System.Collections.Generic;
using Rotorz.Tile;
using UnityEngine;

public class TileMapSerializer: MonoBehaviour
{
	/// <summary>
	/// Resolves brushes to GUIDs when saving and GUIDs back to brushes when loading.
	/// </summary>
	public RuntimeBrushDatabase runtimeDb;

	private TileSystem MineSystem;
	private TileSystem BackgroundSystem;
	private TileSystem BridgeSystem;
	private TileSystem SupportSystem;
	private TileSystem FogOfWarSystem;

	
	/// <summary>
	/// Maps each brush seen during one save to its position in _guidIndices. Both collections are
	/// cleared at the start of every save.
	/// </summary>
	private Dictionary<Brush, int> _guidMap = new Dictionary<Brush, int>();
	private List<PersistedBrushReference> _guidIndices = new List<PersistedBrushReference>();

	// Use this for initialization
	void Start () {
		MineSystem = Singleton<TileSystemManager>.Instance.MineTileSystem;
		BackgroundSystem = Singleton<TileSystemManager>.Instance.BackgroundTileSystem;
		BridgeSystem = Singleton<TileSystemManager>.Instance.BridgeTileSystem;
		SupportSystem = Singleton<TileSystemManager>.Instance.SupportTileSystem;
		FogOfWarSystem = Singleton<TileSystemManager>.Instance.FogOfWarTileSystem;
	}

	public void SaveTileSystems(int slot, int level){
		SerializeMapToJson(MineSystem, BackgroundSystem, BridgeSystem, SupportSystem, FogOfWarSystem, slot, level);

		// The separate _FOW byte array for this slot and level is deleted after saving. A later
		// load therefore skips the byte-array fog pass unless that tag is written again.
		if(ES2.Exists("SG"+slot+"L"+level+".dat?tag=_FOW")){
			ES2.Delete("SG"+slot+"L"+level+".dat?tag=_FOW");
		}
	}
	
	/// <summary>
	/// Runs as a coroutine. The 0.2-second waits split deserialization, the fog array load and fog
	/// painting across frames. MapLoaded is set only on the loaded path; when no saved map exists,
	/// it yields to MineGenerator.GenerateMine instead.
	/// </summary>
	public IEnumerator LoadTileSystems (int slot, int level) {
		float startTime = Time.realtimeSinceStartup;
		if(DeserializeMapFromJson(MineSystem, BackgroundSystem, BridgeSystem, SupportSystem, FogOfWarSystem, slot, level)){
			
			float elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Tile System Deserialize Time: " + elapsedTime);
			
			yield return new WaitForSeconds(0.2f);
			
			startTime = Time.realtimeSinceStartup;
			if(ES2.Exists("SG"+slot+"L"+level+".dat?tag=_FOW")){
				byte[] fog = ES2.LoadArray<byte>("SG"+slot+"L"+level+".dat?tag=_FOW");

				elapsedTime = Time.realtimeSinceStartup - startTime;
				Debug.Log("FOW Load Time: " + elapsedTime);
				
				yield return new WaitForSeconds(0.2f);
				
				startTime = Time.realtimeSinceStartup;
				FogOfWarSystem.BeginBulkEdit();
				// Rows start at 1 and each paints tile row-1, so tile rows 0 through RowCount-2
				// are covered by this pass.
				for(int row = 1; row < FogOfWarSystem.RowCount; ++row){
					// The byte index comes from this fixed formula of row and column. For row 1,
					// column 0 it is (512-1)*150 = 76650.
					int offsetTileFromMiddle = (512 - row)*150;
				
					for(int col = 0; col < FogOfWarSystem.ColumnCount; ++col){
						int arrayIndex = col + offsetTileFromMiddle;
					
						// Fog is painted only over cells that have a background tile and whose
						// byte is below 255.
						if(Singleton<TileSystemManager>.Instance.BackgroundTileSystem.GetTile(row-1,col) != null &&fog[arrayIndex] < 255 ){
							Singleton<MineGenerator>.Instance.fow_brush.Paint(FogOfWarSystem, row-1, col);
						}
					}
				}
			
				FogOfWarSystem.EndBulkEdit();
				
				elapsedTime = Time.realtimeSinceStartup - startTime;
				Debug.Log("FOW SetRevealed Time: " + elapsedTime);
			}
			Singleton<MineManager>.Instance.MapLoaded = true;
		}else{
			yield return Singleton<MineGenerator>.Instance.GenerateMine();
		}
	}
	
	/// <summary>
	/// Returns the existing reference when a brush repeats. Otherwise it appends a new one whose
	/// index is the count so far, so indices match positions in _guidIndices and later in the saved
	/// GUID list. For brushes A, B, A the indices are 0, 1, 0, and the list holds A's and B's
	/// GUIDs. A brush not found in runtimeDb gets a null guid.
	/// </summary>
	private PersistedBrushReference RecordBrush(Brush brush){
		
		if (_guidMap.ContainsKey(brush))
			return _guidIndices[_guidMap[brush]];
		
		PersistedBrushReference intermediate = new PersistedBrushReference{ guid=runtimeDb.FindGuid(brush), index=_guidMap.Count };
		_guidMap[brush] = intermediate.index;
		_guidIndices.Add(intermediate);
		
		return intermediate;
	}
	
	private void ClearTempData(){
		_guidMap.Clear();
		_guidIndices.Clear();
	}
	
	void SerializeMapToJson(TileSystem mineSystem, TileSystem bkgSystem, TileSystem bridgeSystem, TileSystem supportSystem, TileSystem fogSystem, int slot, int level){
		// Clearing restarts indices at 0 for each save, so the saved GUID list matches the indices
		// in this save's cell records.
		ClearTempData();
		
		float startTime = Time.realtimeSinceStartup;
		Debug.Log("Start Time: " + startTime);
		// Nothing is written unless all five systems exist and have at least one row and column.
		// Every layer is then read at the mine system's dimensions.
		if(mineSystem != null && bkgSystem != null && bridgeSystem != null && supportSystem != null && fogSystem != null && mineSystem.RowCount > 0 && mineSystem.ColumnCount > 0 && bkgSystem.RowCount > 0 && bkgSystem.ColumnCount > 0 && bridgeSystem.RowCount > 0 && bridgeSystem.ColumnCount > 0 && supportSystem.RowCount > 0 && supportSystem.ColumnCount > 0 && fogSystem.RowCount > 0 && fogSystem.ColumnCount > 0){
			List<TileSystemData> TileDataList = new List<TileSystemData> ();
			List<TileSystemDataFoW> TileDataFoWList = new List<TileSystemDataFoW> ();
			for(int row = 0; row < mineSystem.RowCount; ++row){
				for(int col = 0; col < mineSystem.ColumnCount; ++col){
					
					TileData mineTile = mineSystem.GetTile(row,col);
					TileData bkgTile = bkgSystem.GetTile(row, col);
					TileData bridgeTile = bridgeSystem.GetTile(row, col);
					TileData supportTile = supportSystem.GetTile(row, col);
					TileData fogTile = fogSystem.GetTile(row, col);

					// Cells with no brush on any of the five layers are skipped, so only painted
					// cells are saved.
					if(mineTile == null || mineTile.brush == null)
					   if(bkgTile == null || bkgTile.brush == null)
					   		if(bridgeTile == null || bridgeTile.brush == null)
					   			if(supportTile == null || supportTile.brush == null)
					   				if(fogTile == null || fogTile.brush == null)
						   		    	continue;

					// The main record is added for any cell with a brush on some layer, even when
					// only fog is present. Its Exists flags say which layer fields hold data.
					TileSystemData record = new TileSystemData();
					TileSystemDataFoW recordFoW = new TileSystemDataFoW();
					
					record.row = row;
					record.col = col;
					
					
					if(mineTile == null || mineTile.brush == null){
					}else{
						PersistedBrushReference intermediate = RecordBrush(mineTile.brush);
						
						record.mineBrushExists = true;
						record.mineBrush = intermediate.index;
						record.mineVariation = mineTile.variationIndex;
						record.mineRotation = mineTile.PaintedRotation;
					}
					
					if(bkgTile == null || bkgTile.brush == null){
					}else{
						PersistedBrushReference intermediate = RecordBrush(bkgTile.brush);
						
						record.bkgBrushExists = true;
						record.bkgBrush = intermediate.index;
						record.bkgVariation = bkgTile.variationIndex;
						record.bkgRotation = bkgTile.PaintedRotation;
					}
					
					if(bridgeTile == null || bridgeTile.brush == null){
					}else{
						PersistedBrushReference intermediate = RecordBrush(bridgeTile.brush);
						
						record.bridgeBrushExists = true;
						record.bridgeBrush = intermediate.index;
						record.bridgeVariation = bridgeTile.variationIndex;
						record.bridgeRotation = bridgeTile.PaintedRotation;
					}
					
					if(supportTile == null || supportTile.brush == null){
					}else{
						PersistedBrushReference intermediate = RecordBrush(supportTile.brush);
						
						record.supportBrushExists = true;
						record.supportBrush = intermediate.index;
						record.supportVariation = supportTile.variationIndex;
						record.supportRotation = supportTile.PaintedRotation;
					}

					// Fog cells go to their own list with their own row and column, so they load
					// separately from the other four layers.
					if(fogTile == null || fogTile.brush == null){
					}else{

						recordFoW.row = row;
						recordFoW.col = col;

						PersistedBrushReference intermediate = RecordBrush(fogTile.brush);

						recordFoW.fogBrushExists = true;
						recordFoW.fogBrush = intermediate.index;
						recordFoW.fogVariation = fogTile.variationIndex;
						recordFoW.fogRotation = fogTile.PaintedRotation;
						TileDataFoWList.Add(recordFoW);
					}

					TileDataList.Add(record);
				}
			}
			
			float elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("TileData Creation Time: " + elapsedTime);
			
			List<string> GuidList = new List<string>();

			startTime = Time.realtimeSinceStartup;
			// GUIDs are copied in index order, so entry i of the saved list is the brush
			// referenced by index i.
			foreach(PersistedBrushReference reference in _guidIndices) {
				GuidList.Add(reference.guid);
			}
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("BrushGUIDs Time: " + elapsedTime);
			
			startTime = Time.realtimeSinceStartup;
			// All three tags share a file name built from slot and level; slot 1 and level 3 give
			// SG1L3.dat.
			ES2.Save(TileDataList,"SG"+slot+"L"+level+".dat?tag=TileDataList");
			ES2.Save(TileDataFoWList,"SG"+slot+"L"+level+".dat?tag=TileDataFoWList");
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Save TileData Time: " + elapsedTime);
			startTime = Time.realtimeSinceStartup;
			ES2.Save(GuidList, "SG"+slot+"L"+level+".dat?tag=BrushGuidList");  
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Save BrushGUID Time: " + elapsedTime);
		}
	}

	/// <summary>
	/// Returns true only when both the cell list tag and the GUID list tag exist; the fog list is
	/// optional. Each stored brush index is used directly as a position in the GUID list.
	/// </summary>
	bool DeserializeMapFromJson(TileSystem mineSystem, TileSystem bkgSystem, TileSystem bridgeSystem, TileSystem supportSystem, TileSystem fogSystem, int slot, int level){
	
		bool ret = false;
	
		float startTime = Time.realtimeSinceStartup;
		if(ES2.Exists("SG"+slot+"L"+level+".dat?tag=TileDataList") && ES2.Exists("SG"+slot+"L"+level+".dat?tag=BrushGuidList")){
			List<TileSystemData> TileDataList = ES2.LoadList<TileSystemData> ("SG"+slot+"L"+level+".dat?tag=TileDataList");
			List<string> GuidList = ES2.LoadList<string> ("SG"+slot+"L"+level+".dat?tag=BrushGuidList");

			float elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Real Elapsed Time: " + elapsedTime);
		
			startTime = Time.realtimeSinceStartup;
			Debug.Log("Start Time: "+startTime);
		
			// One TileData is refilled with brush, variation and rotation before every SetTileFrom
			// call on every layer.
			TileData tileData = new TileData();
			tileData.Empty = false;
		
			// All five systems stay in bulk edit until every layer is set, and RefreshAllTiles
			// runs only after EndBulkEdit.
			mineSystem.BeginBulkEdit();
			bkgSystem.BeginBulkEdit();
			bridgeSystem.BeginBulkEdit();
			supportSystem.BeginBulkEdit();
			fogSystem.BeginBulkEdit();

			if(ES2.Exists("SG"+slot+"L"+level+".dat?tag=TileDataFoWList")){
				List<TileSystemDataFoW> TileDataFoWList = ES2.LoadList<TileSystemDataFoW> ("SG"+slot+"L"+level+".dat?tag=TileDataFoWList");
				for(int i = 0; i < TileDataFoWList.Count; ++i){
					if(TileDataFoWList[i].fogBrushExists == true){
						int index = TileDataFoWList[i].fogBrush;
						string guid = GuidList[index];
						// A GUID that runtimeDb doesn't know leaves the brush null. That cell is
						// logged and skipped while the rest still load.
						tileData.brush = runtimeDb.Lookup(guid) != null ? runtimeDb.Lookup(guid).Brush : null;
				
						if(tileData.brush == null){
							Debug.LogError("Unable to locate brush with GUID: " + guid);
							continue;
						}
				
						tileData.variationIndex = TileDataFoWList[i].fogVariation;
						// Both Rotation and PaintedRotation take the saved painted rotation.
						tileData.Rotation = tileData.PaintedRotation = TileDataFoWList[i].fogRotation;
						fogSystem.SetTileFrom(TileDataFoWList[i].row, TileDataFoWList[i].col, tileData);
					}
				}
			}
		
			for(int i=0; i<TileDataList.Count; ++i){
				if(TileDataList[i].mineBrushExists == true){
					int index = TileDataList[i].mineBrush;
					string guid = GuidList[index];
					tileData.brush = runtimeDb.Lookup(guid) != null ? runtimeDb.Lookup(guid).Brush : null;
			
					if(tileData.brush == null){
						Debug.LogError("Unable to locate brush with GUID: " + guid);
					}else{
						tileData.variationIndex = TileDataList[i].mineVariation;
						tileData.Rotation = tileData.PaintedRotation = TileDataList[i].mineRotation;
						mineSystem.SetTileFrom(TileDataList[i].row, TileDataList[i].col, tileData);
					}
				}
				if(TileDataList[i].bkgBrushExists == true){
					int index = TileDataList[i].bkgBrush;
					string guid = GuidList[index];
					tileData.brush = runtimeDb.Lookup(guid) != null ? runtimeDb.Lookup(guid).Brush : null;
			
					if(tileData.brush == null){
						Debug.LogError("Unable to locate brush with GUID: " + guid);
					}else{
						tileData.variationIndex = TileDataList[i].bkgVariation;
						tileData.Rotation = tileData.PaintedRotation = TileDataList[i].bkgRotation;
						bkgSystem.SetTileFrom(TileDataList[i].row, TileDataList[i].col, tileData);
					}
				}	
				if(TileDataList[i].bridgeBrushExists == true){
					int index = TileDataList[i].bridgeBrush;
					string guid = GuidList[index];
					tileData.brush = runtimeDb.Lookup(guid) != null ? runtimeDb.Lookup(guid).Brush : null;
			
					if(tileData.brush == null){
						Debug.LogError("Unable to locate brush with GUID: " + guid);
					}else{
						tileData.variationIndex = TileDataList[i].bridgeVariation;
						tileData.Rotation = tileData.PaintedRotation = TileDataList[i].bridgeRotation;
						bridgeSystem.SetTileFrom(TileDataList[i].row, TileDataList[i].col, tileData);
					}
				}
				if(TileDataList[i].supportBrushExists == true){
					int index = TileDataList[i].supportBrush;
					string guid = GuidList[index];
					tileData.brush = runtimeDb.Lookup(guid) != null ? runtimeDb.Lookup(guid).Brush : null;
			
					if(tileData.brush == null){
						Debug.LogError("Unable to locate brush with GUID: " + guid);
						// This skips only the support tile, because it is the last step of the
						// loop body.
						continue;
					}
			
					tileData.variationIndex = TileDataList[i].supportVariation;
					tileData.Rotation = tileData.PaintedRotation = TileDataList[i].supportRotation;
					supportSystem.SetTileFrom(TileDataList[i].row, TileDataList[i].col, tileData);
				}
			}
			
		
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Parse JSON Time: "+elapsedTime);
			
			mineSystem.EndBulkEdit();
			bkgSystem.EndBulkEdit();
			bridgeSystem.EndBulkEdit();
			supportSystem.EndBulkEdit();
			fogSystem.EndBulkEdit();
					
			startTime = Time.realtimeSinceStartup;
			// Every layer is refreshed after the bulk edits end, but only the mine and background
			// refreshes are timed.
			mineSystem.RefreshAllTiles();
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Refresh Mine System Time: "+elapsedTime);
			startTime = Time.realtimeSinceStartup;
			bkgSystem.RefreshAllTiles();
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Refresh Bkg System Time: "+elapsedTime);
			bridgeSystem.RefreshAllTiles();
			supportSystem.RefreshAllTiles();
			
			fogSystem.RefreshAllTiles();
			
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// Pairs a brush's GUID with its position in the saved GUID list.
	/// </summary>
	private struct PersistedBrushReference {
		public string guid;
		public int index;
	}
}
