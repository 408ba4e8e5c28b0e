/*
 * Builds the tile layers for a mine level and fills them procedurally. Awake picks the brush set
 * for the current level. For normal levels it also copies LevelParams into fields with a small
 * random spread on densities, creates five Rotorz tile systems under TileSystemManager and works
 * out the row bands of up to four ground tiers. Start then either generates a new mine, loads a
 * save through the serializer, or instantiates tutorial prefabs. GenerateMine runs as a coroutine
 * that paints boundaries, tier edges, the surface and start area, chasms, stones and ores in that
 * order inside bulk edits, then sets MineManager.Instance.MapLoaded. Rows grow downward: row 0 is
 * the top boundary and groundLevel is the surface line.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using Rotorz.Tile;

/// <summary>
/// One shared instance through the Singleton base. All generation state lives in fields that Awake
/// fills and later methods read, so Awake must run before Start and before GenerateMine.
/// </summary>
public class MineGenerator : Singleton<MineGenerator> {

	/// <summary>
	/// Row of the horizontal EndOfTrial line painted by populateLockBoundary. While the lock
	/// applies, populateOre also rejects artifacts at this row and every row above it (smaller
	/// index).
	/// </summary>
	public int trialBoundsRow = 60;
	public int trialBoundsCol = 50;

	/// <summary>
	/// Columns of solid wall on each side. Noise loops and random placements keep columns inside
	/// [boundaryWidth_sides, size_x - boundaryWidth_sides).
	/// </summary>
	public int boundaryWidth_sides = 10;
	/// <summary>
	/// Rows below boundaryWidth_top are painted as Boundary and form the lower limit for random
	/// rows. The last boundaryWidth_btm rows do the same at the bottom.
	/// </summary>
	private int boundaryWidth_top = 4;
	public int boundaryWidth_btm = 4;
	/// <summary>
	/// Surface row. Rows above it are sky or hills, rows below are Ground0, and the tier split, the
	/// start area and the elevators are all measured from it.
	/// </summary>
	private int groundLevel = 40;
	/// <summary>
	/// Width in columns of the flat landing area. startElevatorOffset is how far past that area the
	/// elevator shaft sits in the left and right layouts.
	/// </summary>
	private int startAreaWidth = 13;
	private int startElevatorOffset = 8;
	public MineGenStartArea startLocation;
	/// <summary>
	/// Grid size in columns (size_x) and rows (size_y). Awake overwrites both for normal levels.
	/// </summary>
	private int size_x = 128; 
	private int size_y = 128;
	/// <summary>
	/// Vertical amplitude of the Perlin surfaces in rows. populateOre also uses it to pad the row
	/// band of each tier, because tier edges move by up to about this many rows.
	/// </summary>
	private int noiseHeight = 20;

	/// <summary>
	/// Whether the second, third and fourth ground tiers exist. Each enabled tier adds its ores to
	/// the money estimate and to GenerateMine.
	/// </summary>
	private bool crustLevel1Enabled = false;
	private bool crustLevel2Enabled = false;
	private bool crustLevel3Enabled = false;
	/// <summary>
	/// Top row of each enabled tier, set in Awake. A disabled tier keeps size_y, which pushes its
	/// band past the grid.
	/// </summary>
	private int crustDivisor;
	private int crustLevel1;
	private int crustLevel2;
	private int crustLevel3;
	
	/// <summary>
	/// Row bands used by populateBoundaries. Each tier paints rows from its top (inclusive) to its
	/// bottom (exclusive).
	/// </summary>
	private int ground0_bottom;
	
	private int ground1_top;
	private int ground1_bottom;
	
	private int ground2_top;
	private int ground2_bottom;
	
	private int ground3_top;
	private int ground3_bottom;
	
	/// <summary>
	/// Each density is the number of successful placements a populate method makes, not a
	/// probability.
	/// </summary>
	private int stoneFallDensity = 20;
	private int stoneNoFallDensity = 20;
	private int ironDensity = 50;
	private int leadDensity = 50;
	private int nickelDensity = 50;
	private int cobaltDensity = 50;
	private int copperDensity = 50;
	private int silverDensity = 50;
	private int goldDensity = 50;
	private int platinumDensity = 50;
	private int uraniumDensity = 50;
	
	private int diamondDensity = 50;
	private int amethystDensity = 50;
	private int sapphireDensity = 50;
	private int rubyDensity = 50;
	private int garnetDensity = 50;
	private int emeraldDensity = 50;
	private int topazDensity = 50;
	
	private int mapDensity = 50;
	private int bonesDensity = 50;
	private int fossilDensity = 50;
	/// <summary>
	/// Unlike most densities, this one is copied from LevelParams in Awake without the random
	/// spread.
	/// </summary>
	private int artifactDensity = 4;
	private int collectibleDensity = 50;
	private int boxDensity = 50;

	/// <summary>
	/// Number of vertical shafts cut by populateChasm. Each shaft's depth is drawn from
	/// [chasmDepthMin, chasmDepthMax).
	/// </summary>
	private int chasmDensity = 10;
	private int chasmDepthMin = 6;
	private int chasmDepthMax = 15;
	
	/// <summary>
	/// Scratch array Awake uses to compact the enabled tier tops into consecutive slots.
	/// </summary>
	private int[] crustlvl = new int[3];

	/// <summary>
	/// Fraction by which Awake randomly widens or narrows each jittered density.
	/// </summary>
	private float percentTol = 0.05f;

	[HideInInspector]
	public TileMapSerializer tileMapSerializer;
	
	private LevelParams currentLevelParams;
	
	/// <summary>
	/// Guard so that Start's one-time setup runs only while this flag is still false.
	/// </summary>
	private bool loading;
	
	private MineManager mm;

	/// <summary>
	/// Indexed by the integer value of LevelManager.Instance.currentLevel, not by the brush index
	/// chosen in Awake.
	/// </summary>
	public LevelParams[] levelParams = new LevelParams[6];

	/// <summary>
	/// Estimated ore value computed in Awake. It is sent with the analytics event only for new
	/// games.
	/// </summary>
	int totalMoneyInMine;

	/// <summary>
	/// Holds the prefab until the tutorial branch of Start replaces it with the spawned instance.
	/// </summary>
	public GameObject tutorialGUI;
	public LevelPrefab tutorialLevelPrefabs;
	public LevelPrefab[] challengeLevelPrefabs;

	/// <summary>
	/// Host objects for the five tile layers. Awake creates them for normal levels, and Start
	/// instantiates them from prefabs for the tutorial.
	/// </summary>
	private GameObject mineGO;
	private GameObject backgroundGO;
	private GameObject supportGO;
	private GameObject bridgeGO;
	private GameObject fowGO;

	private Rotorz.Tile.TileSystem mineTS;
	private Rotorz.Tile.TileSystem backgroundTS;
	private Rotorz.Tile.TileSystem supportTS;
	private Rotorz.Tile.TileSystem bridgeTS;
	private Rotorz.Tile.TileSystem fowTS;


	/// <summary>
	/// Returns size bits of src starting at startBit, shifted down to bit 0. Example: src 0xD6
	/// (1101 0110), startBit 2, size 3 gives mask 0x1C, and (0xD6 &amp; 0x1C) &gt;&gt; 2 = 0x14
	/// &gt;&gt; 2 = 5.
	/// </summary>
	private int getBits(uint src, int startBit, uint size) {
		uint mask = 0u;
		for (int bit = startBit; bit < startBit + size; bit++) {
			mask |= 1u << bit;
		}
		return (int)((src & mask) >> startBit);
	}

	/// <summary>
	/// Runs before Start. It sets up brushes for every level type, and for normal levels it also
	/// prepares parameters, tile systems, tier bands and the start location that Start and
	/// GenerateMine rely on.
	/// </summary>
	void Awake(){
		int index = 0;
		// Maps the level to an index into the brush, spawn-system and particle arrays. Star and
		// Cheese share index 4, and any other level falls back to 0.
		switch(LevelManager.Instance.currentLevel){
		case Level_Enum.Meteor:
			index = 0;
			break;
		case Level_Enum.Moon:
			index = 1;
			break;
		case Level_Enum.Mars:
			index = 2;
			break;
		case Level_Enum.Ice:
			index = 3;
			break;
		case Level_Enum.Star:
		case Level_Enum.Cheese:
			index = 4;
			break;
		default:
			break;
		}

		// Instantiate works on copies of the brush arrays and spawn system, so the per-level
		// assets themselves are not touched.
		mine_brushes = (BrushArray2D)Instantiate(StandardBrushes[index]);
		ore_brushes = (BrushArray2D)Instantiate(OreBrushes[index]);
		background_brushes = (BrushArray2D)Instantiate(BackgroundBrushes[index]);
		spawnSystem = (GameObject)Instantiate(SpawnSystems[index]);

		groundCrumbleParticlePrefab = groundCrumbleParticlePrefabArray[index];
		groundPickaxeHitParticlePrefab = groundPickaxeHitParticlePrefabArray[index];

		// Tutorial and challenge levels skip everything below, so they get no parameters, tile
		// systems or tier bands from here.
		if (!LevelManager.Instance.tutorialLevel && !LevelManager.Instance.challengeLevel) {
			currentLevelParams = levelParams[(int)LevelManager.Instance.currentLevel];
			size_x = currentLevelParams.size_x;
			size_y = currentLevelParams.size_y;
			noiseHeight = currentLevelParams.noiseHeight;
			
			crustLevel1Enabled = currentLevelParams.crustLevel1Enabled;
			crustLevel2Enabled = currentLevelParams.crustLevel2Enabled;
			crustLevel3Enabled = currentLevelParams.crustLevel3Enabled;
			
			// Random.Range with float bounds can return any value from -0.05 to 0.05, and the int
			// cast truncates toward zero. For a base of 50 the offset falls between -2.5 and 2.5,
			// so the result is 48 to 52.
			stoneFallDensity = currentLevelParams.stoneFallDensity + (int)(currentLevelParams.stoneFallDensity * Random.Range(-percentTol,percentTol));
			stoneNoFallDensity = currentLevelParams.stoneNoFallDensity + (int)(currentLevelParams.stoneNoFallDensity * Random.Range(-percentTol,percentTol));
			ironDensity = currentLevelParams.ironDensity + (int)(currentLevelParams.ironDensity * Random.Range(-percentTol,percentTol));
			leadDensity = currentLevelParams.leadDensity + (int)(currentLevelParams.leadDensity * Random.Range(-percentTol,percentTol));
			nickelDensity = currentLevelParams.nickelDensity + (int)(currentLevelParams.nickelDensity * Random.Range(-percentTol,percentTol));
			cobaltDensity = currentLevelParams.cobaltDensity + (int)(currentLevelParams.cobaltDensity * Random.Range(-percentTol,percentTol));
			copperDensity = currentLevelParams.copperDensity + (int)(currentLevelParams.copperDensity * Random.Range(-percentTol,percentTol));
			silverDensity = currentLevelParams.silverDensity + (int)(currentLevelParams.silverDensity * Random.Range(-percentTol,percentTol));
			goldDensity = currentLevelParams.goldDensity + (int)(currentLevelParams.goldDensity * Random.Range(-percentTol,percentTol));
			platinumDensity = currentLevelParams.platinumDensity + (int)(currentLevelParams.platinumDensity * Random.Range(-percentTol,percentTol));
			uraniumDensity = currentLevelParams.uraniumDensity + (int)(currentLevelParams.uraniumDensity * Random.Range(-percentTol,percentTol));
			
			diamondDensity = currentLevelParams.diamondDensity + (int)(currentLevelParams.diamondDensity * Random.Range(-percentTol,percentTol));
			amethystDensity = currentLevelParams.amethystDensity + (int)(currentLevelParams.amethystDensity * Random.Range(-percentTol,percentTol));
			sapphireDensity = currentLevelParams.sapphireDensity + (int)(currentLevelParams.sapphireDensity * Random.Range(-percentTol,percentTol));
			rubyDensity = currentLevelParams.rubyDensity + (int)(currentLevelParams.rubyDensity * Random.Range(-percentTol,percentTol));
			garnetDensity = currentLevelParams.garnetDensity + (int)(currentLevelParams.garnetDensity * Random.Range(-percentTol,percentTol));
			emeraldDensity = currentLevelParams.emeraldDensity + (int)(currentLevelParams.emeraldDensity * Random.Range(-percentTol,percentTol));
			topazDensity = currentLevelParams.topazDensity + (int)(currentLevelParams.topazDensity * Random.Range(-percentTol,percentTol));
			
			mapDensity = currentLevelParams.mapDensity + (int)(currentLevelParams.mapDensity * Random.Range(-percentTol,percentTol));
			bonesDensity = currentLevelParams.bonesDensity + (int)(currentLevelParams.bonesDensity * Random.Range(-percentTol,percentTol));
			fossilDensity = currentLevelParams.fossilDensity + (int)(currentLevelParams.fossilDensity * Random.Range(-percentTol,percentTol));
			artifactDensity = currentLevelParams.artifactDensity;
			collectibleDensity = currentLevelParams.collectibleDensity + (int)(currentLevelParams.collectibleDensity * Random.Range(-percentTol,percentTol));
			boxDensity = currentLevelParams.boxDensity + (int)(currentLevelParams.boxDensity * Random.Range(-percentTol,percentTol));
			
			chasmDensity = currentLevelParams.chasmDensity + (int)(currentLevelParams.chasmDensity * Random.Range(-percentTol,percentTol));
			// Chasm depths come straight from LevelParams without the random spread.
			chasmDepthMin = currentLevelParams.chasmDepthMin;
			chasmDepthMax = currentLevelParams.chasmDepthMax;

			// Money estimate: each ore's density times its price from PriceSheet, grouped by the
			// tier it is placed in. The groups match the populateOre calls in GenerateMine.
			int metalsMoney = (ironDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Iron])
							+ (leadDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Lead])
							+ (copperDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Copper])
							+ (amethystDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Amethyst]);
			
			int silverMoney = (nickelDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Nickel])
							+ (cobaltDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Cobalt])
							+ (silverDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Silver])
							+ (garnetDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Garnet])
							+ (topazDensity *  PriceSheet.OrePrice[(int)TileOre_ENUM.Topaz]);

			int goldMoney = (goldDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Gold])
							+ (sapphireDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Sapphire])
							+ (rubyDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Ruby])
							+ (emeraldDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Emerald]);

			int platinumMoney = (platinumDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Platinum])
							+ (uraniumDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Uranium])
							+ (diamondDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Diamond])
							+ (bonesDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Bones])
							+ (fossilDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Fossil]);

			int artifactMoney = artifactDensity * PriceSheet.OrePrice[(int)TileOre_ENUM.Artifact];

			// Ground0 ores and artifacts always count. The other tiers count only when enabled,
			// matching which populateOre calls GenerateMine makes.
			totalMoneyInMine = metalsMoney
							+ (crustLevel1Enabled ? silverMoney : 0)
								+ (crustLevel2Enabled ? goldMoney : 0)
								+ (crustLevel3Enabled ? platinumMoney : 0)
								+ artifactMoney;

			Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$  Money in Mine: " + totalMoneyInMine);

			// Each layer gets its own GameObject under TileSystemManager. The manager's properties
			// are how every other method here reaches the layers.
			mineGO = new GameObject("Mine Tile System");
			backgroundGO = new GameObject("Background Tile System");
			supportGO = new GameObject("Support Tile System");
			bridgeGO = new GameObject("Bridge Tile System");
			fowGO = new GameObject("Fog of War Tile System");

			mineGO.transform.parent = TileSystemManager.Instance.transform;
			backgroundGO.transform.parent = TileSystemManager.Instance.transform;
			supportGO.transform.parent = TileSystemManager.Instance.transform;
			bridgeGO.transform.parent = TileSystemManager.Instance.transform;
			fowGO.transform.parent = TileSystemManager.Instance.transform;
			
			mineTS = mineGO.AddComponent<Rotorz.Tile.TileSystem>();
			backgroundTS = backgroundGO.AddComponent<Rotorz.Tile.TileSystem>();
			supportTS = supportGO.AddComponent<Rotorz.Tile.TileSystem>();
			bridgeTS = bridgeGO.AddComponent<Rotorz.Tile.TileSystem>();
			fowTS = fowGO.AddComponent<Rotorz.Tile.TileSystem>();
			
			TileSystemManager.Instance.MineTileSystem = mineTS;
			TileSystemManager.Instance.BackgroundTileSystem = backgroundTS;
			TileSystemManager.Instance.SupportTileSystem = supportTS;
			TileSystemManager.Instance.BridgeTileSystem = bridgeTS;
			TileSystemManager.Instance.FogOfWarTileSystem = fowTS;
			
			mineGO.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);	
			// The background layer sits 0.5 units farther along z, so it stays behind the other
			// layers at the same x and y.
			backgroundGO.transform.localPosition = new Vector3(0.0f,0.0f,0.5f);	
			supportGO.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			bridgeGO.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			fowGO.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			
			// Every layer uses 1-unit tiles with size_y rows and size_x columns, matching the
			// row-then-column indexing used throughout.
			mineTS.CreateSystem(1.0f,1.0f,1.0f,size_y,size_x,30,30);
			backgroundTS.CreateSystem(1.0f,1.0f,1.0f,size_y,size_x,30,30);
			supportTS.CreateSystem(1.0f,1.0f,1.0f,size_y,size_x,30,30);
			bridgeTS.CreateSystem(1.0f,1.0f,1.0f,size_y,size_x,30,30);
			fowTS.CreateSystem(1.0f,1.0f,1.0f,size_y,size_x,30,30);
			
			// The mine, support, bridge and fog layers are flagged here. The background layer is
			// not.
			mineTS.MarkProceduralDynamic = true;
			supportTS.MarkProceduralDynamic = true;
			bridgeTS.MarkProceduralDynamic = true;
			fowTS.MarkProceduralDynamic = true;
			
			// Starts at 1 for Ground0 and adds one for each enabled tier, so the divisor splits
			// the rows below groundLevel evenly among all present tiers.
			int numberOfCrustLvlsEnabled = 1;
			if (crustLevel1Enabled)
				numberOfCrustLvlsEnabled++;
			if (crustLevel2Enabled)
				numberOfCrustLvlsEnabled++;
			if (crustLevel3Enabled)
				numberOfCrustLvlsEnabled++;
			
			// Example: size_y 128, groundLevel 40, all three enabled gives 4 tiers, a divisor of
			// 88/4 = 22, and tops at rows 62, 84 and 106.
			crustDivisor = (size_y - groundLevel)/numberOfCrustLvlsEnabled;
			crustLevel1 = groundLevel + crustDivisor;
			crustLevel2 = groundLevel + (crustDivisor*2);
			crustLevel3 = groundLevel + (crustDivisor*3);
			
			crustlvl[0] = crustLevel1;
			crustlvl[1] = crustLevel2;
			crustlvl[2] = crustLevel3;
			
			// Disabled tiers keep size_y. The enabled ones then take the computed tops in order,
			// so the tiers stay evenly spaced even when one is skipped.
			crustLevel1 = size_y;
			crustLevel2 = size_y;
			crustLevel3 = size_y;
			
			int index2 = 0;
			// Example: only tier 2 enabled gives 2 tiers and a divisor of 44. crustLevel2 takes
			// crustlvl[0] = 84, while crustLevel1 and crustLevel3 stay at 128.
			if (crustLevel1Enabled) { crustLevel1 = crustlvl[index2]; index2++; } 
			if (crustLevel2Enabled) { crustLevel2 = crustlvl[index2]; index2++; }
			if (crustLevel3Enabled) { crustLevel3 = crustlvl[index2]; index2++; }
			
			// crustlvl is refilled with only the enabled tops, packed from index 0. That lets
			// ground0_bottom and the band logic below read the next boundary without caring which
			// tiers exist.
			crustlvl[0] = 0;
			crustlvl[1] = 0;
			crustlvl[2] = 0;
			
			index2 = 0;
			if (crustLevel1Enabled) { crustlvl[index2] = crustLevel1; index2++; } 
			if (crustLevel2Enabled) { crustlvl[index2] = crustLevel2; index2++; }
			if (crustLevel3Enabled) { crustlvl[index2] = crustLevel3; index2++; }
			
			ground0_bottom = crustlvl[0];
			
			// Each enabled tier runs from its top to the next enabled tier's top. The deepest one
			// ends at the bottom boundary. In the tier 2 only example, Ground2 covers rows 84 to
			// 123.
			if (crustLevel1Enabled && crustLevel2Enabled && crustLevel3Enabled) {
				ground1_top = crustlvl[0];
				ground1_bottom = crustlvl[1];
				ground2_top = crustlvl[1];
				ground2_bottom = crustlvl[2];
				ground3_top = crustlvl[2];
				ground3_bottom = size_y - boundaryWidth_btm;
			}
			else if (crustLevel1Enabled && crustLevel2Enabled && !crustLevel3Enabled){
				ground1_top = crustlvl[0];
				ground1_bottom = crustlvl[1];
				ground2_top = crustlvl[1];
				ground2_bottom = size_y - boundaryWidth_btm;
			}
			else if (crustLevel1Enabled && !crustLevel2Enabled && crustLevel3Enabled){
				ground1_top = crustlvl[0];
				ground1_bottom = crustlvl[1];
				ground3_top = crustlvl[1];
				ground3_bottom = size_y - boundaryWidth_btm;
			}
			else if (crustLevel1Enabled && !crustLevel2Enabled && !crustLevel3Enabled){
				ground1_top = crustlvl[0];
				ground1_bottom = size_y - boundaryWidth_btm;
			}
			else if (!crustLevel1Enabled && crustLevel2Enabled && crustLevel3Enabled){
				ground2_top = crustlvl[0];
				ground2_bottom = crustlvl[1];
				ground3_top = crustlvl[1];
				ground3_bottom = size_y - boundaryWidth_btm;
			}
			else if (!crustLevel1Enabled && crustLevel2Enabled && !crustLevel3Enabled){
				ground2_top = crustlvl[0];
				ground2_bottom = size_y - boundaryWidth_btm;
			}
			else if (!crustLevel1Enabled && !crustLevel2Enabled && crustLevel3Enabled){
				ground3_top = crustlvl[0];
				ground3_bottom = size_y - boundaryWidth_btm;
			}
			else if (!crustLevel1Enabled && !crustLevel2Enabled && !crustLevel3Enabled){
				// With no tiers, Ground0 reaches all the way to the bottom boundary.
				ground0_bottom = size_y - boundaryWidth_btm;
			}

			// While the global save has no unlocked tag and this is level 0, the start is always
			// LEFT. Otherwise Random.Range(0,3) with int bounds picks one of the first three enum
			// values.
			if (!ES2.Exists("global.dat?tag=unlocked") && (int)LevelManager.Instance.currentLevel == 0) {
				startLocation = MineGenStartArea.LEFT;
			} else {
				startLocation = (MineGenStartArea)Random.Range(0,3);
			}
		}
	}

	/// <summary>
	/// Fetches MineManager and its serializer first, because populateLockBoundary later reads mm
	/// while GenerateMine runs.
	/// </summary>
	void Start() {
		mm = MineManager.Instance;
		tileMapSerializer = mm.tileMapSerializer;

		if (!loading) {
			loading = true;

			if (!LevelManager.Instance.tutorialLevel && !LevelManager.Instance.challengeLevel) {
				// The save key combines the slot and the level number. For example, slot 2 on
				// level 1 becomes SG2L1.dat.
				string tagLSSave = "SG" + LevelManager.Instance.saveSlot + "L" + (int)LevelManager.Instance.currentLevel + ".dat";
				// With no save under that key, a new mine is generated. Otherwise the serializer's
				// coroutine loads the saved tile systems.
				if (!ES2.Exists(tagLSSave)) {	//for new games
					// ANALYTICS TRACKING - Playing Normal Level
					Dictionary<string, object> levelStarted = new Dictionary<string, object> {
						{"level",LevelManager.Instance.currentLevel.ToString()},
						{"slot",LevelManager.Instance.saveSlot},
						{"newOrLoad", "new"},
						{"moneyInMine",totalMoneyInMine}
					};

					// Sends a Unity Analytics custom event recording level, slot, new or load, and
					// the money estimate.
					Analytics.CustomEvent("LevelSceneLoaded", levelStarted);

					StartCoroutine(GenerateMine());
				} else {						//for loading games
					// ANALYTICS TRACKING - Playing Normal Level

					Dictionary<string, object> levelStarted = new Dictionary<string, object> {
						{"level",LevelManager.Instance.currentLevel.ToString()},
						{"slot",LevelManager.Instance.saveSlot},
						{"newOrLoad", "load"},
						{"moneyInMine",0}
					};
					Analytics.CustomEvent("LevelSceneLoaded", levelStarted);

					StartCoroutine(tileMapSerializer.LoadTileSystems(LevelManager.Instance.saveSlot, (int)LevelManager.Instance.currentLevel));
				}
			} else if (LevelManager.Instance.tutorialLevel){
				// Tutorial layers come prebuilt from prefabs instead of being created in Awake.
				// The same parenting, manager registration and z offsets follow.
				mineGO = (GameObject)Instantiate(tutorialLevelPrefabs.mineTileSystemPrefab);
				backgroundGO = (GameObject)Instantiate(tutorialLevelPrefabs.backgroundTileSystemPrefab);
				supportGO = (GameObject)Instantiate (tutorialLevelPrefabs.supportTileSystemPrefab);
				bridgeGO =(GameObject)Instantiate(tutorialLevelPrefabs.bridgeTileSystemPrefab);
				fowGO = (GameObject)Instantiate (tutorialLevelPrefabs.fowTileSystemPrefab);

				// Replaces the field's prefab reference with the spawned copy.
				tutorialGUI = (GameObject)Instantiate(tutorialGUI);
				
				mineGO.transform.parent = TileSystemManager.Instance.transform;
				backgroundGO.transform.parent = TileSystemManager.Instance.transform;
				supportGO.transform.parent = TileSystemManager.Instance.transform;
				bridgeGO.transform.parent = TileSystemManager.Instance.transform;
				fowGO.transform.parent = TileSystemManager.Instance.transform;
				
				mineTS = mineGO.GetComponent<Rotorz.Tile.TileSystem>();
				backgroundTS = backgroundGO.GetComponent<Rotorz.Tile.TileSystem>();
				supportTS = supportGO.GetComponent<Rotorz.Tile.TileSystem>();
				bridgeTS = bridgeGO.GetComponent<Rotorz.Tile.TileSystem>();
				fowTS = fowGO.GetComponent<Rotorz.Tile.TileSystem>();
				
				TileSystemManager.Instance.MineTileSystem = mineTS;
				TileSystemManager.Instance.BackgroundTileSystem = backgroundTS;
				TileSystemManager.Instance.SupportTileSystem = supportTS;
				TileSystemManager.Instance.BridgeTileSystem = bridgeTS;
				TileSystemManager.Instance.FogOfWarTileSystem = fowTS;
				
				mineGO.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);	
				backgroundGO.transform.localPosition = new Vector3(0.0f,0.0f,0.5f);	
				supportGO.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				bridgeGO.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				fowGO.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				
				// The tutorial map needs no generation, so it is marked loaded right away.
				MineManager.Instance.MapLoaded = true;

				Dictionary<string, object> levelStarted = new Dictionary<string, object> {
					{"started",true},
					{"droppedOut",false},
					{"appClosed",false},
					{"completed",false}
				};

				
				Analytics.CustomEvent("Tutorial", levelStarted);
			} else if (LevelManager.Instance.challengeLevel){
			}
			
		}
	}
	
	void Update () {
		
	}

	[ContextMenu("Execute")]
	public IEnumerator GenerateMine() {
		
		float fullStartTime = Time.realtimeSinceStartup;
		yield return new WaitForSeconds(0.2f);
		
		// Reads the layers back from the manager, so Awake must already have registered them.
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		TileSystem bkgTileSystem = TileSystemManager.Instance.BackgroundTileSystem;
		TileSystem fowTileSystem = TileSystemManager.Instance.FogOfWarTileSystem;
		
		// Only the mine, background and fog layers are bulk edited. populateLockBoundary refreshes
		// the bridge layer itself.
		mineTileSystem.BeginBulkEdit();
		bkgTileSystem.BeginBulkEdit();
		fowTileSystem.BeginBulkEdit();
		
		float startTime = Time.realtimeSinceStartup;
		Debug.Log("Start Time: "+startTime);	
		
		// Paints every cell of the grid, including full rectangular tier bands, which the
		// following steps then reshape.
		populateBoundaries();
		
		float elapsedTime = Time.realtimeSinceStartup - startTime;
		
		Debug.Log("Boundary Time: "+elapsedTime);
		
		yield return new WaitForSeconds(0.2f);
		
		// Each enabled tier gets a wavy top edge pushed up from its flat band.
		if (crustLevel1Enabled){
			startTime = Time.realtimeSinceStartup;
			GenerateLvlNoise(TileType_ENUM.Ground1,size_x-boundaryWidth_sides, noiseHeight, crustLevel1);
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Level 1 Time: "+elapsedTime);	
		}
		
		if (crustLevel2Enabled){
			startTime = Time.realtimeSinceStartup;
			GenerateLvlNoise(TileType_ENUM.Ground2,size_x-boundaryWidth_sides, noiseHeight, crustLevel2);
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Level 2 Time: "+elapsedTime);	
		}
		
		if (crustLevel3Enabled){
			startTime = Time.realtimeSinceStartup;
			GenerateLvlNoise(TileType_ENUM.Ground3,size_x-boundaryWidth_sides, noiseHeight, crustLevel3);
			elapsedTime = Time.realtimeSinceStartup - startTime;
			Debug.Log("Level 3 Time: "+elapsedTime);	
		}
		
		startTime = Time.realtimeSinceStartup;
		
		// Surface shaping also places the elevator, the landing platform and the start buildings
		// for the chosen side.
		switch(startLocation){
		case MineGenStartArea.RIGHT:
			GenerateSurfaceNoise_Right(size_x-boundaryWidth_sides, noiseHeight);
			break;
		case MineGenStartArea.MIDDLE:
			GenerateSurfaceNoise_Middle(size_x-boundaryWidth_sides, noiseHeight);
			break;
		case MineGenStartArea.LEFT:
		default:
			GenerateSurfaceNoise_Left(size_x-boundaryWidth_sides, noiseHeight);
			break;
		}
		
		elapsedTime = Time.realtimeSinceStartup - startTime;
		Debug.Log("Surface Time: "+elapsedTime);	
		
		startTime = Time.realtimeSinceStartup;
		// Chasms only start on ground tiles and erase downward, so running them before stones and
		// ores keeps those out of the shafts.
		populateChasm(chasmDensity);
		elapsedTime = Time.realtimeSinceStartup - startTime;
		Debug.Log("Chasm Time: "+elapsedTime);	
		
		startTime = Time.realtimeSinceStartup;
		populateStone(TileType_ENUM.StoneFall,stoneFallDensity);
		populateStone(TileType_ENUM.StoneNoFall,stoneNoFallDensity);
		elapsedTime = Time.realtimeSinceStartup - startTime;
		Debug.Log("Stone Time: "+elapsedTime);	
		
		startTime = Time.realtimeSinceStartup;
		// Each ore is restricted to tiles of its tier's ground type, so disabled tiers are simply
		// not called.
		populateOre(TileOre_ENUM.Iron,ironDensity,TileType_ENUM.Ground0);
		populateOre(TileOre_ENUM.Lead,leadDensity,TileType_ENUM.Ground0);
		populateOre(TileOre_ENUM.Copper,copperDensity,TileType_ENUM.Ground0);
		populateOre(TileOre_ENUM.Amethyst,amethystDensity,TileType_ENUM.Ground0);
		
		if (crustLevel1Enabled) {
			populateOre(TileOre_ENUM.Nickel,nickelDensity,TileType_ENUM.Ground1);
			populateOre(TileOre_ENUM.Cobalt,cobaltDensity,TileType_ENUM.Ground1);
			populateOre(TileOre_ENUM.Silver,silverDensity,TileType_ENUM.Ground1);
			populateOre(TileOre_ENUM.Garnet,garnetDensity,TileType_ENUM.Ground1);
			populateOre(TileOre_ENUM.Topaz,topazDensity,TileType_ENUM.Ground1);
		}
		
		if (crustLevel2Enabled) {
			populateOre(TileOre_ENUM.Gold,goldDensity,TileType_ENUM.Ground2);
			populateOre(TileOre_ENUM.Sapphire,sapphireDensity,TileType_ENUM.Ground2);
			populateOre(TileOre_ENUM.Ruby,rubyDensity,TileType_ENUM.Ground2);
			populateOre(TileOre_ENUM.Emerald,emeraldDensity,TileType_ENUM.Ground2);
		}
		
		if (crustLevel3Enabled) {
			populateOre(TileOre_ENUM.Platinum,platinumDensity,TileType_ENUM.Ground3);
			populateOre(TileOre_ENUM.Uranium,uraniumDensity,TileType_ENUM.Ground3);
			populateOre(TileOre_ENUM.Diamond,diamondDensity,TileType_ENUM.Ground3);
			populateOre(TileOre_ENUM.Bones,bonesDensity,TileType_ENUM.Ground3);
			populateOre(TileOre_ENUM.Fossil,fossilDensity,TileType_ENUM.Ground3);
		}
		
		// _Invalid means any ground tile anywhere between the top and bottom boundaries.
		populateOre(TileOre_ENUM.Map, mapDensity, TileType_ENUM._Invalid);
		populateOre(TileOre_ENUM.Artifact, artifactDensity, TileType_ENUM._Invalid);
		populateOre(TileOre_ENUM.Collectible, collectibleDensity, TileType_ENUM._Invalid);
		populateOre(TileOre_ENUM.Box, boxDensity, TileType_ENUM._Invalid);
		
		elapsedTime = Time.realtimeSinceStartup - startTime;
		Debug.Log("Ore Time: "+elapsedTime);	
		
		
		yield return new WaitForSeconds(0.2f);
		
		// Same trial condition as in Awake and populateOre. The lock line is painted only when it
		// holds.
		if (!ES2.Exists("global.dat?tag=unlocked") && (int)LevelManager.Instance.currentLevel == 0) {
			populateLockBoundary();
		}
		
		startTime = Time.realtimeSinceStartup;
		
		// Refreshes with PreservePaintedFlags so tile UserFlags set by the brushes are kept.
		mineTileSystem.RefreshAllTiles(RefreshFlags.PreservePaintedFlags);
		
		yield return new WaitForSeconds(0.2f);
		
		bkgTileSystem.RefreshAllTiles(RefreshFlags.PreservePaintedFlags);
		fowTileSystem.RefreshAllTiles(RefreshFlags.PreservePaintedFlags);
		
		elapsedTime = Time.realtimeSinceStartup - startTime;
		
		Debug.Log("Refresh Time: "+elapsedTime);
		
		yield return new WaitForSeconds(0.2f);
		
		startTime = Time.realtimeSinceStartup;
		
		// Bulk edits end only after the refreshes. MapLoaded is set last, once all layers are
		// finished.
		mineTileSystem.EndBulkEdit();
		bkgTileSystem.EndBulkEdit();
		fowTileSystem.EndBulkEdit();
		
		elapsedTime = Time.realtimeSinceStartup - startTime;
		
		Debug.Log("End Bulk Edit Time: "+elapsedTime);
		
		yield return new WaitForSeconds(0.2f);
		MineManager.Instance.MapLoaded = true;
		
		float fullElapsedTime = Time.realtimeSinceStartup - fullStartTime;
		
		Debug.Log("Total Mine Gen Time: "+fullElapsedTime);
	}
	
	/// <summary>
	/// Places density ore tiles at random cells whose existing tile matches the requested ground,
	/// by repeated sampling. Only successful paints count, so a density of zero or less paints
	/// nothing.
	/// </summary>
	private void populateOre(TileOre_ENUM ore, int density, TileType_ENUM ground) {
		
		//========= MINE SYSTEM =========
		
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		
		int rowMin = boundaryWidth_top;
		int rowMax = size_y - boundaryWidth_btm;
		
		
		// Each tier's band is padded by noiseHeight, because GenerateLvlNoise moves tier edges up
		// to about that many rows. The type check below then rejects cells of the wrong tier.
		if (ground == TileType_ENUM.Ground0) {
			rowMin = boundaryWidth_top;
			rowMax = crustLevel1 + noiseHeight;
			
		} else if (ground == TileType_ENUM.Ground1){
			rowMin = crustLevel1 - noiseHeight;
			rowMax = crustLevel2 + noiseHeight;
		} else if (ground == TileType_ENUM.Ground2){
			rowMin = crustLevel2 - noiseHeight;
			rowMax = crustLevel3 + noiseHeight;
		} else if (ground == TileType_ENUM.Ground3){
			rowMin = crustLevel3 - noiseHeight;
			rowMax = size_y - boundaryWidth_btm;
		}  else if (ground == TileType_ENUM._Invalid){
			rowMin = boundaryWidth_top;
			rowMax = size_y - boundaryWidth_btm;
		}
		
		// Only rowMax is clamped. It keeps sampling above the bottom boundary even when a disabled
		// tier left crustLevel at size_y. For example, Ground0 with tier 1 disabled gives 128 +
		// 20, clamped to 124.
		rowMax = Mathf.Clamp(rowMax, boundaryWidth_top, size_y - boundaryWidth_btm);
		
		
		
		// Random.Range with int bounds excludes the maximum, so rows run from rowMin to rowMax - 1
		// and columns stay clear of both side walls.
		while (density > 0) {
			int randrow = Random.Range(rowMin, rowMax);
			int randcol = Random.Range(boundaryWidth_sides,size_x - boundaryWidth_sides);
			bool oreOK = true;


			TileData td = TileSystemManager.Instance.MineTileSystem.GetTile(randrow, randcol);
			
			if (td != null) {
				// A named ground requires that exact tile type. _Invalid accepts any ground type.
				if (((ground != TileType_ENUM._Invalid && TileFlags.GetTileType(td.UserFlags) == ground) 
				    || (ground == TileType_ENUM._Invalid && TileFlags.TileIsGround(td.UserFlags)))) {
	
					// In the locked trial, artifacts must lie below trialBoundsRow. A rejected
					// sample does not reduce density, so sampling continues.
					if (ore == TileOre_ENUM.Artifact && !ES2.Exists("global.dat?tag=unlocked") && (int)LevelManager.Instance.currentLevel == 0 && randrow <= trialBoundsRow) {
						oreOK = false;
					}
					if (oreOK) {
						ore_brushes[(int)ore][0].Paint(mineTileSystem, randrow, randcol);
						density--;
						if (ore == TileOre_ENUM.Artifact) {
							// Records the artifact's world position, so MineManager knows every
							// artifact location without scanning the grid.
							MineManager.Instance.artifactLocationList.Add(mineTileSystem.WorldPositionFromTileIndex(randrow, randcol, true));
						}
					}
				} 
			}
		}
		
		
	}
	
	/// <summary>
	/// Scatters density stones on random ground cells anywhere between the top and bottom
	/// boundaries, by the same repeated sampling as populateOre.
	/// </summary>
	private void populateStone(TileType_ENUM stone, int density) {
		
		//========= MINE SYSTEM =========
		
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		
		int rowMin = boundaryWidth_top;
		int rowMax = size_y - boundaryWidth_btm;
		
		while (density > 0) {
			int randrow = Random.Range(rowMin, rowMax);
			int randcol = Random.Range(boundaryWidth_sides,size_x - boundaryWidth_sides);
			
			TileData td = TileSystemManager.Instance.MineTileSystem.GetTile(randrow, randcol);
			
			if (td != null) {
				if (TileFlags.TileIsGround(td.UserFlags)) {
					if (randrow != groundLevel - 2) { //So boulders can't stop elevators
						mine_brushes[(int)stone][0].Paint(mineTileSystem, randrow, randcol);
						density--;
					}
				} 
			}
			
		}
		
	}
	
	/// <summary>
	/// Cuts density vertical shafts. Each starts on a ground cell and erases depth tiles straight
	/// down. The start cell is the only one checked for ground.
	/// </summary>
	private void populateChasm(int density) {
		
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		
		// Starts lie below the surface by at least boundaryWidth_top rows. rowMax leaves
		// chasmDepthMax rows of room. Example: 128 - 4 - 15 = 109, so the deepest start is 108,
		// and with depth at most 14 the erase ends at row 121, above the bottom boundary at 124.
		int rowMin = boundaryWidth_top + groundLevel;
		int rowMax = size_y - boundaryWidth_btm - chasmDepthMax;
		
		while (density > 0) {
			int randrow = Random.Range(rowMin, rowMax);
			int randcol = Random.Range(boundaryWidth_sides,size_x - boundaryWidth_sides);
			
			// The int Random.Range excludes the maximum, so depths run from chasmDepthMin to
			// chasmDepthMax - 1.
			int depth = Random.Range(chasmDepthMin,chasmDepthMax);
			
			TileData td = TileSystemManager.Instance.MineTileSystem.GetTile(randrow, randcol);
			
			if (td != null) {
				if (TileFlags.TileIsGround(td.UserFlags)) {
					
					
					while (depth > 0) {
						TileData tdd = mineTileSystem.GetTile(randrow, randcol);
						if (tdd != null) {
							mineTileSystem.EraseTile(randrow, randcol);
							// Clears the flags on the fetched TileData object as well as erasing
							// the tile from the layer.
							tdd.UserFlags = 0;
						}
						randrow++;
						depth--;
					}
					
					
					density--;
				} 
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Shapes the surface for a left-side start. It clears a flat landing area next to the left
	/// wall, draws Perlin hills from there to the right wall, picks an edge piece for each column
	/// from its neighbours, then places the platform, elevator shaft and start buildings.
	/// </summary>
	private void GenerateSurfaceNoise_Left(int levelWidth, int levelHeight) {
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		TileSystem bkgTileSystem = TileSystemManager.Instance.BackgroundTileSystem;
		TileSystem fowTileSystem = TileSystemManager.Instance.FogOfWarTileSystem;
		
		float randomSeed = Random.Range(0.0f, 0.25f);
		
		int min = groundLevel;
		
		// min is the row where the hill fill stops. It is groundLevel unless the boundaries force
		// it lower.
		min = Mathf.Clamp(min,boundaryWidth_top,size_y - boundaryWidth_btm);
		
		
		
		
		
		// Create a clean landing area
		for (int x=boundaryWidth_sides-1; x < startAreaWidth + boundaryWidth_sides; x++) {
			
			// Clears fog on the landing strip, from one column inside the left wall to the end of
			// the start area, on the surface row and the row above it.
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(groundLevel - 1 , x);
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(groundLevel, x);
		}
		
		List<TileIndex> surfaceList = new List<TileIndex>();
		
		// Hills span from the end of the landing area to levelWidth, which is size_x -
		// boundaryWidth_sides and so the inner edge of the right wall.
		for (int x = startAreaWidth + boundaryWidth_sides; x < levelWidth; x++) {
			
			// Sampling starts at 0 at the first hill column, so the hill profile is measured from
			// the landing area. randomSeed picks a different slice of the noise on each run.
			float noise = Mathf.PerlinNoise((((float)(x-(startAreaWidth + boundaryWidth_sides)) / (float)levelHeight)), randomSeed);
			
			// Height in rows above the surface line. Example: levelHeight 20 and noise 0.6 give 12
			// - 2 = 10, so row = -10 + 1 = -9, and with groundLevel 40 the row is 31.
			int row = -(int)(noise * levelHeight - 2) + 1;
			
			
			row += groundLevel;
			
			// Slopes are capped at one row per column toward both ends. Example: at the first hill
			// column (23 with defaults) a height of 9 exceeds 0 + 1, so the row becomes 39. The
			// hill therefore meets the landing area and the right wall at surface height.
			if (groundLevel - row > levelWidth - x){
				row = groundLevel - (levelWidth - x);
			}
			
			else if (groundLevel - row > x - (startAreaWidth + boundaryWidth_sides) + 1){
				row = groundLevel - ( x - (startAreaWidth + boundaryWidth_sides) + 1);
			}
			
			// The marker row is always above groundLevel, so every column gets at least one
			// surface tile at row + 1.
			if (row >= groundLevel) {
				row = groundLevel - 1;
			}
			
			surfaceList.Add (new TileIndex(row,x));
			
			int underside;
			
			// Clears fog around the marker row and paints the hill top one row below it. Each row
			// from there down to groundLevel is then filled with Ground0, background and fog.
			if (row != groundLevel) {
				
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row-1,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row+1,x);
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, row+1, x);
				underside = row + 1;
				
			} else {		
				
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row-1,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row,x);
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, row, x);
				underside = row;
				
			}
			
			for (int y = underside+1; y < min; y++) {
				
				mine_brushes[(int)TileType_ENUM.Ground0][0].Paint(mineTileSystem, y, x);
				background_brushes[0][0].Paint(bkgTileSystem, y, x);
				// Background is painted at y - 1 too, so it reaches the row just above the filled
				// ground.
				background_brushes[0][0].Paint(bkgTileSystem, y-1, x);
				fow_brush.Paint(fowTileSystem, y, x);
				
			}
			
			
		}
		
		// Second pass over the surface markers, left to right, to pick each column's top piece
		// from its neighbours' heights. Smaller rows are higher.
		for (int i = 0; i < surfaceList.Count; i++) {
			
			bool rt;
			bool lt;
			bool isFinal;
			
			// rt is true when the next column's surface is higher, so terrain rises to the right.
			// The last column never sets rt.
			if (i < surfaceList.Count - 1 && surfaceList[i].row > surfaceList[i+1].row) {
				rt = true;
			} else { rt = false;}
			
			
			// lt is true when the previous column's surface is higher. Together with rt this means
			// a one-column dip, which gets filled with plain surface.
			if (i != 0 && surfaceList[i].row > surfaceList[i-1].row){
				lt = true;
			} else { lt = false; }
			
			// isFinal is true when the next column is level with or lower than this one. Such
			// columns with no rising neighbour repaint a plain surface tile at row + 1.
			if (i < surfaceList.Count - 1 && (surfaceList[i].row == surfaceList[i+1].row || surfaceList[i].row < surfaceList[i+1].row)) {
				
				isFinal = true;
			} else { isFinal = false;}
			
			
			if (rt == true && lt == true) {
				
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, surfaceList[i]); //Dirt Block
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i]);
				
			} else if (rt == true && lt == false) {		//TOP LEFT
				
				fow_brush.Paint(fowTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				mine_brushes[(int)TileType_ENUM.MountainEdgeLeft][0].Paint(mineTileSystem, surfaceList[i]);
				background_brushes[0][1].Paint(bkgTileSystem, surfaceList[i]);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				
			} else if (lt == true && rt == false) {					// TOP RIGHT
				
				fow_brush.Paint(fowTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				mine_brushes[(int)TileType_ENUM.MountainEdgeRight][0].Paint(mineTileSystem, surfaceList[i]);
				background_brushes[0][2].Paint(bkgTileSystem, surfaceList[i]);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				
			} else if (isFinal == true) {
				
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, surfaceList[i].row+1, surfaceList[i].column);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row+1, surfaceList[i].column);
			}
			
		}
		
		// Platform on the surface row using surface brush variant 4, from one column inside the
		// wall to two columns before the landing area ends.
		for (int i = boundaryWidth_sides + 1; i < startAreaWidth + boundaryWidth_sides - 1; i++) {
			mine_brushes[(int)TileType_ENUM.GroundSurface][4].Paint(mineTileSystem, groundLevel, i);
		}
		
		// Clears the startElevatorOffset columns between the landing area and the shaft on the row
		// above the surface, in both the mine and fog layers.
		for (int i = startAreaWidth + boundaryWidth_sides; i < startAreaWidth + boundaryWidth_sides + startElevatorOffset; i++) {
			TileData tdd = mineTileSystem.GetTile(groundLevel - 1, i);
			
			if (tdd != null) {
				mineTileSystem.EraseTile(groundLevel - 1, i);
				tdd.UserFlags = 0;
			}
			
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(groundLevel-1 , i);
		}
		
		// Elevator shaft of 12 tiles from the row above the surface down to groundLevel + 10, at
		// column 31 with defaults, with fog cleared along it.
		for (int i = groundLevel - 1; i <  groundLevel + 11; i++) {
			MineManager.Instance.item_brushes[(int)TileItem_ENUM.Elevator][0].Paint(mineTileSystem, i, startAreaWidth + boundaryWidth_sides + startElevatorOffset);
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(i , startAreaWidth + boundaryWidth_sides + startElevatorOffset);
		}
		
		// Three falling stones directly beneath the shaft bottom, on the shaft column and the
		// columns on either side.
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundLevel + 11, startAreaWidth + boundaryWidth_sides + startElevatorOffset);
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundLevel + 11, startAreaWidth + boundaryWidth_sides + startElevatorOffset - 1);
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundLevel + 11, startAreaWidth + boundaryWidth_sides + startElevatorOffset + 1);
		
		background_brushes[0][1].Paint(bkgTileSystem, groundLevel - 1, startAreaWidth + boundaryWidth_sides);
		
		// Start buildings on the row above the surface at 3 to 11 columns from the wall. With
		// defaults: rocket 13, respawn 15, store 17, fuel 19 and O2 21.
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Rocket][0].Paint(mineTileSystem, groundLevel - 1, boundaryWidth_sides + 3);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Respawn][0].Paint(mineTileSystem, groundLevel - 1, boundaryWidth_sides + 5);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Store][0].Paint(mineTileSystem, groundLevel - 1, boundaryWidth_sides + 7);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.O2Station][0].Paint(mineTileSystem, groundLevel - 1, boundaryWidth_sides + 11);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.FuelStation][0].Paint(mineTileSystem, groundLevel - 1, boundaryWidth_sides + 9);
		
	}
	
	/// <summary>
	/// Mirror of the left layout. The landing area sits against the right wall, hills run from the
	/// left wall to the landing area, and the shaft lies left of the landing area.
	/// </summary>
	private void GenerateSurfaceNoise_Right(int levelWidth, int levelHeight) {
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		TileSystem bkgTileSystem = TileSystemManager.Instance.BackgroundTileSystem;
		TileSystem fowTileSystem = TileSystemManager.Instance.FogOfWarTileSystem;
		
		float randomSeed = Random.Range(0.0f, 0.25f);
		
		int min = groundLevel;
		
		min = Mathf.Clamp(min,boundaryWidth_top,size_y - boundaryWidth_btm);
		
		
		//Create a clean landing area
		for (int x=levelWidth-1; x > levelWidth - startAreaWidth - 1 ; x--) {
			
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(groundLevel - 1 , x);
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(groundLevel, x);
		}
		
		List<TileIndex> surfaceList = new List<TileIndex>();
		
		for (int x = boundaryWidth_sides; x < levelWidth - startAreaWidth ; x++) {
			
			// Unlike the left layout, noise is sampled at the absolute column, so the hills start
			// from whatever value the noise has at the wall.
			float noise = Mathf.PerlinNoise(((float)x / (float)levelHeight), randomSeed);
			
			int row = -(int)(noise * levelHeight - 2) + 1;
			
			row += groundLevel;
			
			// Caps slopes at one row per column toward the landing area and toward the left wall.
			// Both ends of the hills therefore meet surface height.
			if (groundLevel - row > levelWidth - startAreaWidth - x){
				row = groundLevel - (levelWidth - startAreaWidth - x);
			}
			
			else if (groundLevel - row > x - boundaryWidth_sides + 1){
				row = groundLevel - (x - boundaryWidth_sides + 1);
			}
			
			if (row >= groundLevel) {
				row = groundLevel - 1;
			}
			
			surfaceList.Add (new TileIndex(row,x));
			
			int underside;
			
			if (row != groundLevel){
				
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row-1,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row+1,x);
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, row+1, x);
				underside = row + 1;
				
			} else {		
				
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row-1,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row,x);
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, row, x);
				underside = row;
				
			}
			
			for (int y = underside+1; y < min; y++) {
				
				mine_brushes[(int)TileType_ENUM.Ground0][0].Paint(mineTileSystem, y, x);
				background_brushes[0][0].Paint(bkgTileSystem, y, x);
				background_brushes[0][0].Paint(bkgTileSystem, y-1, x);
				fow_brush.Paint(fowTileSystem, y, x);
				
			}
			
			
		}
		
		for (int i = 0; i < surfaceList.Count; i++) {
			
			bool rt = false;
			bool lt = false;
			bool isFinal = false;
			
			if (i < surfaceList.Count - 1 && surfaceList[i].row > surfaceList[i+1].row)
				rt = true;
			else 
				rt = false;
			
			
			if (i != 0 && surfaceList[i].row > surfaceList[i-1].row)
				lt = true;
			else
				lt = false;
			
			if (i < surfaceList.Count - 1 && (surfaceList[i].row == surfaceList[i+1].row || surfaceList[i].row < surfaceList[i+1].row)) 
				isFinal = true;
			else
				isFinal = false;
			
			
			if (rt == true && lt == true) {
				
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, surfaceList[i]); //Dirt Block
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i]);
				
			} else if (rt == true && lt == false) {		//TOP LEFT
				
				fow_brush.Paint(fowTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				mine_brushes[(int)TileType_ENUM.MountainEdgeLeft][0].Paint(mineTileSystem, surfaceList[i]);
				background_brushes[0][1].Paint(bkgTileSystem, surfaceList[i]);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				
			} else if (lt == true && rt == false) {					// TOP RIGHT
				
				fow_brush.Paint(fowTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				mine_brushes[(int)TileType_ENUM.MountainEdgeRight][0].Paint(mineTileSystem, surfaceList[i]);
				background_brushes[0][2].Paint(bkgTileSystem, surfaceList[i]);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				
			} else if (isFinal == true) {
				
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, surfaceList[i].row+1, surfaceList[i].column);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row+1, surfaceList[i].column);
			}
			
		}
		
		// Platform from two columns inside levelWidth leftward, stopping one column short of the
		// landing area's left edge.
		for (int i = levelWidth - 2; i > levelWidth - startAreaWidth; i--) {
			mine_brushes[(int)TileType_ENUM.GroundSurface][4].Paint(mineTileSystem, groundLevel, i);
		}
		
		// Clears the columns between the landing area and the shaft on the row above the surface.
		for (int i = levelWidth - startAreaWidth; i > levelWidth - (startAreaWidth + startElevatorOffset) ; i--) {
			
			TileData tdd = mineTileSystem.GetTile(groundLevel - 1, i);
			
			if (tdd != null) {
				mineTileSystem.EraseTile(groundLevel - 1, i);
				tdd.UserFlags = 0;
			}
			
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(groundLevel-1 , i);
		}
		
		for (int i = groundLevel - 1; i <  groundLevel + 11; i++) {
			// The shaft column is levelWidth - (startAreaWidth + startElevatorOffset). With
			// defaults that is 118 - 21 = 97.
			MineManager.Instance.item_brushes[(int)TileItem_ENUM.Elevator][0].Paint(mineTileSystem, i, levelWidth - (startAreaWidth + startElevatorOffset));
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(i , levelWidth - (startAreaWidth + startElevatorOffset));
		}
		
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundLevel + 11, levelWidth - (startAreaWidth + startElevatorOffset));
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundLevel + 11, levelWidth - (startAreaWidth + startElevatorOffset) - 1);
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundLevel + 11, levelWidth - (startAreaWidth + startElevatorOffset) + 1);
		
		
		background_brushes[0][2].Paint(bkgTileSystem, groundLevel - 1, levelWidth - startAreaWidth - 1);
		
		
		// Buildings are mirrored from the left layout, counted back from levelWidth. With
		// defaults: rocket 114, respawn 112, store 110, fuel 108 and O2 106.
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Rocket][0].Paint(mineTileSystem, groundLevel - 1, levelWidth - 4);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Respawn][0].Paint(mineTileSystem, groundLevel - 1, levelWidth - 6);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Store][0].Paint(mineTileSystem, groundLevel - 1, levelWidth - 8);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.O2Station][0].Paint(mineTileSystem, groundLevel - 1, levelWidth - 12);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.FuelStation][0].Paint(mineTileSystem, groundLevel - 1, levelWidth - 10);
		
	}
	
	/// <summary>
	/// Middle start. Hills cover the whole width except a flat zone around the centre, which holds
	/// the platform and buildings and has the shaft at its left end. The flat zone keeps the height
	/// of the last hill column before it.
	/// </summary>
	private void GenerateSurfaceNoise_Middle(int levelWidth, int levelHeight) {
		
		// Centres the landing area between the walls. With defaults, (118 + 10) * 0.5 - 6.5 = 57.5
		// truncates to 57, giving startMax = 70.
		int startMin = (int)((levelWidth + boundaryWidth_sides) * 0.5f - startAreaWidth * 0.5);
		
		int startMax = startMin + startAreaWidth;
		
		int groundnoiseLevel = groundLevel;
		
		// The shaft sits this many columns left of startMin. The flat zone runs from there to
		// startMax.
		int elevatorOffset = 5;
		
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		TileSystem bkgTileSystem = TileSystemManager.Instance.BackgroundTileSystem;
		TileSystem fowTileSystem = TileSystemManager.Instance.FogOfWarTileSystem;
		
		float randomSeed = Random.Range(0.0f, 0.25f);
		
		randomSeed = 0.1f;
		
		// Carries the last hill height into the flat zone. It starts at groundLevel, which the
		// clamp would never produce for a hill column.
		int previousRow = groundLevel;
		
		int min = groundLevel;
		
		min = Mathf.Clamp(min,boundaryWidth_top,size_y - boundaryWidth_btm);
		
		// Noise sample position. It advances only on hill columns, so the hills on the two sides
		// of the flat zone join without a jump.
		int trackAll = boundaryWidth_sides;
		
		List<TileIndex> surfaceList = new List<TileIndex>();
		
		for (int x = boundaryWidth_sides; x < levelWidth; x++) {
			
			float noise;
			int row = previousRow;
			
			// Hill columns use the same formula and slope caps as the other layouts, measured to
			// levelWidth and the left wall. Flat-zone columns reuse previousRow.
			if (x < startMin - elevatorOffset || x > startMax) {
				
				noise = Mathf.PerlinNoise(((float)trackAll / (float)levelHeight), randomSeed);
				row = -(int)(noise * levelHeight - 2) + 1;
				
				row += groundLevel;
				
				if (groundLevel - row > levelWidth - x){
					row = groundLevel - (levelWidth - x);
				}
				
				else if (groundLevel - row > x - boundaryWidth_sides + 1){
					row = groundLevel - (x - boundaryWidth_sides + 1);
				}
				
				if (row >= groundLevel) {
					row = groundLevel - 1;
				}
				
				previousRow = row;
				
				trackAll++;
				
			} else {
				
				// Remembers the flat zone's marker row. The platform, cleared gap, shaft and
				// buildings below all use it instead of groundLevel.
				groundnoiseLevel = row;
			}
			
			surfaceList.Add (new TileIndex(row,x));
			
			int underside;
			
			if (row != groundLevel) {
				
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row-1,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row+1,x);
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, row+1, x);
				underside = row + 1;
				
			} else {		
				
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row-1,x);
				Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row,x);
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, row, x);
				underside = row;
				
			}
			
			for (int y = underside+1; y < min; y++) {
				
				mine_brushes[(int)TileType_ENUM.Ground0][0].Paint(mineTileSystem, y, x);
				background_brushes[0][0].Paint(bkgTileSystem, y, x);
				background_brushes[0][0].Paint(bkgTileSystem, y-1, x);
				fow_brush.Paint(fowTileSystem, y, x);
				
			}
			
			
		}
		
		for (int i = 0; i < surfaceList.Count; i++) {
			
			bool rt = false;
			bool lt = false;
			bool isFinal = false;
			
			if (i < surfaceList.Count - 1 && surfaceList[i].row > surfaceList[i+1].row)
				rt = true;
			else 
				rt = false;
			
			if (i != 0 && surfaceList[i].row > surfaceList[i-1].row)
				lt = true;
			else
				lt = false;
			
			if (i < surfaceList.Count - 1 && (surfaceList[i].row == surfaceList[i+1].row || surfaceList[i].row < surfaceList[i+1].row)) 
				isFinal = true;
			else
				isFinal = false;
			
			
			if (rt == true && lt == true) {
				
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, surfaceList[i]); //Dirt Block
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i]);
				
			} else if (rt == true && lt == false) {		//TOP LEFT
				
				fow_brush.Paint(fowTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				mine_brushes[(int)TileType_ENUM.MountainEdgeLeft][0].Paint(mineTileSystem, surfaceList[i]);
				background_brushes[0][1].Paint(bkgTileSystem, surfaceList[i]);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				
			} else if (lt == true && rt == false) {					// TOP RIGHT
				
				fow_brush.Paint(fowTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				mine_brushes[(int)TileType_ENUM.MountainEdgeRight][0].Paint(mineTileSystem, surfaceList[i]);
				background_brushes[0][2].Paint(bkgTileSystem, surfaceList[i]);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row + 1, surfaceList[i].column);
				
			} else if (isFinal == true) {
				
				mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, surfaceList[i].row+1, surfaceList[i].column);
				background_brushes[0][0].Paint(bkgTileSystem, surfaceList[i].row+1, surfaceList[i].column);
			}
			
		}
		
		// Platform one row below the flat-zone marker, from startMin + 1 to startMax - 2.
		for (int i = startMin + 1; i < startMax - 1; i++) {
			mine_brushes[(int)TileType_ENUM.GroundSurface][4].Paint(mineTileSystem, groundnoiseLevel + 1, i);
		}
		
		// Clears the five columns from startMin down to startMin - 4 on the marker row, between
		// the platform and the shaft.
		for (int i = startMin; i > startMin - elevatorOffset ; i--) {
			
			TileData tdd = mineTileSystem.GetTile(groundnoiseLevel, i);
			
			if (tdd != null) {
				mineTileSystem.EraseTile(groundnoiseLevel, i);
				tdd.UserFlags = 0;
			}
			
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(groundnoiseLevel, i);
		}
		
		// This shaft has 11 tiles starting at the marker row. The stones below sit at marker + 11,
		// directly under it.
		for (int i = groundnoiseLevel; i <  groundnoiseLevel + 11; i++) {
			MineManager.Instance.item_brushes[(int)TileItem_ENUM.Elevator][0].Paint(mineTileSystem, i, startMin - elevatorOffset);
			Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(i, startMin - elevatorOffset);
		}
		
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundnoiseLevel + 11, startMin - elevatorOffset);
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundnoiseLevel + 11, startMin - elevatorOffset - 1);
		mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(mineTileSystem, groundnoiseLevel + 11, startMin - elevatorOffset + 1);
		
		// Buildings stand on the marker row, counted back from startMax. With defaults: rocket 66,
		// respawn 64, store 62, fuel 60 and O2 58.
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Rocket][0].Paint(mineTileSystem, groundnoiseLevel, startMax - 4);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Respawn][0].Paint(mineTileSystem, groundnoiseLevel, startMax - 6);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.Store][0].Paint(mineTileSystem, groundnoiseLevel, startMax - 8);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.O2Station][0].Paint(mineTileSystem, groundnoiseLevel, startMax - 12);
		MineManager.Instance.item_brushes[(int)TileItem_ENUM.FuelStation][0].Paint(mineTileSystem, groundnoiseLevel, startMax - 10);
	}
	
	/// <summary>
	/// Gives one tier a wavy top edge. populateBoundaries already filled the tier from levelDepth
	/// down, so this only paints the rows above levelDepth that the noise reaches. Later tiers are
	/// painted after earlier ones and cover them where they overlap.
	/// </summary>
	private void GenerateLvlNoise(TileType_ENUM ground, int levelWidth, int levelHeight, int levelDepth) {
		
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		TileSystem bkgTileSystem = TileSystemManager.Instance.BackgroundTileSystem;
		TileSystem fowTileSystem = TileSystemManager.Instance.FogOfWarTileSystem;
		
		float randomSeed = Random.Range(0.0f, 0.25f);
		
		int maxLevel = size_y - boundaryWidth_btm;
		
		// The fill stops at the tier's own top row, so tiles at and below levelDepth are left as
		// populateBoundaries painted them.
		if (ground == TileType_ENUM.Ground1) {
			maxLevel = crustLevel1;
		} else if (ground == TileType_ENUM.Ground2) {
			maxLevel = crustLevel2;
		} else if (ground == TileType_ENUM.Ground3) {
			maxLevel = crustLevel3;
		}
		
		for (int x = boundaryWidth_sides; x < levelWidth; x++) {
			
			float noise = Mathf.PerlinNoise(((float)x / (float)levelHeight), randomSeed);
			
			// Example: levelHeight 20, noise 0.5 gives -(10 - 2) + 1 = -7. With levelDepth 62 the
			// row is 55, so rows 56 to 61 become this tier. With noise 0.05 the row is 64, and
			// nothing is painted.
			int row = -(int)(noise * levelHeight - 2) + 1;
			
			row += levelDepth;
			
			for (int y = row+1; y < maxLevel; y++) {
				
				mine_brushes[(int)ground][0].Paint(mineTileSystem, y, x);
				background_brushes[0][0].Paint(bkgTileSystem, y, x);
				fow_brush.Paint(fowTileSystem, y, x);
				
			}
			
		}
		
	}	
	
	
	#region Boundary Brushes: DEF=>0 MID=>1 TOR=>2 FOT=>3 RI=>4 MI=>5 RO=>6 ROSTO=>7 ROBTM=>8 CTR=>9 BL=>10 BR=>11 TL=>12 TR=>13 FBL=>14 FBR=>15 FTL=>16 FTR=>17
	
	/// <summary>
	/// Per-level copies made in Awake, indexed by tile type or ore and then by variant, as in the
	/// region's brush key.
	/// </summary>
	public BrushArray2D mine_brushes;
	public BrushArray2D ore_brushes;
	public BrushArray2D background_brushes;
	public GameObject spawnSystem;
	/// <summary>
	/// Brush that paints fog-of-war cells. Generation covers ground with fog and erases it on the
	/// surface and open areas.
	/// </summary>
	public Brush fow_brush;

	/// <summary>
	/// Source assets indexed by the level group index chosen in Awake, with 0 to 4 in use.
	/// </summary>
	public BrushArray2D[] StandardBrushes;
	public BrushArray2D[] OreBrushes;
	public BrushArray2D[] BackgroundBrushes;
	public GameObject[] SpawnSystems;

	public GameObject[] groundCrumbleParticlePrefabArray;
	public GameObject[] groundPickaxeHitParticlePrefabArray;

	[HideInInspector]
	public GameObject groundCrumbleParticlePrefab;
	[HideInInspector]
	public GameObject groundPickaxeHitParticlePrefab;
	
	
	
	
	/// <summary>
	/// Paints every cell of the grid in one pass. The first matching case wins. Walls come first,
	/// then the diagonal hill slopes at the walls above the surface, the bottom, the wall sides
	/// below the surface, the ground bands, the surface row, and finally sky.
	/// </summary>
	private void populateBoundaries() {
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		TileSystem bkgTileSystem = TileSystemManager.Instance.BackgroundTileSystem;
		TileSystem fowTileSystem = TileSystemManager.Instance.FogOfWarTileSystem;
		
		for (int column = 0; column < size_x; column++) {
			for (int row = 0; row < size_y; row++) {
				if (row < boundaryWidth_top) {
					mine_brushes[(int)TileType_ENUM.Boundary][0].Paint(mineTileSystem, row, column);
				} else if (column < boundaryWidth_sides && row < groundLevel) {
					// The left wall's top follows a diagonal that reaches groundLevel - 1 at the
					// inner wall column. With defaults, column 0 is at row 30 and column 9 at row
					// 39. The diagonal cell gets an edge piece with its fog cleared, cells below
					// it are ground, and cells above are boundary.
					if (row == groundLevel - boundaryWidth_sides + column) {
						Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row+1 , column);
						Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row,column);
						mine_brushes[(int)TileType_ENUM.Boundary][3].Paint(mineTileSystem, row, column);
						background_brushes[0][2].Paint(bkgTileSystem, row, column);
					} else if (row > groundLevel - boundaryWidth_sides + column) {
						mine_brushes[(int)TileType_ENUM.GroundSurface][4].Paint(mineTileSystem, row, column);
						background_brushes[0][0].Paint(bkgTileSystem, row, column);
						fow_brush.Paint(fowTileSystem, row, column);
					} else {		//row < groundLevel - boundaryWidth_sides + column
						mine_brushes[(int)TileType_ENUM.Boundary][0].Paint(mineTileSystem, row, column);
					}
				} else if (column >= size_x - boundaryWidth_sides && row < groundLevel) {
					// Mirror of the left slope. With defaults, column 118 is at row 40 + 0 - 1 =
					// 39 and column 127 at row 30.
					if (row == groundLevel + (size_x - column - boundaryWidth_sides) - 1) {
						Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row+1 , column);
						Singleton<TileSystemManager>.Instance.FogOfWarTileSystem.EraseTile(row,column);
						mine_brushes[(int)TileType_ENUM.Boundary][2].Paint(mineTileSystem, row, column);
						background_brushes[0][1].Paint(bkgTileSystem, row, column);
					} else if (row > groundLevel + (size_x - column - boundaryWidth_sides) - 1) {
						mine_brushes[(int)TileType_ENUM.GroundSurface][4].Paint(mineTileSystem, row, column);
						background_brushes[0][0].Paint(bkgTileSystem, row, column);
						fow_brush.Paint(fowTileSystem, row, column);
					} else {
						mine_brushes[(int)TileType_ENUM.Boundary][0].Paint(mineTileSystem, row, column);
					}
				} else if (row >= size_y - boundaryWidth_btm) {
					mine_brushes[(int)TileType_ENUM.Boundary][1].Paint(mineTileSystem, row, column);
					background_brushes[0][0].Paint(bkgTileSystem, row, column);
					fow_brush.Paint(fowTileSystem, row, column);
				} else if (column < boundaryWidth_sides && row >= groundLevel) {
					mine_brushes[(int)TileType_ENUM.Boundary][1].Paint(mineTileSystem, row, column);
					background_brushes[0][0].Paint(bkgTileSystem, row, column);
					fow_brush.Paint(fowTileSystem, row, column);
				} else if (column >= size_x - boundaryWidth_sides && row >= groundLevel) {
					mine_brushes[(int)TileType_ENUM.Boundary][1].Paint(mineTileSystem, row, column);
					background_brushes[0][0].Paint(bkgTileSystem, row, column);
					fow_brush.Paint(fowTileSystem, row, column);
				} else if (row > groundLevel && row < ground0_bottom) {
					mine_brushes[(int)TileType_ENUM.Ground0][0].Paint(mineTileSystem, row, column);
					background_brushes[0][0].Paint(bkgTileSystem, row, column);
					fow_brush.Paint(fowTileSystem, row, column);
				} else if (crustLevel1Enabled && row >= ground1_top && row < ground1_bottom) {
					mine_brushes[(int)TileType_ENUM.Ground1][0].Paint(mineTileSystem, row, column);
					background_brushes[0][0].Paint(bkgTileSystem, row, column);
					fow_brush.Paint(fowTileSystem, row, column);
				} else if (crustLevel2Enabled && row >= ground2_top && row < ground2_bottom) {
					mine_brushes[(int)TileType_ENUM.Ground2][0].Paint(mineTileSystem, row, column);
					background_brushes[0][0].Paint(bkgTileSystem, row, column);
					fow_brush.Paint(fowTileSystem, row, column);
				} else if (crustLevel3Enabled && row >= ground3_top && row < ground3_bottom) {
					mine_brushes[(int)TileType_ENUM.Ground3][0].Paint(mineTileSystem, row, column);
					background_brushes[0][0].Paint(bkgTileSystem, row, column);
					fow_brush.Paint(fowTileSystem, row, column);
				} else if (row == groundLevel) {
					// On the surface row, only the landing area of a left or right start is plain
					// surface without fog. A middle start gets its landing area from
					// GenerateSurfaceNoise_Middle instead.
					if ((column <= startAreaWidth + boundaryWidth_sides && startLocation == MineGenStartArea.LEFT) || (column >= size_x - boundaryWidth_sides - startAreaWidth && startLocation == MineGenStartArea.RIGHT)) {
						mine_brushes[(int)TileType_ENUM.GroundSurface][0].Paint(mineTileSystem, row, column);
						background_brushes[0][0].Paint(bkgTileSystem, row, column);
					} else {
						mine_brushes[(int)TileType_ENUM.Ground0][0].Paint(mineTileSystem, row, column);
						background_brushes[0][0].Paint(bkgTileSystem, row, column);
						fow_brush.Paint(fowTileSystem, row, column);
					}
				} else {
					// Every interior cell above the surface row that no earlier case caught
					// becomes sky.
					mine_brushes[(int)TileType_ENUM.SkySurface][0].Paint(mineTileSystem, row, column);
				}
			}
		}
	}
	
	
	#endregion
	
	#region Bridge Boundary Points
	
	/// <summary>
	/// Paints an EndOfTrial item on every column at trialBoundsRow in the bridge layer and records
	/// each index in MineManager's list. It uses mm, so Start must have run first.
	/// </summary>
	private void populateLockBoundary() {
		
		TileSystem bridgeTileSystem = TileSystemManager.Instance.BridgeTileSystem;
		
		for (int i = 0; i < size_x; i++) {
			mm.item_brushes[(int)TileItem_ENUM.EndOfTrial][0].Paint(bridgeTileSystem, trialBoundsRow, i);
			mm.endOfTrialLocationList.Add(new TileIndex(trialBoundsRow, i));
		}
		
		// The bridge layer is outside GenerateMine's bulk edits, so it is force-refreshed here.
		bridgeTileSystem.RefreshAllTiles(RefreshFlags.Force);
	}
	
	/// <summary>
	/// Scans the whole bridge layer column by column and returns every cell whose item flags say
	/// EndOfTrial. The indices have the same form as the list populateLockBoundary fills, and the
	/// list is empty when no such cells exist.
	/// </summary>
	public List<TileIndex> FindEndOfTrialForBadSaveFile() {
		TileSystem bridgeTileSystem = TileSystemManager.Instance.BridgeTileSystem;
		List<TileIndex> workingList = new List<TileIndex>();
		
		for (int col = 0; col < size_x; col++) {
			for (int row = 0; row < size_y; row++) {
				TileData td = bridgeTileSystem.GetTile(row, col);
				if (td != null && TileFlags.GetTileItemType(td.UserFlags) == TileItem_ENUM.EndOfTrial) {
					workingList.Add(new TileIndex(row, col));
				}
			}
		}
		return workingList;
	}

	/// <summary>
	/// Scans the mine layer for cells whose ore flags say Artifact. It returns their world
	/// positions, using the same conversion populateOre uses for artifactLocationList.
	/// </summary>
	public List<Vector3> FindArtifactsForBadSaveFile() {
		TileSystem mineTileSystem = TileSystemManager.Instance.MineTileSystem;
		List<Vector3> workingList = new List<Vector3>();
		
		for (int col = 0; col < size_x; col++) {
			for (int row = 0; row < size_y; row++) {
				TileData td = mineTileSystem.GetTile(row, col);
				if (td != null && TileFlags.GetTileOreType(td.UserFlags) == TileOre_ENUM.Artifact) {
					workingList.Add(mineTileSystem.WorldPositionFromTileIndex(new TileIndex(row, col), true));
				}
			}
		}
		return workingList;
	}
	#endregion
}
