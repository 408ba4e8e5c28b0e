/*
 * Runs the mine's tile interactions and the per-slot save data as a singleton that other scripts
 * call. Every mining path shares one erase sequence: pickaxe strikes in MineTileAtIndex, dynamite
 * circles, and the laser or helmet spike through DestroyTileAtIndex. That sequence clears the mine
 * tile and its fog, spawns loose ore into oreLocationList, extends support columns, then makes
 * tiles above fall. Placement and saw methods paint or erase ladders, bridges, elevators,
 * supports, stores and stations across the mine, bridge and support tile systems. SaveGame writes
 * player, ore, artifact, backpack and end-of-trial state to ES2 keys built from slot and level,
 * and LoadGame reads the same keys back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Rotorz.Tile;

/// <summary>
/// One scene-wide manager reached as MineManager.Instance through the Singleton base. The lists
/// declared below hold the mine's live objects and locations, which SaveGame writes and LoadGame
/// rebuilds.
/// </summary>
[System.Serializable]
public class MineManager : Singleton<MineManager>
{
	public delegate void ArtifactRadarHandler();

	/// <summary>
	/// Raised with no arguments at the end of every UseArtifactRadar call. Because the event is
	/// static, subscribers need no reference to the instance.
	/// </summary>
	public static event ArtifactRadarHandler onArtifactRadar;

	/// <summary>
	/// The looping radar particle most recently attached to an artifact tile. While it exists and
	/// is active, UseArtifactRadar spawns no new markers.
	/// </summary>
	GameObject tempArtifactParticleGameObj;

	/// <summary>
	/// Sign of the next random spin given to a spawned ore. It flips after every spun spawn, so
	/// consecutive ores rotate in opposite directions.
	/// </summary>
	float oreSpinDir = 1;

	/// <summary>
	/// Awake checks pbotPrefab and dynamitePrefab, but a missing one only logs an error and does
	/// not stop the component.
	/// </summary>
	public GameObject pbotPrefab, dynamitePrefab, dynamiteRevealer;

	/// <summary>
	/// Pooled particle prefabs fetched through CFX_SpawnSystem.GetNextObject. The pickaxe-hit
	/// effect is chosen by tile kind on each strike, the crumble effect when a tile is erased, and
	/// the radar effects by UseArtifactRadar.
	/// </summary>
	public GameObject stoneFallCrumbleParticlePrefab,
		stoneFallPickaxeHitParticlePrefab,
		stoneNoFallCrumbleParticlePrefab,
		stoneNoFallPickaxeHitParticlePrefab,
		boxCrumbleParticlePrefab,
		boxPickaxeHitParticlePrefab,
		mineLaserHitParticlePrefab,
		artifactRadarParticlePrefab,
		artifactRadarParticleLoopPrefab;

	/****Map Gen****/
	public BrushArray2D item_brushes;


	/****Ore Generation****/
	public GameObject[] ore_prefabs;
	/// <summary>
	/// Ore tiers read only by SpawnRandomOreObjects, which picks each entry with equal chance
	/// within its tier. ore_prefabs is indexed throughout by the integer value of TileOre_ENUM, so
	/// its order must follow that enum.
	/// </summary>
	private TileOre_ENUM[] level1Ore = { TileOre_ENUM.Iron, TileOre_ENUM.Lead, TileOre_ENUM.Copper, TileOre_ENUM.Amethyst };
	private TileOre_ENUM[] level2Ore = { TileOre_ENUM.Nickel, TileOre_ENUM.Cobalt, TileOre_ENUM.Silver, TileOre_ENUM.Garnet, TileOre_ENUM.Topaz };
	private TileOre_ENUM[] level3Ore = { TileOre_ENUM.Gold, TileOre_ENUM.Sapphire, TileOre_ENUM.Ruby, TileOre_ENUM.Emerald };
	private TileOre_ENUM[] level4Ore = { TileOre_ENUM.Platinum, TileOre_ENUM.Uranium, TileOre_ENUM.Diamond, TileOre_ENUM.Bones,
		TileOre_ENUM.Fossil };

	/// <summary>
	/// World positions of artifacts still to be collected. CheckArtifactsCollected treats an empty
	/// list as all artifacts found, and LoadGame drops entries whose tile no longer holds an
	/// artifact.
	/// </summary>
	public List<Vector3> artifactLocationList;
	/// <summary>
	/// Writes the tile systems for a slot and level number during SaveGame.
	/// </summary>
	public TileMapSerializer tileMapSerializer;


	/// <summary>
	/// Loose ore GameObjects spawned from mined tiles or from a loaded save. SaveGame skips entries
	/// that are null because the object was destroyed, and LoadGame appends to whatever the list
	/// already holds.
	/// </summary>
	public List<GameObject> oreLocationList;


	/****Backpack Stuff****/
	public List<GameObject> droppedBackpackLocationList;

	/// <summary>
	/// LoadGame instantiates this prefab once per saved dropped backpack and fills its
	/// DroppedBackpack component with the saved ore list. The new bag joins
	/// droppedBackpackLocationList, so the next SaveGame writes it again.
	/// </summary>
	public GameObject droppedBagPrefab;



	public bool MapLoaded;


	public ScoreFlash scoreFlash;


	/** Save Data */
	public TileIndex respawnPoint;
	public Vector3 startPoint;
	public int startLevel;

	/// <summary>
	/// Bridge-tile-system indices of the end-of-trial tiles. SaveGame stores them as world
	/// positions, LoadGame converts them back to indices, and UnlockMap erases the tiles and
	/// empties the list.
	/// </summary>
	public List<TileIndex> endOfTrialLocationList;

	/// <summary>
	/// Smoke effect spawned wherever an item is placed or picked up with the saw.
	/// </summary>
	public GameObject buildSmokeParticlePrefab;


	public bool savingEnabled = false;//Used to disable saving during chapter intro

	/// <summary>
	/// Creates fresh, empty artifact and end-of-trial lists, replacing any serialized contents
	/// before LoadGame fills them.
	/// </summary>
	void Awake()
	{

		if (pbotPrefab == null) {
			Debug.LogError ("Missing Pbot Prefab on MineManager");
		}

		if (dynamitePrefab == null) {
			Debug.LogError ("Missing Dynamite Prefab on MineManager");
		}


		artifactLocationList = new List<Vector3> ();
		endOfTrialLocationList = new List<TileIndex> ();
	}

	void Start()
	{


	}


	void Update()
	{

	}

	/***SAVE GAME***/
	public void SaveGame ()
	{
		// Tutorial and challenge levels are never written. Every key below belongs either to the
		// slot file or to the per-level file.
		if (!LevelManager.Instance.tutorialLevel && !LevelManager.Instance.challengeLevel) {

			// Per-level key prefix. For example, slot 1 on level value 3 gives SG1L3, so level
			// data goes to SG1L3.dat while slot-wide data goes to SG1.dat.
			string levelLock = "SG" + LevelManager.Instance.saveSlot.ToString () + "L" + ((int)LevelManager.Instance.currentLevel).ToString ();

			// Writes the schema value 1 into the slot file before any other data.
			ES2.Save (1, "SG" + LevelManager.Instance.saveSlot.ToString () + ".dat?tag=saveDataSchema");

		
			//Save level data
			LevelManager.Instance.levelSelectScreen = false;
			// levelSelectScreen is cleared just before this write, so a saved slot always records
			// being inside a level rather than on the select screen.
			ES2.Save (LevelManager.Instance.currentLevel, "SG" + LevelManager.Instance.saveSlot.ToString () + ".dat?tag=level");
			ES2.Save (LevelManager.Instance.levelSelectScreen, "SG" + LevelManager.Instance.saveSlot.ToString () + ".dat?tag=levelSelect");

			// Tile maps are stored per slot and level, matching the levelLock keys used for
			// objects further down.
			tileMapSerializer.SaveTileSystems (LevelManager.Instance.saveSlot, (int)LevelManager.Instance.currentLevel);


			// Inventory, upgrades and backpack each save through their own components, which
			// define their own keys.
			PlayerManager.Instance.inventory.SaveInventory ();
			PlayerManager.Instance.upgrades.SaveUpgrades ();
			PlayerManager.Instance.backpack.SaveBackpack ();

			// Player stats are slot-wide, so the totalTilesMined count incremented by the erase
			// paths survives across levels.
			ES2.Save (PlayerManager.Instance.playerStats, "SG" + LevelManager.Instance.saveSlot.ToString () + ".dat?tag=stats");

			//Save chosen Skin
			ES2.Save (PlayerManager.Instance.GetCharacterSkin (), "global.dat?tag=skin");

			//Save Consumables
			ES2.Save (PlayerManager.Instance.godModeActive, "SG" + LevelManager.Instance.saveSlot.ToString () + ".dat?tag=godModeActive");
			// The consumable flags are saved per slot, while the position, velocity and tank
			// levels below are saved per level.
			ES2.Save (PlayerManager.Instance.infFuelActive, "SG" + LevelManager.Instance.saveSlot.ToString () + ".dat?tag=infFuelActive");
			ES2.Save (PlayerManager.Instance.RunningShoesActive (), "SG" + LevelManager.Instance.saveSlot.ToString () + ".dat?tag=runningShoesActive");

			// A dead player is saved at the respawnPoint tile with full tanks, using the current
			// tank sizes in place of the amounts remaining. Loading therefore puts them at respawn
			// refilled.
			if (PlayerManager.Instance.playerDead) {
				ES2.Save (TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (respawnPoint), "SG" + LevelManager.Instance.saveSlot.ToString () + "L" 
					+ ((int)LevelManager.Instance.currentLevel).ToString () + ".dat?tag=playerLocation");

				// Velocity is read from the character's RaycastCharacterController in both
				// branches.
				ES2.Save (PlayerManager.Instance.characterGO.GetComponent<RaycastCharacterController> ().Velocity, "SG" + LevelManager.Instance.saveSlot.ToString () + "L" 
					+ ((int)LevelManager.Instance.currentLevel).ToString () + ".dat?tag=playerVelocity");

				ES2.Save (PlayerManager.Instance.o2Tank.currO2TankSize, "SG" + LevelManager.Instance.saveSlot.ToString () + "L" 
					+ ((int)LevelManager.Instance.currentLevel).ToString () + ".dat?tag=playerO2Level");

				ES2.Save (PlayerManager.Instance.fuelTank.currFuelTankSize, "SG" + LevelManager.Instance.saveSlot.ToString () + "L" 
					+ ((int)LevelManager.Instance.currentLevel).ToString () + ".dat?tag=playerFuelLevel");


			} else {
				// A living player is saved at the world position of the tile they occupy, with the
				// current O2 and fuel remaining.
				ES2.Save (PlayerManager.Instance.GetPlayerTileIndexWorldPosition (), "SG" + LevelManager.Instance.saveSlot.ToString () + "L" 
					+ ((int)LevelManager.Instance.currentLevel).ToString () + ".dat?tag=playerLocation");

				ES2.Save (PlayerManager.Instance.characterGO.GetComponent<RaycastCharacterController> ().Velocity, "SG" + LevelManager.Instance.saveSlot.ToString () + "L" 
					+ ((int)LevelManager.Instance.currentLevel).ToString () + ".dat?tag=playerVelocity");

				ES2.Save (PlayerManager.Instance.o2Tank.O2Remaining, "SG" + LevelManager.Instance.saveSlot.ToString () + "L" 
					+ ((int)LevelManager.Instance.currentLevel).ToString () + ".dat?tag=playerO2Level");

				ES2.Save (PlayerManager.Instance.fuelTank.fuelRemaining, "SG" + LevelManager.Instance.saveSlot.ToString () + "L" 
					+ ((int)LevelManager.Instance.currentLevel).ToString () + ".dat?tag=playerFuelLevel");
			}


			//artifact list
			ES2.Save (artifactLocationList, levelLock + ".dat?tag=artifactList");

			//ore objects
			List<OreData> saveList = new List<OreData> ();
			// Each surviving ore is snapped to its nearest tile, then moved by FindEmptyIndex to a
			// free cell, so a saved ore never sits inside a tile. Its type goes with it.
			foreach (GameObject o in oreLocationList) {
				if (o != null) {
					OreData oreData = new OreData ();
					TileIndex ti = TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (o.transform.position);
					ti = FindEmptyIndex (ti);

					oreData.location = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (ti);
					oreData.type = o.GetComponent<Ore> ().type;
					// originalTilePosition lets LoadGame keep an artifact location whose tile was
					// already mined but whose loose artifact ore was not yet picked up.
					oreData.originalTilePosition = o.GetComponent<Ore> ().originalTilePosition;
                    saveList.Add (oreData);
				}
			}


			// With no ores left, the key is deleted rather than saved empty, so LoadGame's
			// ES2.Exists check skips ore loading entirely.
			if (saveList.Count > 0) {
				ES2.Save (saveList, levelLock + ".dat?tag=oreList");
			} else {
				ES2.Delete (levelLock + ".dat?tag=oreList");
			}




			//backpack dropped
			for (int i = 0; i < droppedBackpackLocationList.Count; i++) {
				// A collected backpack, seen here as a null entry, only loses its location key.
				// Its index is still counted, so later backpacks keep their key numbers, and
				// LoadGame skips any index that lacks a location key.
				if (droppedBackpackLocationList [i] != null) {
					TileIndex ti = TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (droppedBackpackLocationList [i].transform.position);
					ti = FindEmptyIndex (ti);
					Vector3 v3 = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (ti);

					// Backpacks are snapped to a free cell just as ores are, and their ore list is
					// saved under the same index number.
					ES2.Save (v3, levelLock + ".dat?tag=droppedBackpackLocation" + i);
					ES2.Save (droppedBackpackLocationList [i].GetComponent<DroppedBackpack> ().backpackList, levelLock + ".dat?tag=droppedBackpackList" + i);
				} else {
					ES2.Delete (levelLock + ".dat?tag=droppedBackpackLocation" + i);
				}
			}
			// The saved count includes the null entries, and LoadGame loops up to this count.
			ES2.Save (droppedBackpackLocationList.Count, levelLock + ".dat?tag=droppedBackpackListCount");
			int j = (droppedBackpackLocationList.Count);
			// Deletes location keys left by an earlier save that had more backpacks, stopping at
			// the first missing index. For example, a count of 2 after a save with 4 removes
			// indices 2 and 3. The matching list keys stay, but LoadGame reads a list only after
			// finding its location key.
			while (ES2.Exists(levelLock + ".dat?tag=droppedBackpackLocation" + j)) {
				ES2.Delete (levelLock + ".dat?tag=droppedBackpackLocation" + j);
				j++;
			}


			// End-of-trial indices are saved as world positions. An empty list deletes the key,
			// and LoadGame then reads the global unlocked flag to decide what to do.
			if(endOfTrialLocationList.Count > 0)
			{
				List<Vector3> endOfTrialPositionList = new List<Vector3>();

				foreach (TileIndex ti in endOfTrialLocationList) {
					// Positions come from the mine tile system, although the indices refer to
					// bridge-system tiles. LoadGame converts them back with the same mine tile
					// system.
					endOfTrialPositionList.Add (TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (ti));
				}

				ES2.Save (endOfTrialPositionList, levelLock + ".dat?tag=endOfTrialLocationList");
			}
			else if (ES2.Exists (levelLock + ".dat?tag=endOfTrialLocationList")) {
				ES2.Delete (levelLock + ".dat?tag=endOfTrialLocationList");
			}


			// Every completed save clears the global batchCreditsIncoming key.
			if (ES2.Exists ("global.dat?tag=batchCreditsIncoming")) {
				ES2.Delete ("global.dat?tag=batchCreditsIncoming");
			}
		}
	}
	/***LOAD GAME***/
	public void LoadGame ()
	{
		// Mirrors SaveGame. Only non-tutorial, non-challenge levels load, and the same levelLock
		// prefix selects the per-level keys.
		if (!LevelManager.Instance.tutorialLevel && !LevelManager.Instance.challengeLevel) {

			string levelLock = "SG" + LevelManager.Instance.saveSlot.ToString () + "L" + ((int)LevelManager.Instance.currentLevel).ToString ();

			//Load Inventory && Upgrade
			PlayerManager.Instance.inventory.LoadInventory ();
			// Inventory, upgrades and backpack are restored before any world objects are rebuilt.
			PlayerManager.Instance.upgrades.LoadUpgrades ();
			PlayerManager.Instance.backpack.LoadBackpack ();

			//Load Chosen Skin
			if (ES2.Exists ("global.dat?tag=skin")) {
				// The skin key is global and shared by all slots. It is applied only when present.
				PlayerManager.Instance.SetCharacterSkin (ES2.Load<CharacterSkin_ENUM> ("global.dat?tag=skin"));
			}

			// Collects the originalTilePosition of every loaded loose artifact ore, so the
			// artifact pruning below keeps those locations.
			List<Vector3> oreTilePositions = new List<Vector3> ();
			//Load Ores
			if(ES2.Exists ( levelLock + ".dat?tag=oreList" ))
			{
				// Logs the count, then respawns each saved ore at the free cell nearest its saved
				// position. FindEmptyIndex runs again so no ore is created inside a tile of the
				// loaded map.
				List<OreData> loadedOreList = ES2.LoadList<OreData> ( levelLock + ".dat?tag=oreList" );
				Debug.Log ("Num Ores Spawned: " + loadedOreList.Count);
				foreach (OreData ore in loadedOreList) {
					TileIndex ti = TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (ore.location);
					ti = FindEmptyIndex (ti);
					// The prefab is chosen by casting the saved ore type to an index into
					// ore_prefabs.
					GameObject o = (GameObject) Instantiate  (ore_prefabs [(int)ore.type], TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (ti), Quaternion.identity);


					// Only artifacts get their originalTilePosition restored; other ore types are
					// spawned without it.
					if (ore.type == TileOre_ENUM.Artifact) {
						o.GetComponent<Ore> ().originalTilePosition = ore.originalTilePosition;
						oreTilePositions.Add(ore.originalTilePosition);
					}
					 
					// Loaded ores are appended to oreLocationList so the next SaveGame writes them
					// again.
					oreLocationList.Add (o);
				}
			}

			//Load Dropped Backpacks
			if (ES2.Exists (levelLock + ".dat?tag=droppedBackpackListCount" )) {
				// A backpack is rebuilt only when both its location key and its ore-list key
				// exist. Indices whose location was deleted at save time are skipped.
				int dbLocationCount = ES2.Load<int> (levelLock + ".dat?tag=droppedBackpackListCount");
				for (int i = 0; i < dbLocationCount; i++) {
					if (ES2.Exists ( levelLock + ".dat?tag=droppedBackpackLocation" + i)) {
						Vector3 loc = ES2.Load<Vector3> ( levelLock + ".dat?tag=droppedBackpackLocation" + i);
						if (ES2.Exists ( levelLock + ".dat?tag=droppedBackpackList" + i)) {
							TileIndex ti = TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (loc);
							ti = FindEmptyIndex (ti);
							List<TileOre_ENUM> list = ES2.LoadList<TileOre_ENUM> ( levelLock + ".dat?tag=droppedBackpackList" + i);
							GameObject bag = (GameObject)Instantiate (droppedBagPrefab, TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (ti), Quaternion.identity);
							// Copies the saved ore list into the new bag's DroppedBackpack, then
							// registers the bag for the next save.
							bag.GetComponent <DroppedBackpack> ().CopyToDroppedBackpack (list);
							droppedBackpackLocationList.Add (bag);
						}
					}
				}
			}

			//artifact list
			if (ES2.Exists (levelLock + ".dat?tag=artifactList")) {
				// Replaces the list with the saved artifact positions, which are then checked
				// against the loaded tiles.
				artifactLocationList = ES2.LoadList<Vector3> (levelLock + ".dat?tag=artifactList");

				// Iterates over an array copy because entries are removed from
				// artifactLocationList inside the loop, and a foreach over the list itself would
				// throw.
				Vector3[] artifactLocations = new Vector3[artifactLocationList.Count];
				artifactLocationList.CopyTo (artifactLocations);

				for (int i = 0; i < artifactLocations.Length; i++) {

					Vector3 v3 = artifactLocations [i];

					TileData artifactTileData = TileSystemManager.Instance.MineTileSystem.GetTile (TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (v3));
					// A location stays only if its nearest tile is still an Artifact ore tile.
					// Otherwise it is removed, unless a loose artifact ore loaded above came from
					// that position, meaning the tile was mined but the artifact not yet
					// collected.
					if (artifactTileData == null || (artifactTileData != null && !TileFlags.TileIsOre (artifactTileData.UserFlags)) 
						|| (TileFlags.TileIsOre (artifactTileData.UserFlags) && TileFlags.GetTileOreType (artifactTileData.UserFlags) != TileOre_ENUM.Artifact)) {
						if (!oreTilePositions.Contains (v3)) {
							artifactLocationList.Remove (v3);
						}

					}
				}
			}
			else{
				// With no saved artifact list, MineGenerator rebuilds one from the loaded map.
				artifactLocationList = MineGenerator.Instance.FindArtifactsForBadSaveFile ();
			}
			// Runs after pruning. A level whose artifacts were all collected therefore shows its
			// end message again and re-saves its cleared flag on every load.
			MineManager.Instance.CheckArtifactsCollected ();


			if(ES2.Exists(levelLock+".dat?tag=endOfTrialLocationList"))
			{
				List<Vector3> endOfTrialPositionList = ES2.LoadList<Vector3> (levelLock+".dat?tag=endOfTrialLocationList");

				foreach (Vector3 pos in endOfTrialPositionList) {
					// Each saved world position is converted back to its nearest tile index and
					// appended to the list Awake created.
					endOfTrialLocationList.Add (TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (pos));
				}
			}
			else if (!ES2.Exists ("global.dat?tag=unlocked")){
				// we have a bad save file - give player a chance map still shouldn't unlock
				endOfTrialLocationList = MineGenerator.Instance.FindEndOfTrialForBadSaveFile ();
			}
			// When end-of-trial tiles remain and the global unlocked key exists, UnlockMap erases
			// them and the key is written again as true.
			if (endOfTrialLocationList.Count != 0 && ES2.Exists ("global.dat?tag=unlocked")) {
				MineManager.Instance.UnlockMap ();
				ES2.Save (true, "global.dat?tag=unlocked");
			}
		}
	}

	/// <summary>
	/// Moves a tile index to a nearby empty cell for placing loose objects. The column is clamped
	/// inside the side boundary strips and the row above the bottom strip. Then, while the cell
	/// holds a tile, it steps left if the left neighbour is empty, else right if the right
	/// neighbour is empty, else up one row. For example, an occupied cell with both sides filled
	/// and an empty cell above returns the cell one row up.
	/// </summary>
	private TileIndex FindEmptyIndex(TileIndex ti){

		// Side clamp example with boundaryWidth_sides 3 in a 40-column map: column 1 becomes 4,
		// column 38 becomes 36, and columns 3 to 37 are left alone.
		if (ti.column < MineGenerator.Instance.boundaryWidth_sides) {
			ti.column = MineGenerator.Instance.boundaryWidth_sides + 1;
		} else if (ti.column > TileSystemManager.Instance.MineTileSystem.ColumnCount - MineGenerator.Instance.boundaryWidth_sides) {
			ti.column = TileSystemManager.Instance.MineTileSystem.ColumnCount - MineGenerator.Instance.boundaryWidth_sides - 1;
		}

		// Only the bottom is clamped; rows near the top pass through unchanged. For example, with
		// 100 rows and boundaryWidth_btm 2, row 99 becomes 97.
		if (ti.row > TileSystemManager.Instance.MineTileSystem.RowCount - MineGenerator.Instance.boundaryWidth_btm) {
			ti.row = TileSystemManager.Instance.MineTileSystem.RowCount - MineGenerator.Instance.boundaryWidth_btm - 1;
		}



		// The search ends at once if the clamped cell is already empty.
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (ti);

		while (td != null) {

			TileData td1 = null;
			TileData td2 = null;

			// Neighbour lookups are bounds-checked. An out-of-range neighbour stays null and so
			// counts as empty, which sends the search toward it.
			if (ti.row < TileSystemManager.Instance.MineTileSystem.RowCount && ti.column - 1 < TileSystemManager.Instance.MineTileSystem.ColumnCount && ti.column-1 >= 0) {
				td1 = TileSystemManager.Instance.MineTileSystem.GetTile (ti.row, ti.column - 1);
			}
			if (ti.row < TileSystemManager.Instance.MineTileSystem.RowCount && ti.column + 1 < TileSystemManager.Instance.MineTileSystem.ColumnCount && ti.column+1 >= 0) {
				td2 = TileSystemManager.Instance.MineTileSystem.GetTile (ti.row, ti.column + 1);
			}
			if (td1 == null) {
				ti.column = ti.column - 1;
			} else if (td2 == null) {
				ti.column = ti.column + 1;
			} else {
				ti.row = ti.row - 1;
			}
			td = TileSystemManager.Instance.MineTileSystem.GetTile (ti);

			// A SkySurface tile counts as empty, ending the search on that cell.
			if (td != null && TileFlags.GetTileType (td.UserFlags) == TileType_ENUM.SkySurface) {
				td = null;
			}

		}

		return ti;
	}



	//Called by DigController when player char mines a tile
	public TileType_ENUM MineTileAtIndex (TileIndex index, bool canMineStoneFall, bool canMineStoneNoFall, int strength, MineDirection direction)
	{
		// Applies one pickaxe strike of the given strength at index. Returns the tile's type when
		// the tile was refused or erased, and _Invalid when the hit only damaged it or the cell
		// was empty.
		TileType_ENUM type = TileType_ENUM._Invalid;

		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);


		bool shouldEraseTile = false;

		if (td != null) {
			int tileFlags = td.UserFlags;

			TileState_ENUM currState = TileFlags.GetTileState (tileFlags);
			type = TileFlags.GetTileType (tileFlags);
			// A tile is refused when it cannot be mined normally and is not a StoneFall or
			// StoneNoFall tile allowed by the matching flag. The pickaxe sound still plays and
			// nothing changes.
			if (!TileFlags.TileCanBeMined (tileFlags) && (type != TileType_ENUM.StoneFall || !canMineStoneFall) && (type != TileType_ENUM.StoneNoFall || !canMineStoneNoFall)) {
				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Pickaxe"));
				return type;
			} else {
				// The hit effect is offset half a tile toward the side struck from and rotated to
				// face that side. A direction not listed leaves it at the tile centre with no
				// rotation.
				Vector3 tempPos = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
				Quaternion tempRot = Quaternion.identity;
				switch(direction)
				{
				case MineDirection.FROMABOVE:
					tempPos.y += 0.5f;
					tempRot.eulerAngles = new Vector3 (270, 90, 0);
					break;
				case MineDirection.FROMBELOW:
					tempPos.y -= 0.5f;
					tempRot.eulerAngles = new Vector3 (90, 90, 0);
					break;
				case MineDirection.FROMLEFT:
					tempPos.x -= 0.5f;
					tempRot.eulerAngles = new Vector3 (180, 90, 0);
					break;
				case MineDirection.FROMRIGHT:
					tempPos.x += 0.5f;
					tempRot.eulerAngles = new Vector3 (0, 90, 0);
					break;
				}



				GameObject particle;

				// The hit effect depends on the tile kind: both stone types and Box ores have
				// their own prefabs, and every other tile uses MineGenerator's ground effect.
				if (type == TileType_ENUM.StoneFall) {
					particle = CFX_SpawnSystem.GetNextObject (stoneFallPickaxeHitParticlePrefab);
				}
				else if (type == TileType_ENUM.StoneNoFall) {
					particle = CFX_SpawnSystem.GetNextObject (stoneNoFallPickaxeHitParticlePrefab);
				}
				else if (TileFlags.TileIsOre(td.UserFlags) && TileFlags.GetTileOreType(td.UserFlags) == TileOre_ENUM.Box) {
					particle = CFX_SpawnSystem.GetNextObject (boxPickaxeHitParticlePrefab);
				}
				else {
					particle = CFX_SpawnSystem.GetNextObject (MineGenerator.Instance.groundPickaxeHitParticlePrefab);
				}
				particle.transform.position = tempPos;
				particle.transform.rotation = tempRot;


				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Pickaxe"));

				// An armed explosive tip is spent on the first StoneFall tile struck. It erases
				// that tile in one hit and skips the strike arithmetic.
				if (PlayerManager.Instance.inventory.ExplosiveTipArmed && TileFlags.GetTileType (td.UserFlags) == TileType_ENUM.StoneFall) {
					PlayerManager.Instance.inventory.ExplosiveTipArmed = false;
					PlayerManager.Instance.SetExplosiveTipActive (false);
					shouldEraseTile = true;
				}
				else {

					//calculate strike state
					int numOfTextures;
					// User flags 9 and 10 on the first brush of the tile's kind form a two-bit
					// value, so numOfTextures ranges from 1 to 4. Neither flag gives 1, flag 9
					// alone 2, flag 10 alone 3, and both 4.
					if (TileFlags.TileIsOre (td.UserFlags)) {
						TileOre_ENUM type_ore = TileFlags.GetTileOreType (td.UserFlags);
						int oreType = 0;
						if (MineGenerator.Instance.ore_brushes [(int)type_ore] [0].GetUserFlag (9)) {
							oreType = 1;
						}
						if (MineGenerator.Instance.ore_brushes [(int)type_ore] [0].GetUserFlag (10)) {
							oreType |= 2;
						}
						numOfTextures = oreType + 1;
					} else {
						TileType_ENUM type_tile = TileFlags.GetTileType (td.UserFlags);
						int mineType = 0;
						if (MineGenerator.Instance.mine_brushes [(int)type_tile] [0].GetUserFlag (9)) {
							mineType = 1;
						}
						if (MineGenerator.Instance.mine_brushes [(int)type_tile] [0].GetUserFlag (10)) {
							mineType |= 2;
						}
						numOfTextures = mineType + 1;
					} 
					// newStrikeState is the number of strikes left across four states. It adds the
					// strikes left in the current state to numOfTextures for each later state,
					// then subtracts strength. For example, with 2 textures, state 0 and
					// strikesOfCurrState 2, a strength-1 strike leaves 2 + 2 × 3 − 1 = 7.
					int numStates = ((int)currState) + 1; 
					int strikesOfCurrState = TileFlags.GetStrikesToNextState (tileFlags) + 1;
					int newStrikeState = strikesOfCurrState;
					newStrikeState += numOfTextures * (4 - (numStates));
					newStrikeState -= strength;

					//if state is zero then erase
					if (newStrikeState <= 0) {
						// A strength at or above the remaining count also ends up here, so a
						// strong strike can skip the remaining states and erase at once.
						shouldEraseTile = true;
					} else {
						//find new index in texture array
						int numTotalStrikes = numOfTextures * 4;
						int indexOffset = (numTotalStrikes - newStrikeState) / numOfTextures;
						if ((int)currState == indexOffset) {
							//on the same texture, decrement tile and continue
							td.UserFlags = TileFlags.DecrementStrikesToNextState (tileFlags, strength);
						} else {

							TileData tdNew;

							if (TileFlags.TileIsOre (td.UserFlags)) {
								TileOre_ENUM type_ore = TileFlags.GetTileOreType (td.UserFlags);
								// Moving to a new state repaints the cell with that state's brush,
								// which yields new tile data. The old flags are copied onto it
								// below.
								tdNew = MineGenerator.Instance.ore_brushes [(int)type_ore] [indexOffset].Paint (TileSystemManager.Instance.MineTileSystem, index);
							}

							//getNextIndex
							else {
								// The variation index is read before painting and reapplied with
								// Cycle, so the damaged tile keeps the same visual variant.
								byte variationIndex = td.variationIndex;
								TileType_ENUM type_tile = TileFlags.GetTileType (td.UserFlags);
								tdNew = MineGenerator.Instance.mine_brushes [(int)type_tile] [indexOffset].Paint (TileSystemManager.Instance.MineTileSystem, index);

								//cycle from the same variation index
								MineGenerator.Instance.mine_brushes [(int)type_tile] [indexOffset].Cycle (TileSystemManager.Instance.MineTileSystem, index, variationIndex);
							}


							//update state while saving bound and phase information
							int newFlags = td.UserFlags;
							// The new tile gets the old flags with its counter reduced by the
							// strikes already used inside the new state. For example, (8 − 6) % 2
							// = 0 for a tile that has just entered state 1.
							int newStrikes = (numTotalStrikes - newStrikeState) % numOfTextures;
							newFlags = TileFlags.DecrementStrikesToNextState (newFlags, newStrikes);
							tdNew.UserFlags = newFlags;
						}
					}
				}
			}
		} else {
			// Striking an empty mine cell whose bridge-system tile is an EndOfTrial opens the
			// unlock pop-up instead.
			TileData bridgeTile =  TileSystemManager.Instance.BridgeTileSystem.GetTile (index);
			if (bridgeTile != null && TileFlags.GetTileItemType (bridgeTile.UserFlags) == TileItem_ENUM.EndOfTrial) {
				UIManager_PopUp.Instance.ShowUnlockPopUp ();
			}
		}

		// The erase sequence shared with the dynamite and destroy paths. It erases and refreshes
		// the tile and its fog, counts the tile in stats, spawns its ore and possibly a delayed
		// duplicate, then handles effects, supports and falling.
		if (shouldEraseTile) {
			// The returned type is re-read from the tile's flags before the tile is erased.
			type = TileFlags.GetTileType (td.UserFlags);
			TileSystemManager.Instance.MineTileSystem.EraseTile (index);
			TileSystemManager.Instance.MineTileSystem.RefreshSurroundingTiles (index, RefreshFlags.PreservePaintedFlags);

			PlayerManager.Instance.playerStats.totalTilesMined++;

			//erase FOW
			TileSystemManager.Instance.FogOfWarTileSystem.EraseTile (index);
			TileSystemManager.Instance.FogOfWarTileSystem.RefreshSurroundingTiles (index, RefreshFlags.PreservePaintedFlags);

			//Spawn Ore
			SpawnOreObject (td.UserFlags, index);

			//Spawn Dupe Ore - Precision Upgrade
			if (PlayerManager.Instance.precision.RollPrecisionDice () && TileFlags.GetTileOreType (td.UserFlags) != TileOre_ENUM.Artifact) {
				// A successful precision roll spawns a second copy of the ore 0.25 s later.
				// Artifacts are never duplicated.
				StartCoroutine (WaitThenSpawnOreObject(td.UserFlags, index));
			}

			// Mining a Map ore flashes the localized MAP REVEALED message.
			if (TileFlags.GetTileOreType (td.UserFlags) == TileOre_ENUM.Map) {
				PlayerManager.Instance.PlayerScoreFlash (ScriptLocalization.Get ("Game/MAP REVEALED"));
			}

			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("MiningLaserHit"));


			// The crumble effect follows the same kind rules as the hit effect and is centred on
			// the erased cell.
			if (type == TileType_ENUM.StoneFall) {
				GameObject particle = CFX_SpawnSystem.GetNextObject (stoneFallCrumbleParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			}
			else if (type == TileType_ENUM.StoneNoFall) {
				GameObject particle = CFX_SpawnSystem.GetNextObject (stoneNoFallCrumbleParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			}
			else if (TileFlags.TileIsOre(td.UserFlags) && TileFlags.GetTileOreType(td.UserFlags) == TileOre_ENUM.Box) {
				GameObject particle = CFX_SpawnSystem.GetNextObject (boxCrumbleParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			}
			else {
				GameObject particle = CFX_SpawnSystem.GetNextObject (MineGenerator.Instance.groundCrumbleParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			}



			//Check for Supports and Place New Ones
			TileIndex above = index;
			// If a support stands directly above or below in the support tile system, the support
			// column is extended through the newly opened cell.
			above.row -= 1;
			TileData abovetd = TileSystemManager.Instance.SupportTileSystem.GetTile (above);
			TileIndex below = index;
			below.row += 1;
			TileData belowtd = TileSystemManager.Instance.SupportTileSystem.GetTile (below);
			if((abovetd!=null && TileFlags.GetTileItemType(abovetd.UserFlags) == TileItem_ENUM.Support) || (belowtd!=null && TileFlags.GetTileItemType(belowtd.UserFlags)== TileItem_ENUM.Support)){
				PlaceSupportAtIndex (index);
			}


			// After everything else, tiles above the opened cell are checked for falling.
			MakeTilesFall(index);

		} else {
			// A hit that only damaged the tile, or a strike on an empty cell, reports _Invalid.
			type = TileType_ENUM._Invalid;
		}

		return type;
	}

	/// <summary>
	/// Applies dynamite to one cell. Interior cells, where isBorder is false, are erased outright
	/// if mineable. StoneFall tiles anywhere, and mineable tiles on the border ring, instead take a
	/// strike worth half the tile's total strikes. Tiles that cannot be mined and are not StoneFall
	/// are left alone. The erase sequence matches MineTileAtIndex but without the laser sound.
	/// </summary>
	public void MineTileAtIndex_Dynamite (TileIndex index, bool isBorder)
	{
		//check for tile at index
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);

		bool shouldEraseTile = false;

		if (td != null) {
			int tileFlags = td.UserFlags;

			TileState_ENUM currState = TileFlags.GetTileState (tileFlags);

			if (TileFlags.TileCanBeMined (tileFlags) || TileFlags.GetTileType (tileFlags) == TileType_ENUM.StoneFall) {

				if (TileFlags.GetTileType (tileFlags) == TileType_ENUM.StoneFall || isBorder) {
					//calculate strike state
					int numOfTextures;
					if (TileFlags.TileIsOre (td.UserFlags)) {
						TileOre_ENUM type = TileFlags.GetTileOreType (td.UserFlags);
						int oreType = 0;
						if (MineGenerator.Instance.ore_brushes [(int)type] [0].GetUserFlag (9)) {
							oreType = 1;
						}
						if (MineGenerator.Instance.ore_brushes [(int)type] [0].GetUserFlag (10)) {
							oreType |= 2;
						}
						numOfTextures = oreType + 1;
					} else {
						TileType_ENUM type = TileFlags.GetTileType (td.UserFlags);
						int mineType = 0;
						if (MineGenerator.Instance.mine_brushes [(int)type] [0].GetUserFlag (9)) {
							mineType = 1;
						}
						if (MineGenerator.Instance.mine_brushes [(int)type] [0].GetUserFlag (10)) {
							mineType |= 2;
						}
						numOfTextures = mineType + 1;
					} 
					int numStates = ((int)currState) + 1; 
					int strikesOfCurrState = TileFlags.GetStrikesToNextState (tileFlags) + 1;
					int newStrikeState = strikesOfCurrState;
					newStrikeState += numOfTextures * (4 - (numStates));
					int numTotalStrikes = numOfTextures * 4;
					// Half the total strikes: with 2 textures this is 8 / 2 = 4. A tile with 8
					// remaining drops to 4 and moves to state (8 − 4) / 2 = 2.
					int strength = numTotalStrikes / 2; // here is where we calc how many WHIFFs we do
					newStrikeState -= strength;

					//if state is zero then erase
					if (newStrikeState <= 0) {
						shouldEraseTile = true;
					} else {
						//find new index in texture array
						int indexOffset = (numTotalStrikes - newStrikeState) / numOfTextures;
						if ((int)currState == indexOffset) {
							//on the same texture, decrement tile and continue
							td.UserFlags = TileFlags.DecrementStrikesToNextState (tileFlags, strength);
						} else {

							TileData tdNew;

							if (TileFlags.TileIsOre (td.UserFlags)) {
								TileOre_ENUM type = TileFlags.GetTileOreType (td.UserFlags);
								tdNew = MineGenerator.Instance.ore_brushes [(int)type] [indexOffset].Paint (TileSystemManager.Instance.MineTileSystem, index);
							}

							//getNextIndex
							else {
								TileType_ENUM type = TileFlags.GetTileType (td.UserFlags);
								tdNew = MineGenerator.Instance.mine_brushes [(int)type] [indexOffset].Paint (TileSystemManager.Instance.MineTileSystem, index);
							}


							//update state while saving bound and phase information
							int newFlags = td.UserFlags;
							int newStrikes = (numTotalStrikes - newStrikeState) % numOfTextures;
							newFlags = TileFlags.DecrementStrikesToNextState (newFlags, newStrikes);
							tdNew.UserFlags = newFlags;
						}
					}
				} else{
					shouldEraseTile = true;
				}
			}
		}

		if (shouldEraseTile) {
			// The type is read before erasing, to choose the crumble effect.
			TileType_ENUM type = TileFlags.GetTileType (td.UserFlags);
			TileSystemManager.Instance.MineTileSystem.EraseTile (index);
			TileSystemManager.Instance.MineTileSystem.RefreshSurroundingTiles (index, RefreshFlags.PreservePaintedFlags);

			PlayerManager.Instance.playerStats.totalTilesMined++;

			//erase FOW
			TileSystemManager.Instance.FogOfWarTileSystem.EraseTile (index);
			TileSystemManager.Instance.FogOfWarTileSystem.RefreshSurroundingTiles (index, RefreshFlags.PreservePaintedFlags);

			//Spawn Ore
			SpawnOreObject (td.UserFlags, index);

			//Spawn Dupe Ore - Precision Upgrade
			if (PlayerManager.Instance.precision.RollPrecisionDice () && TileFlags.GetTileOreType (td.UserFlags) != TileOre_ENUM.Artifact) {
				StartCoroutine (WaitThenSpawnOreObject (td.UserFlags, index));
			}

			if (TileFlags.GetTileOreType (td.UserFlags) == TileOre_ENUM.Map) {
				PlayerManager.Instance.PlayerScoreFlash (ScriptLocalization.Get ("Game/MAP REVEALED"));
			}

			if (type == TileType_ENUM.StoneFall) {
				GameObject particle = CFX_SpawnSystem.GetNextObject (stoneFallCrumbleParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			}
			else if (type == TileType_ENUM.StoneNoFall) {
				GameObject particle = CFX_SpawnSystem.GetNextObject (stoneNoFallCrumbleParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			}
			else if (TileFlags.TileIsOre(td.UserFlags) && TileFlags.GetTileOreType(td.UserFlags) == TileOre_ENUM.Box) {
				GameObject particle = CFX_SpawnSystem.GetNextObject (boxCrumbleParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			}
			else {
				GameObject particle = CFX_SpawnSystem.GetNextObject (MineGenerator.Instance.groundCrumbleParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			}



			//Check for Supports and Place New Ones
			TileIndex above = index;
			above.row -= 1;
			TileData abovetd = TileSystemManager.Instance.SupportTileSystem.GetTile (above);
			TileIndex below = index;
			below.row += 1;
			TileData belowtd = TileSystemManager.Instance.SupportTileSystem.GetTile (below);
			if((abovetd!=null && TileFlags.GetTileItemType(abovetd.UserFlags) == TileItem_ENUM.Support) || (belowtd!=null && TileFlags.GetTileItemType(belowtd.UserFlags)== TileItem_ENUM.Support)){
				PlaceSupportAtIndex (index);
			}


			MakeTilesFall(index);
		}
	}

	//Called when player deletes a tile using the laser or dynamite, revealFOW is set when revealing the FOW is needed
	public bool DestroyTileAtIndex(TileIndex index, bool revealFOW = false, bool laser = false){

		// Erases a tile in one go with no strike arithmetic. Any mineable tile or StoneFall
		// qualifies, and StoneNoFall only when laser is true. Fog is cleared only with revealFOW,
		// and the precision duplicate and laser sound happen only for the laser. Returns true when
		// a tile was erased.
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);

		bool didDestroy = false;

		if (td != null) {
			int tileFlags = td.UserFlags;

			if(TileFlags.TileCanBeMined (tileFlags) || TileFlags.GetTileType (tileFlags) == TileType_ENUM.StoneFall || ( laser && TileFlags.GetTileType (tileFlags) == TileType_ENUM.StoneNoFall) ){

				TileType_ENUM type = TileFlags.GetTileType (td.UserFlags);

				TileSystemManager.Instance.MineTileSystem.EraseTile (index);
				TileSystemManager.Instance.MineTileSystem.RefreshSurroundingTiles (index, RefreshFlags.PreservePaintedFlags);

				didDestroy = true;

				PlayerManager.Instance.playerStats.totalTilesMined++;

				//erase FOW
				if (revealFOW) {
					TileSystemManager.Instance.FogOfWarTileSystem.EraseTile (index);
					TileSystemManager.Instance.FogOfWarTileSystem.RefreshSurroundingTiles (index, RefreshFlags.PreservePaintedFlags);
				}

				//Spawn Ore
				SpawnOreObject (td.UserFlags, index);

				//Spawn Dupe Ore - Precision Upgrade
				if (laser && PlayerManager.Instance.precision.RollPrecisionDice ()  && TileFlags.GetTileOreType (td.UserFlags) != TileOre_ENUM.Artifact) {
					StartCoroutine (WaitThenSpawnOreObject (td.UserFlags, index));
				}


				if (TileFlags.GetTileOreType (td.UserFlags) == TileOre_ENUM.Map) {
					PlayerManager.Instance.PlayerScoreFlash (ScriptLocalization.Get ("Game/MAP REVEALED"));
				}

				if (laser) {

					SoundManager.PlaySFX (SoundManager.LoadFromGroup ("MiningLaserHit"));
				}

				if (type == TileType_ENUM.StoneFall) {
					GameObject particle = CFX_SpawnSystem.GetNextObject (stoneFallCrumbleParticlePrefab);
					particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
				}
				else if (type == TileType_ENUM.StoneNoFall) {
					GameObject particle = CFX_SpawnSystem.GetNextObject (stoneNoFallCrumbleParticlePrefab);
					particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
				}
				else if (TileFlags.TileIsOre(td.UserFlags) && TileFlags.GetTileOreType(td.UserFlags) == TileOre_ENUM.Box) {
					GameObject particle = CFX_SpawnSystem.GetNextObject (boxCrumbleParticlePrefab);
					particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
				}
				else {
					GameObject particle = CFX_SpawnSystem.GetNextObject (MineGenerator.Instance.groundCrumbleParticlePrefab);
					particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
				}



				//Check for Supports and Place New Ones
				TileIndex above = index;
				above.row -= 1;
				TileData abovetd = TileSystemManager.Instance.SupportTileSystem.GetTile (above);
				TileIndex below = index;
				below.row += 1;
				TileData belowtd = TileSystemManager.Instance.SupportTileSystem.GetTile (below);
				if((abovetd!=null && TileFlags.GetTileItemType(abovetd.UserFlags) == TileItem_ENUM.Support) || (belowtd!=null && TileFlags.GetTileItemType(belowtd.UserFlags)== TileItem_ENUM.Support)){
					PlaceSupportAtIndex (index);
				}

				MakeTilesFall(index);

			}
		}

		return didDestroy;
	}

	/// <summary>
	/// Spawns a loose ore when the flags mark an ore tile, and does nothing otherwise. The prefab's
	/// own y position is added as a height offset above the cell centre, and the object is tracked
	/// in oreLocationList for saving.
	/// </summary>
	private void SpawnOreObject(int flags, TileIndex index)
	{
		if (TileFlags.TileIsOre (flags)) {
			TileOre_ENUM type = TileFlags.GetTileOreType (flags);
			Vector3 location = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
			location.y += ore_prefabs [(int)type].transform.position.y;


			GameObject Ore = (GameObject)Instantiate (ore_prefabs [(int)type], location, Quaternion.identity);
			oreLocationList.Add (Ore);

			// An ore with a Rigidbody is pushed upward and spun with a torque of up to 12.5, whose
			// sign alternates from one spawn to the next.
			if (Ore.GetComponent<Rigidbody> ()) {
				Ore.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 150, 0));
				Ore.GetComponent<Rigidbody> ().AddTorque(new Vector3 (0, 0, oreSpinDir * Random.value * 12.5f));

				oreSpinDir = -oreSpinDir;
			}
		}
	}

	/// <summary>
	/// Delays a flag-based spawn by 0.25 s, so a precision duplicate appears a quarter second after
	/// the first ore.
	/// </summary>
	private IEnumerator WaitThenSpawnOreObject(int flags, TileIndex index)
	{
		yield return new WaitForSeconds (0.25f);
		SpawnOreObject (flags, index);
	}

	/// <summary>
	/// Overload for callers that already know the ore type. It always spawns, but only spins the
	/// ore, and flips oreSpinDir, when spin is true.
	/// </summary>
	private void SpawnOreObject(TileOre_ENUM type_ore, TileIndex index, bool spin)
	{
		Vector3 location = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);
		location.y += ore_prefabs [(int)type_ore].transform.position.y;


		GameObject Ore = (GameObject)Instantiate (ore_prefabs [(int)type_ore], location, Quaternion.identity);
		oreLocationList.Add (Ore);

		if (Ore.GetComponent<Rigidbody> ()) {
			Ore.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 150, 0));
			if (spin) {
				Ore.GetComponent<Rigidbody> ().AddTorque (new Vector3 (0, 0, oreSpinDir * Random.value * 12.5f));

				oreSpinDir = -oreSpinDir;
			}
		}
	}

	/// <summary>
	/// Public coroutine that spawns one known ore after 0.25 s. Callers must start it with
	/// StartCoroutine.
	/// </summary>
	public IEnumerator WaitThenSpawnOreObject(TileOre_ENUM type_ore, TileIndex index, bool spin)
	{
		yield return new WaitForSeconds (0.25f);
		SpawnOreObject (type_ore, index, spin);
	}



	//For Device
	public void SpawnRandomOreObjects(TileIndex index)
	{
		// Random.Range with int arguments excludes the maximum, so 3 to 6 ores are rolled. The
		// tier chances are 50% level1Ore, 25% level2Ore, 15% level3Ore and 10% level4Ore.
		int numOres = UnityEngine.Random.Range(3, 7);
		List<TileOre_ENUM> types_ore = new List<TileOre_ENUM>();
		float rand = 0;
		for (int i = 0; i < numOres; i++) {
			rand = UnityEngine.Random.value;
			if (rand < 0.5f) {
				types_ore.Add(level1Ore[UnityEngine.Random.Range(0, level1Ore.Length)]);
			} else if (rand < 0.75f) {
				types_ore.Add(level2Ore[UnityEngine.Random.Range(0, level2Ore.Length)]);
			} else if (rand < 0.9f) {
				types_ore.Add(level3Ore[UnityEngine.Random.Range(0, level3Ore.Length)]);
			} else {
				types_ore.Add(level4Ore[UnityEngine.Random.Range(0, level4Ore.Length)]);
			}
		}

		// All the rolled ores come out at the same index, one at a time.
		StartCoroutine (WaitThenSpawnOreObjects (types_ore, index));
	}

	/// <summary>
	/// The wait comes before each spawn, so the first ore appears 0.25 s after the call and six
	/// ores take 1.5 s. Each spawn plays the Ding sound.
	/// </summary>
	private IEnumerator WaitThenSpawnOreObjects(List<TileOre_ENUM> type_ore, TileIndex index)
	{
		foreach (TileOre_ENUM type in type_ore) {
			yield return new WaitForSeconds (0.25f);
			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Ding"));
			SpawnOreObject (type, index, true);
		}
	}


	/// <summary>
	/// Walks upward from the cell above index and calls Fall on the FallDelay found on each
	/// fall-capable tile or its parents. Empty cells are passed over, and the walk stops at the
	/// first tile that cannot fall. For example, with an empty cell, then a fall-capable tile, then
	/// solid rock above, only the middle tile is triggered.
	/// </summary>
	public void MakeTilesFall(TileIndex index)
	{
		//Check Above and Fall[] Func
		TileIndex above = index;
		above.row -= 1;
		TileData abovetd = TileSystemManager.Instance.MineTileSystem.GetTile(above);

		while (abovetd == null || (abovetd != null && TileFlags.TileCanFall (abovetd.UserFlags))) {
			if (abovetd != null) {
				abovetd.gameObject.GetComponentInParent<FallDelay> ().Fall ();
			}
			above.row -= 1;
			abovetd = TileSystemManager.Instance.MineTileSystem.GetTile(above);
		}
			
	}

	/// <summary>
	/// CheckArtifactsCollected counts the number of remaining artifacts and unlocks the end of trial elevator when they == 0
	/// </summary>
	public void CheckArtifactsCollected()
	{
		// Any call made while the list is empty queues the level's end message again, unlocks its
		// achievement, and saves the cleared flag in the slot file. For example, slot 1 on level
		// value 3 writes SG1.dat?tag=level3cleared. Levels missing from the switch only get the
		// flag.
		if (artifactLocationList.Count <= 0) {
			switch (LevelManager.Instance.currentLevel) {
			        case Level_Enum.Meteor:
				        UIManager_PopUp.Instance.AddToMessageQueue (ScriptLocalization.Get ("Game/METEOR END MESSAGE"));
				        CloudOnce.Achievements.AsteroidMiner.Unlock ();
				        break;
			        case Level_Enum.Moon:
				        UIManager_PopUp.Instance.AddToMessageQueue (ScriptLocalization.Get ("Game/MOON END MESSAGE"));
				        CloudOnce.Achievements.MoonMiner.Unlock ();
				        break;
			        case Level_Enum.Star:
				        UIManager_PopUp.Instance.AddToMessageQueue (ScriptLocalization.Get ("Game/STAR END MESSAGE"));
				        CloudOnce.Achievements.StarMiner.Unlock ();
				        break;
			        case Level_Enum.Ice:
				        UIManager_PopUp.Instance.AddToMessageQueue (ScriptLocalization.Get ("Game/ICE END MESSAGE"));
				        CloudOnce.Achievements.PlutoMiner.Unlock ();
				        break;
			        case Level_Enum.Cheese:
				        UIManager_PopUp.Instance.AddToMessageQueue (ScriptLocalization.Get ("Game/CHEESE END MESSAGE"));
				        CloudOnce.Achievements.CheeseMiner.Unlock ();
				        break;
			        case Level_Enum.Mars:
				                UIManager_PopUp.Instance.AddToMessageQueue (ScriptLocalization.Get ("Game/MARS END MESSAGE"));
				                CloudOnce.Achievements.MarsMiner.Unlock ();
				                break;
			}

			ES2.Save (true, "SG" + LevelManager.Instance.saveSlot.ToString () + ".dat?tag=level" + ((int)LevelManager.Instance.currentLevel) + "cleared");
		}
	}

	/// <summary>
	/// PlaceLadderAtIndex places a ladder at the specified tile index
	/// </summary>
	/// <param name="index">Index.</param>
	public bool PlaceLadderAtIndex (TileIndex index)
	{

		//make sure no tile exists there 
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);

		bool didPlace = false;
		//fail check
		if (td == null) {
			// Only an empty mine cell takes a ladder. Its neighbours are refreshed so that
			// connecting tiles update.
			item_brushes[(int)TileItem_ENUM.Ladder][0].Paint (TileSystemManager.Instance.MineTileSystem, index);
			TileSystemManager.Instance.MineTileSystem.RefreshSurroundingTiles (index, RefreshFlags.PreservePaintedFlags);

			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Build"));

			//build particle
			GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
			particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);

			Debug.Log ("Ladder Placed");
			didPlace = true;
		}

		return didPlace;
	}

	/// <summary>
	/// Builds a support column through index in the support tile system, and does nothing if index
	/// already holds a support. Otherwise it goes up from index, then down from the row below. In
	/// each cell lacking a support it paints one, as long as the mine cell is empty or holds a
	/// ladder, O2 station, fuel station or store. Each direction stops at the first other tile.
	/// Returns true if any support was painted.
	/// </summary>
	public bool PlaceSupportAtIndex (TileIndex index)
	{
		TileIndex tempIndex = index;
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile(tempIndex);
		TileData td2 = TileSystemManager.Instance.SupportTileSystem.GetTile (tempIndex);

		bool didPlace = false;

		if (td2 == null || (td2 != null && TileFlags.GetTileItemType(td2.UserFlags) != TileItem_ENUM.Support)) {

			while (td == null || (td != null && 
				(TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Ladder || 
					TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.O2Station || 
					TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.FuelStation || 
					TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Store))) {


				td2 = TileSystemManager.Instance.SupportTileSystem.GetTile(tempIndex);
				if (td2 == null || (td2 != null && TileFlags.GetTileItemType(td2.UserFlags) != TileItem_ENUM.Support)) {

						//build particle
						GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
						particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (tempIndex);


					item_brushes [(int)TileItem_ENUM.Support] [0].Paint (TileSystemManager.Instance.SupportTileSystem, tempIndex);
					didPlace = true;
				}

				// Moving up means decreasing the row, as in MakeTilesFall.
				tempIndex.row -= 1;

				td = TileSystemManager.Instance.MineTileSystem.GetTile(tempIndex);
			}

			tempIndex = index;
			tempIndex.row += 1;
			td = TileSystemManager.Instance.MineTileSystem.GetTile(tempIndex);

			while (td == null || (td != null && 
				(TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Ladder || 
					TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.O2Station || 
					TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.FuelStation || 
					TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Store))) {

				td2 = TileSystemManager.Instance.SupportTileSystem.GetTile(tempIndex);
				if (td2 == null || (td2 != null && TileFlags.GetTileItemType(td2.UserFlags) != TileItem_ENUM.Support)) {
						//build particle
						GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
						particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (tempIndex);


					item_brushes [(int)TileItem_ENUM.Support] [0].Paint (TileSystemManager.Instance.SupportTileSystem, tempIndex);
					didPlace = true;
				}

				// The downward pass steps the row up instead, starting one below index so the
				// index cell is not visited twice.
				tempIndex.row += 1;

				td = TileSystemManager.Instance.MineTileSystem.GetTile(tempIndex);
			}

		}


		return didPlace;
	}

	/// <summary>
	/// PlaceBridgeAtIndex places a bridge at the specified tile index
	/// </summary>
	/// <param name="index">Index.</param>
	public bool PlaceBridgeAtIndex (TileIndex index)
	{
		// CanPlaceBridgeAtIndex decides whether the bridge fits. The bridge tile is painted in the
		// bridge system one row below index, while the smoke appears at index itself.
		TileIndex indexBelow = index;
		indexBelow.row += 1;

		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);
		TileData tdBelow = TileSystemManager.Instance.BridgeTileSystem.GetTile (index.row + 1, index.column);

		TileData td2 = TileSystemManager.Instance.MineTileSystem.GetTile (indexBelow);

		bool tdBelowIsBridgeOrEOT = tdBelow != null && 
			(TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Bridge || 
				TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.EndOfTrial);

		bool tdIsElevator = td != null && TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator;

		if(CanPlaceBridgeAtIndex(index)){
				item_brushes [(int)TileItem_ENUM.Bridge] [0].Paint (TileSystemManager.Instance.BridgeTileSystem, indexBelow);
				Debug.Log ("Bridge Placed");

				SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Build"));

				//build particle
				GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
				particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);

				return true;
		}

		return false;
	}

	/// <summary>
	/// A bridge fits when three conditions hold. The cell must be empty, sky surface, a ladder,
	/// store or station (not an elevator). The bridge cell below must hold no bridge or
	/// end-of-trial tile. The mine cell below must be empty or a ladder, store, elevator or
	/// station. td's null check comes first, so the later flag reads never see a missing tile.
	/// </summary>
	public bool CanPlaceBridgeAtIndex(TileIndex index){
		TileIndex indexBelow = index;
		indexBelow.row += 1;

		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);
		TileData tdBelow = TileSystemManager.Instance.BridgeTileSystem.GetTile (index.row + 1, index.column);

		TileData td2 = TileSystemManager.Instance.MineTileSystem.GetTile (indexBelow);

		bool tdBelowIsBridgeOrEOT = tdBelow != null && 
			(TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Bridge || 
				TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.EndOfTrial);

		bool tdIsElevator = td != null && TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator;

		if (td == null || 
			TileFlags.GetTileType (td.UserFlags) == TileType_ENUM.SkySurface ||
			TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Ladder ||
			TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Store || 
			TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.O2Station || 
			TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.FuelStation
		) {
			if (!tdBelowIsBridgeOrEOT && !tdIsElevator) {
				if (td2 == null || 
					(td2 != null && 
					(TileFlags.GetTileItemType (td2.UserFlags) == TileItem_ENUM.Ladder ||
						TileFlags.GetTileItemType(td2.UserFlags) == TileItem_ENUM.Store ||
						TileFlags.GetTileItemType(td2.UserFlags) == TileItem_ENUM.Elevator ||
						TileFlags.GetTileItemType(td2.UserFlags) == TileItem_ENUM.O2Station ||
						TileFlags.GetTileItemType(td2.UserFlags) == TileItem_ENUM.FuelStation))) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// UseSawAtIndex picks up Ladders and Elevators
	/// </summary>
	/// <param name="index">Index.</param>
	public bool UseSawAtIndex (TileIndex index)
	{
		// Picks up one thing per call, in this order: a ladder or elevator in the mine cell, else
		// a bridge in the bridge cell below, else a support column. Each pickup returns items to
		// the inventory. Afterwards tiles above the start cell may fall and its neighbours are
		// refreshed.
		bool didPickUp = false;
		TileIndex startIndex = index;
		TileIndex indexBelow = index;
		indexBelow.row += 1;

		TileSystem mineTS = TileSystemManager.Instance.MineTileSystem;
		TileSystem supportTS = TileSystemManager.Instance.SupportTileSystem;
		TileSystem bridgeTS = TileSystemManager.Instance.BridgeTileSystem;

		TileData td = mineTS.GetTile (index);
		TileData td2 = supportTS.GetTile (index);
		TileData tdBelow = bridgeTS.GetTile (indexBelow);

		if (td != null) {
			if (TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Ladder) {

				mineTS.EraseTile (index);
				PlayerManager.Instance.inventory.AddItem (InventoryItem_Enum.Ladder);
				didPickUp = true;

			} else if (TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator) {
				// An elevator is erased upward from index through every connected elevator cell,
				// then downward from the row below, counting all the cells.
				int elevatorHeight = 0;

				while (td != null && TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator) {
					mineTS.EraseTile (index);
					index.row -= 1;
					td = mineTS.GetTile (index);
					elevatorHeight++;
				}

				index = indexBelow;
				td = TileSystemManager.Instance.MineTileSystem.GetTile (index);

				while (td != null && TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator) {
					mineTS.EraseTile (index);
					index.row += 1;
					td = mineTS.GetTile (index);
					elevatorHeight++;
				}
				// Cells are converted to items rounded up. For example, 13 cells give ceil(13 /
				// 12) = 2 elevators, and 12 cells give 1.
				int numOfElevators = Mathf.CeilToInt (elevatorHeight / 12f);

				for (int i = 0; i < numOfElevators; i++) {
					PlayerManager.Instance.inventory.AddItem (InventoryItem_Enum.Elevator);
				}

				didPickUp = true;
			}
		}
		// The bridge hangs in the row below, so falling and refreshing are checked at that row as
		// well as at the start cell.
		if (!didPickUp && tdBelow != null && TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Bridge) {
			bridgeTS.EraseTile (indexBelow);
			PlayerManager.Instance.inventory.AddItem (InventoryItem_Enum.Bridge);
			didPickUp = true;

			MakeTilesFall (indexBelow);
			mineTS.RefreshSurroundingTiles (indexBelow);
		} 

		// A support column is removed entirely in both directions but returns a single Support
		// item, whatever its length.
		if(!didPickUp && td2 != null && TileFlags.GetTileItemType (td2.UserFlags) == TileItem_ENUM.Support){
			while (td2 != null && TileFlags.GetTileItemType (td2.UserFlags) == TileItem_ENUM.Support) {
				supportTS.EraseTile (index);
				index.row -= 1;
				td2 = supportTS.GetTile (index);
			}

			index = indexBelow;
			td2 = supportTS.GetTile (index);

			while (td2 != null && TileFlags.GetTileItemType (td2.UserFlags) == TileItem_ENUM.Support) {
				supportTS.EraseTile (index);
				index.row += 1;
				td2 = supportTS.GetTile (index);
			}
			PlayerManager.Instance.inventory.AddItem (InventoryItem_Enum.Support);
			didPickUp = true;
		}

		if (didPickUp) {
			MakeTilesFall (startIndex);
			mineTS.RefreshSurroundingTiles (startIndex);

			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Build"));

			//build particle
			GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
			particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (startIndex);
		}

		return didPickUp;
	}

	/// <summary>
	/// Runs the same checks as UseSawAtIndex without changing anything. Returns true if a ladder,
	/// elevator, bridge below or support is present.
	/// </summary>
	public bool CanUseSawAtIndex(TileIndex index){
		bool didPickUp = false;
		TileIndex indexBelow = index;
		indexBelow.row += 1;

		TileSystem mineTS = TileSystemManager.Instance.MineTileSystem;
		TileSystem supportTS = TileSystemManager.Instance.SupportTileSystem;
		TileSystem bridgeTS = TileSystemManager.Instance.BridgeTileSystem;

		TileData td = mineTS.GetTile (index);
		TileData td2 = supportTS.GetTile (index);
		TileData tdBelow = bridgeTS.GetTile (indexBelow);

		if (td != null) {
			if (TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Ladder) {
				didPickUp = true;
			} else if (TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator) {
				didPickUp = true;
			}
		}
		if (tdBelow != null && TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Bridge) {
			didPickUp = true;
		} 

		if(td2 != null && TileFlags.GetTileItemType (td2.UserFlags) == TileItem_ENUM.Support){
			didPickUp = true;
		}

		return didPickUp;
	}

	/// <summary>
	/// PlaceElevatorAtIndex places an elevator at the specified tile index
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="elevatorLength">Elevator length.</param>
	public bool PlaceElevatorAtIndex (TileIndex index, int elevatorLength)
	{
		// CanPlaceElevatorAtIndex decides whether placement is allowed. StartCoroutine runs the
		// coroutine up to its first yield, so all pieces are painted before this method returns
		// and only the platform resize waits a frame.
		bool didPlace = CanPlaceElevatorAtIndex(index);
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);
		TileData tdBridge = TileSystemManager.Instance.BridgeTileSystem.GetTile (index);
		TileData tdBelow = TileSystemManager.Instance.MineTileSystem.GetTile (index.row + 1, index.column);

		bool tdIsElevator = td != null && TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator;
		bool tdBelowIsElevator = tdBelow != null && TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Elevator;
		if(didPlace){
			// When index is the bottom cell of an existing shaft, the first new piece repaints
			// that cell, so one extra piece keeps the requested growth. For example, a length of 4
			// from the bottom of a shaft paints 5 cells, the first over the existing bottom.
			if (tdIsElevator && !tdBelowIsElevator) {
				elevatorLength++;
			}


			SoundManager.PlaySFX (SoundManager.LoadFromGroup ("Build"));



			Debug.Log ("Elevator Placed");
			StartCoroutine (WaitThenPlaceElevatorPiece (index, elevatorLength));
		}
		return didPlace;
	}


	/// <summary>
	/// Refuses placement when the cell or the one below is unminable ground surface, or when the
	/// bridge cell is an end-of-trial tile. It also refuses when the cell below is a boundary,
	/// mountain edge, sky surface, respawn, station, store or rocket, or when the cell itself is a
	/// respawn, station, store or rocket. Finally it refuses when both the cell and the one below
	/// are already elevator, the middle of a shaft.
	/// </summary>
	public bool CanPlaceElevatorAtIndex(TileIndex index){
		bool canPlace = true;
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);
		TileData tdBridge = TileSystemManager.Instance.BridgeTileSystem.GetTile (index);
		TileData tdBelow = TileSystemManager.Instance.MineTileSystem.GetTile (index.row + 1, index.column);

		bool tdOrBelowIsUnbreakable = tdBelow != null && TileFlags.GetTileType (tdBelow.UserFlags) == TileType_ENUM.GroundSurface && !TileFlags.TileCanBeMined (tdBelow.UserFlags) ||
		      (td != null && TileFlags.GetTileType (td.UserFlags) == TileType_ENUM.GroundSurface && !TileFlags.TileCanBeMined (td.UserFlags));
		if(tdOrBelowIsUnbreakable)
		{
			canPlace = false;
		}

		bool tdIsElevator = td != null && TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator;
		bool tdBelowIsElevator = tdBelow != null && TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Elevator;
		if (tdBridge != null && TileFlags.GetTileItemType (tdBridge.UserFlags) == TileItem_ENUM.EndOfTrial ||
			(tdBelow != null && (
				TileFlags.GetTileType (tdBelow.UserFlags) == TileType_ENUM.Boundary || 
				TileFlags.GetTileType (tdBelow.UserFlags) == TileType_ENUM.MountainEdgeLeft ||
				TileFlags.GetTileType (tdBelow.UserFlags) == TileType_ENUM.MountainEdgeRight ||
				TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Respawn ||
				TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.FuelStation ||
				TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.O2Station ||
				TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Store ||
				TileFlags.GetTileItemType (tdBelow.UserFlags) == TileItem_ENUM.Rocket ||
				TileFlags.GetTileType (tdBelow.UserFlags) == TileType_ENUM.SkySurface) ||
				(td != null && (
					TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Respawn ||
					TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.FuelStation ||
					TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.O2Station ||
					TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Store ||
					TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Rocket) || 
				(tdIsElevator && tdBelowIsElevator)))) {

			canPlace = false;
		} 
		return canPlace;
	}

	/// <summary>
	/// Paints elevator pieces from index downward, one per row, first destroying any mineable tile
	/// there, which spawns its ore and counts as mined. Fog is cleared at each piece. The loop
	/// stops early at a boundary, respawn, station, store or rocket; setting the length to 0 and
	/// continuing exits it. It then climbs to the shaft's top, waits one frame, and has the top
	/// piece's ElevatorPlatformHolder resize its range.
	/// </summary>
	IEnumerator WaitThenPlaceElevatorPiece(TileIndex index, int elevatorLength)
	{
		TileIndex startIndex = index;
		TileIndex tempIndex = index;
		TileData td;
	
		while(elevatorLength > 0){
			td = TileSystemManager.Instance.MineTileSystem.GetTile (tempIndex);
			if (td != null && 
				(TileFlags.GetTileType (td.UserFlags) == TileType_ENUM.Boundary ||
				TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Respawn ||
				TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.FuelStation ||
				TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.O2Station ||
				TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Store ||
				TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.Rocket)) {

				elevatorLength = 0;
				continue;
			}

			// DestroyTileAtIndex is called without revealFOW, so fog is erased separately further
			// down.
			DestroyTileAtIndex (tempIndex, false, false);
			item_brushes [(int)TileItem_ENUM.Elevator] [0].Paint (TileSystemManager.Instance.MineTileSystem, tempIndex);
			TileSystemManager.Instance.MineTileSystem.RefreshSurroundingTiles (tempIndex, RefreshFlags.PreservePaintedFlags);

			//build particle
			GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
			particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (tempIndex);


			//erase FOW
			TileSystemManager.Instance.FogOfWarTileSystem.EraseTile (tempIndex);
			TileSystemManager.Instance.FogOfWarTileSystem.RefreshSurroundingTiles (tempIndex, RefreshFlags.PreservePaintedFlags);
			tempIndex.row += 1;
			elevatorLength--;
		}

		tempIndex = startIndex;
		td = TileSystemManager.Instance.MineTileSystem.GetTile (tempIndex);
		// The climb ends one row above the top elevator cell, which is why the row is stepped back
		// down by one after the yield.
		while(td != null && TileFlags.GetTileItemType (td.UserFlags) == TileItem_ENUM.Elevator){
			tempIndex.row -= 1;
			td = TileSystemManager.Instance.MineTileSystem.GetTile (tempIndex);
		}

		yield return null;

		tempIndex.row += 1;
		td = TileSystemManager.Instance.MineTileSystem.GetTile (tempIndex);
		if (td != null) {
			td.gameObject.GetComponentInChildren<ElevatorPlatformHolder> ().ResizeElevatorRange ();
		}
	}

	/// <summary>
	/// PlaceProspectorBotAtIndex places a pbot at the specified tile index
	/// </summary>
	/// <param name="index">Index.</param>
	public bool PlaceProspectorBotAtIndex (TileIndex index)
	{
		bool didPlace = false;
		//check if there is a tile at that spot
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (index);

		// Accepts an empty cell or any item tile. The prospector bot is created at the cell's
		// world position and the MAP REVEALED message is shown.
		if (td == null || TileFlags.TileIsItem(td.UserFlags)) {
			//instantiate pbot at this location
			Instantiate (pbotPrefab, TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index), Quaternion.identity);

			PlayerManager.Instance.PlayerScoreFlash (ScriptLocalization.Get ("Game/MAP REVEALED"));

			didPlace = true;
		}
		return didPlace;
	}


	/// <summary>
	/// DropDynamiteAtPlayerPosition instantiates a dynamite at the player's position
	/// </summary>
	public bool DropDynamiteAtPlayerPosition ()
	{
		//spawn dynamite prefab at this location
		GameObject dynamiteGO = (GameObject)Instantiate (dynamitePrefab,
			                       PlayerManager.Instance.GetPlayerWorldPos (),
			                       Quaternion.identity
		                       );
		// The dynamite spawns at the player's position with an upward push and a torque between
		// −12.5 and 12.5, taken from (Random.value − 0.5) × 25. The method always returns true.
		if (dynamiteGO.GetComponent<Rigidbody> ()) {
			dynamiteGO.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 150, 0));
			dynamiteGO.GetComponent<Rigidbody> ().AddTorque(new Vector3 (0, 0, (Random.value - 0.5f) * 25));

		}
		
		return true;
	}

	public void RevealFogAtPosition(Vector3 position, int radius){
		// Clears fog in a filled circle around the tile nearest position. Mine tiles are left
		// untouched.
		TileIndex origin = TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (position);
		DrawFilledCircle_FogOfWar (origin, radius);
	}

	//Called by dynamite prefab
	public void DetonateDynamiteAtPosition (Vector3 dynamitePosition, int radius)
	{
		// The blast is a filled circle of the given radius that erases interior tiles, followed by
		// a ring one tile wider whose tiles take a half-strength strike. For example, radius 1
		// clears the 3 × 3 block around the origin and strikes a 12-tile ring at radius 2.
		TileIndex origin = TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (dynamitePosition);
		DrawFilledCircle_Dynamite (origin, radius);
		DrawCircle_Dynamite(origin, radius+1);
	}


		
	/// <summary>
	/// Midpoint circle outline starting at offset (radius, 0). Each step adds the eight symmetric
	/// points of the current (x, y), stored without duplicates as (row, column) Vector2 values. It
	/// then advances y and uses radiusError to decide whether x steps inward. For example, radius 2
	/// first gives the four axis points, then the eight at (±1, ±2) and (±2, ±1), 12 tiles in all.
	/// </summary>
	private void DrawCircle_Dynamite(TileIndex origin, int radius)
	{
		int x = radius, y = 0;
		int radiusError = 1 - x;

		List<Vector2> TilePosList = new List<Vector2>();


		while( x >= y )
		{
			if (!TilePosList.Contains (new Vector2 (y + origin.row, x + origin.column))) {
				TilePosList.Add (new Vector2 (y + origin.row, x + origin.column));
			}

			if (!TilePosList.Contains (new Vector2 (y + origin.row, x + origin.column))) {
				TilePosList.Add (new Vector2 (y + origin.row, x + origin.column));
			}

			if (!TilePosList.Contains (new Vector2 (x + origin.row, y + origin.column))) {
				TilePosList.Add (new Vector2 (x + origin.row, y + origin.column));
			}


			if (!TilePosList.Contains (new Vector2 (y + origin.row, -x + origin.column))) {
				TilePosList.Add (new Vector2 (y + origin.row, -x + origin.column));
			}


			if (!TilePosList.Contains (new Vector2 (x + origin.row, -y + origin.column))) {
				TilePosList.Add (new Vector2 (x + origin.row, -y + origin.column));
			}



			if (!TilePosList.Contains (new Vector2 (-y + origin.row, -x + origin.column))) {
				TilePosList.Add (new Vector2 (-y + origin.row, -x + origin.column));
			}


			if (!TilePosList.Contains (new Vector2 (-x + origin.row, -y + origin.column))) {
				TilePosList.Add (new Vector2 (-x + origin.row, -y + origin.column));
			}



			if (!TilePosList.Contains (new Vector2 (-y + origin.row, x + origin.column))) {
				TilePosList.Add (new Vector2 (-y + origin.row, x + origin.column));
			}


			if (!TilePosList.Contains (new Vector2 (-x + origin.row, y + origin.column))) {
				TilePosList.Add (new Vector2 (-x + origin.row, y + origin.column));
			}

			y++;
			if (radiusError < 0)

				radiusError += 2 * y + 1;
			else
			{
				x--;
				radiusError += 2 * (y - x + 1);
			}
		}

		foreach (Vector2 pos in TilePosList) {
			// Row and column are recovered from the float Vector2 by casting. Points outside the
			// mine grid are dropped before striking.
			TileIndex index = new TileIndex ((int)pos.x, (int)pos.y);

			if(TilePosList.Contains(pos)
				&& index.row >= 0 
				&& index.row < TileSystemManager.Instance.MineTileSystem.RowCount
				&& index.column >= 0 
				&& index.column < TileSystemManager.Instance.MineTileSystem.ColumnCount)
			{
				MineTileAtIndex_Dynamite(index, true);
			}
		}
	}

	/// <summary>
	/// Filled midpoint circle. Each (x, y) step adds full column spans at rows origin ± y, of width
	/// 2x + 1, and at rows origin ± x, of width 2y + 1. For example, radius 1 gives rows r−1, r and
	/// r+1, each spanning columns c−1 to c+1, for 9 cells. Every in-range cell then gets
	/// MineTileAtIndex_Dynamite with isBorder false.
	/// </summary>
	private void DrawFilledCircle_Dynamite(TileIndex origin, int radius)
	{
		int x = radius, y = 0;
		// xChange starts at 1 − 2 × radius. x shrinks whenever twice the accumulated error plus
		// xChange turns positive, and xChange grows by 2 each time it does.
		int xChange = (1 - (radius << 1));
		int yChange = 0;
		int radiusError = 0;

		List<Vector2> TilePosList = new List<Vector2> ();

		while (x >= y) {
			for (int i = origin.column - x; i <= origin.column + x; i++) {
				if (!TilePosList.Contains (new Vector2 (origin.row + y, i))) {
					TilePosList.Add (new Vector2 (origin.row + y, i));
				}

				if (!TilePosList.Contains (new Vector2 (origin.row - y, i))) {
					TilePosList.Add (new Vector2 (origin.row - y, i));
				}
			}

			for (int i = origin.column - y; i <= origin.column + y; i++) {
				if (!TilePosList.Contains (new Vector2 (origin.row + x, i))) {
					TilePosList.Add (new Vector2 (origin.row + x, i));
				}

				if (!TilePosList.Contains (new Vector2 (origin.row - x, i))) {
					TilePosList.Add (new Vector2 (origin.row - x, i));
				}
			}

			y++;
			radiusError += yChange;
			yChange += 2;
			if (((radiusError << 1) + xChange) > 0) {
				x--;
				radiusError += xChange;
				xChange += 2;
			}
		}

		foreach (Vector2 pos in TilePosList) {
			TileIndex index = new TileIndex ((int)pos.x, (int)pos.y);

				if(TilePosList.Contains(pos)
					&& index.row >= 0 
					&& index.row < TileSystemManager.Instance.MineTileSystem.RowCount
					&& index.column >= 0 
					&& index.column < TileSystemManager.Instance.MineTileSystem.ColumnCount)
				{
					MineTileAtIndex_Dynamite(index, false);
				}
		}
	}

	/// <summary>
	/// Draws the same outline as DrawCircle_Dynamite, but erases and refreshes fog tiles on the
	/// ring instead of striking mine tiles.
	/// </summary>
	private void DrawCircle_FogOfWar(TileIndex origin, int radius)
	{
		int x = radius, y = 0;
		int radiusError = 1 - x;

		List<Vector2> TilePosList = new List<Vector2>();


		while( x >= y )
		{
			if (!TilePosList.Contains (new Vector2 (y + origin.row, x + origin.column))) {
				TilePosList.Add (new Vector2 (y + origin.row, x + origin.column));
			}

			if (!TilePosList.Contains (new Vector2 (y + origin.row, x + origin.column))) {
				TilePosList.Add (new Vector2 (y + origin.row, x + origin.column));
			}

			if (!TilePosList.Contains (new Vector2 (x + origin.row, y + origin.column))) {
				TilePosList.Add (new Vector2 (x + origin.row, y + origin.column));
			}


			if (!TilePosList.Contains (new Vector2 (y + origin.row, -x + origin.column))) {
				TilePosList.Add (new Vector2 (y + origin.row, -x + origin.column));
			}


			if (!TilePosList.Contains (new Vector2 (x + origin.row, -y + origin.column))) {
				TilePosList.Add (new Vector2 (x + origin.row, -y + origin.column));
			}



			if (!TilePosList.Contains (new Vector2 (-y + origin.row, -x + origin.column))) {
				TilePosList.Add (new Vector2 (-y + origin.row, -x + origin.column));
			}


			if (!TilePosList.Contains (new Vector2 (-x + origin.row, -y + origin.column))) {
				TilePosList.Add (new Vector2 (-x + origin.row, -y + origin.column));
			}



			if (!TilePosList.Contains (new Vector2 (-y + origin.row, x + origin.column))) {
				TilePosList.Add (new Vector2 (-y + origin.row, x + origin.column));
			}


			if (!TilePosList.Contains (new Vector2 (-x + origin.row, y + origin.column))) {
				TilePosList.Add (new Vector2 (-x + origin.row, y + origin.column));
			}

			y++;
			if (radiusError < 0)

				radiusError += 2 * y + 1;
			else
			{
				x--;
				radiusError += 2 * (y - x + 1);
			}
		}

		foreach (Vector2 pos in TilePosList) {
			TileIndex index = new TileIndex ((int)pos.x, (int)pos.y);

			if(TilePosList.Contains(pos)
				&& index.row >= 0 
				&& index.row < TileSystemManager.Instance.MineTileSystem.RowCount
				&& index.column >= 0 
				&& index.column < TileSystemManager.Instance.MineTileSystem.ColumnCount)
			{
				TileSystemManager.Instance.FogOfWarTileSystem.EraseTile(index);
				TileSystemManager.Instance.FogOfWarTileSystem.RefreshSurroundingTiles (index,RefreshFlags.PreservePaintedFlags);
			}
		}
	}

	/// <summary>
	/// Draws the same filled circle as DrawFilledCircle_Dynamite and erases each fog tile in it.
	/// The bounds check uses the mine system's row and column counts while erasing in the fog
	/// system.
	/// </summary>
	private void DrawFilledCircle_FogOfWar(TileIndex origin, int radius)
	{
		int x = radius, y = 0;
		int xChange = (1 - (radius << 1));
		int yChange = 0;
		int radiusError = 0;

		List<Vector2> TilePosList = new List<Vector2> ();

		while (x >= y) {
			for (int i = origin.column - x; i <= origin.column + x; i++) {
				if (!TilePosList.Contains (new Vector2 (origin.row + y, i))) {
					TilePosList.Add (new Vector2 (origin.row + y, i));
				}

				if (!TilePosList.Contains (new Vector2 (origin.row - y, i))) {
					TilePosList.Add (new Vector2 (origin.row - y, i));
				}
			}

			for (int i = origin.column - y; i <= origin.column + y; i++) {
				if (!TilePosList.Contains (new Vector2 (origin.row + x, i))) {
					TilePosList.Add (new Vector2 (origin.row + x, i));
				}

				if (!TilePosList.Contains (new Vector2 (origin.row - x, i))) {
					TilePosList.Add (new Vector2 (origin.row - x, i));
				}
			}

			y++;
			radiusError += yChange;
			yChange += 2;
			if (((radiusError << 1) + xChange) > 0) {
				x--;
				radiusError += xChange;
				xChange += 2;
			}
		}

		foreach (Vector2 pos in TilePosList) {
			TileIndex index = new TileIndex ((int)pos.x, (int)pos.y);

			if (TilePosList.Contains (pos)
				&& index.row >= 0 
				&& index.row < TileSystemManager.Instance.MineTileSystem.RowCount
				&& index.column >= 0 
				&& index.column < TileSystemManager.Instance.MineTileSystem.ColumnCount) {
				TileSystemManager.Instance.FogOfWarTileSystem.EraseTile (index);
				TileSystemManager.Instance.FogOfWarTileSystem.RefreshSurroundingTiles (index, RefreshFlags.PreservePaintedFlags);
			}
		}
	}



	/// <summary>
	/// UseHelmetSpikeAtIndex mines this tile
	/// </summary>
	/// <param name="index">Index.</param>
	public bool UseHelmetSpikeAtIndex (TileIndex index)
	{
		// The helmet spike destroys the tile outright, with no fog reveal and no laser extras. It
		// returns whether anything was destroyed.
		bool didShank = DestroyTileAtIndex (index, false, false);
		return didShank;
	}


	/// <summary>
	/// UseArtifactRadar Displays the locations of artifacts on the minimap
	/// </summary>
	public void UseArtifactRadar ()
	{
		// Markers are spawned only when no radar loop particle is active. Repeated use while the
		// last loop plays only raises the event, flash and burst again. Only the particle spawned
		// last is tracked.
		if(tempArtifactParticleGameObj == null || (tempArtifactParticleGameObj != null && !tempArtifactParticleGameObj.activeSelf))
        {
			foreach (Vector3 loc in artifactLocationList) {

				TileData artifactTD = TileSystemManager.Instance.MineTileSystem.GetTile(TileSystemManager.Instance.MineTileSystem.ClosestTileIndexFromWorld (loc));
				// Locations whose tile no longer holds an artifact ore are skipped but stay in the
				// list.
				if(artifactTD != null && TileFlags.TileIsOre(artifactTD.UserFlags) && TileFlags.GetTileOreType(artifactTD.UserFlags) == TileOre_ENUM.Artifact){
					// A Map ore object is created at each artifact location without being added to
					// oreLocationList, so SaveGame does not persist it. A looping particle 0.8 in
					// front of it is parented to the artifact tile's object.
					Instantiate (ore_prefabs [(int)TileOre_ENUM.Map], loc, Quaternion.identity);

					Vector3 particleSpawnLoc = loc;
					particleSpawnLoc.z -= 0.8f;

					GameObject particle = CFX_SpawnSystem.GetNextObject (artifactRadarParticleLoopPrefab);
					particle.transform.position = particleSpawnLoc;
					particle.transform.SetParent(artifactTD.gameObject.transform);
					tempArtifactParticleGameObj = particle;
				}
			}

		}
		if (onArtifactRadar != null) {
			onArtifactRadar ();
		}

		PlayerManager.Instance.PlayerScoreFlash (ScriptLocalization.Get ("Game/ARTIFACTS REVEALED ON MAP"));


		// The radar burst is placed one unit in front of the player and parented to the character,
		// so it follows them.
		Vector3 particleSpawnLocation = PlayerManager.Instance.GetPlayerWorldPos ();
		particleSpawnLocation.z -= 1;
		GameObject particles = CFX_SpawnSystem.GetNextObject (artifactRadarParticlePrefab);
		particles.transform.position = particleSpawnLocation;
		particles.transform.SetParent(PlayerManager.Instance.characterGO.transform);
	}


	/// <summary>
	/// PlaceStoreAtIndex places a store at the specified tile index
	/// </summary>
	/// <param name="index">Index.</param>
	public bool PlaceStoreAtIndex (TileIndex index)
	{
		TileIndex tempIndex = index;
		//make sure no tile exists there 
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (tempIndex);

		//fail check
		if (td == null) {

			// Only an empty mine cell takes the store. Unlike the ladder, no neighbour refresh or
			// build sound happens here.
			item_brushes [(int)TileItem_ENUM.Store] [0].Paint (TileSystemManager.Instance.MineTileSystem, tempIndex);
			Debug.Log ("Store Placed");

			//build particle
			GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
			particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);


			return true;
		}

		return false;
	}

	/// <summary>
	/// PlaceO2StationAtIndex places a O2 station at the specified tile index
	/// </summary>
	/// <param name="index">Index.</param>
	public bool PlaceO2StationAtIndex (TileIndex index)
	{
		TileIndex tempIndex = index;
		//make sure no tile exists there 
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (tempIndex);

		//fail check
		if (td == null) {

			// Only an empty mine cell takes the O2 station, with the same smoke and no neighbour
			// refresh.
			item_brushes [(int)TileItem_ENUM.O2Station] [0].Paint (TileSystemManager.Instance.MineTileSystem, tempIndex);
			Debug.Log ("O2 Station Placed");

			//build particle
			GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
			particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);


			return true;
		}

		return false;
	}

	/// <summary>
	/// PlaceFuelStationAtIndex places a fuel station at the specified tile index
	/// </summary>
	/// <param name="index">Index.</param>
	public bool PlaceFuelStationAtIndex (TileIndex index)
	{
		TileIndex tempIndex = index;
		//make sure no tile exists there 
		TileData td = TileSystemManager.Instance.MineTileSystem.GetTile (tempIndex);

		//fail check
		if (td == null) {

			// Only an empty mine cell takes the fuel station, with the same smoke and no neighbour
			// refresh.
			item_brushes [(int)TileItem_ENUM.FuelStation] [0].Paint (TileSystemManager.Instance.MineTileSystem, tempIndex);
			Debug.Log ("Fuel Station Placed");

			//build particle
			GameObject particle = CFX_SpawnSystem.GetNextObject (buildSmokeParticlePrefab);
			particle.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex (index);


			return true;
		}

		return false;
	}

	/// <summary>
	/// Available from the Inspector context menu as well as from LoadGame.
	/// </summary>
	[ContextMenu ("Unlock Map")]
	public void UnlockMap()
	{
		// Erases every end-of-trial tile from the bridge system, then empties the list so the next
		// SaveGame deletes its key.
		TileSystem system = TileSystemManager.Instance.BridgeTileSystem;
		foreach(TileIndex i in endOfTrialLocationList)
		{
			system.EraseTile (i);
		}

		endOfTrialLocationList.Clear ();
	}
}
