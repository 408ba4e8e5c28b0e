// The mine's assets, as the Unity project kept them: the tile brushes (src/Data/Brushes.txt), the levels'
// parameters (src/Data/LevelParams.json) and the prefabs the mine paints and spawns. A prefab is an active
// GameObject under the inactive prefabHolder, so its components never run; Instantiate gives an active copy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Rotorz.Tile;
using UnityEngine;

namespace MarsMinerHost
{
	public static class MineAssets
	{
		/// MineGenerator's brush sets (Awake: Meteor 0, Moon 1, Mars 2, Ice 3, Star and Cheese 4).
		const int BrushSets = 5;

		public static void Populate(MineGenerator generator, MineManager mine, RuntimeBrushDatabase database, GameObject prefabHolder)
		{
			var tiles = new Dictionary<string, GameObject>();
			GameObject TilePrefab(string kind)
			{
				if (kind == "None") return null;
				if (!tiles.TryGetValue(kind, out GameObject prefab)) tiles[kind] = prefab = MakeTilePrefab(kind, prefabHolder);
				return prefab;
			}

			// "Standard0".."Standard4", "Ore0".., "Background0".., "Item", "Fog": row -> variant -> brush
			var arrays = new Dictionary<string, SortedDictionary<int, SortedDictionary<int, Brush>>>();
			var records = new List<RuntimeBrushRecord>();
			foreach (string line in File.ReadLines(DataFile("Brushes.txt")))
			{
				string[] fields = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (fields.Length == 0) continue;
				int row = Row(fields[0], fields[1]), variant = int.Parse(fields[2]);
				int[] bits = fields.Skip(3).Take(7).Select(int.Parse).ToArray();
				int flags = bits[0] | bits[1] << 6 | bits[2] << 8 | bits[3] << 10 | bits[4] << 11 | bits[5] << 12 | bits[6] << 13;
				bool perSet = fields[0] == "Standard" || fields[0] == "Ore" || fields[0] == "Background";
				for (int set = 0; set < (perSet ? BrushSets : 1); set++)
				{
					string array = perSet ? fields[0] + set : fields[0];
					var brush = ScriptableObject.CreateInstance<OrientedBrush>();
					brush.name = array + "." + fields[1] + "." + variant;
					brush.userFlags = flags;
					brush.prefab = TilePrefab(fields[10]);
					if (!arrays.ContainsKey(array)) arrays[array] = new SortedDictionary<int, SortedDictionary<int, Brush>>();
					if (!arrays[array].ContainsKey(row)) arrays[array][row] = new SortedDictionary<int, Brush>();
					arrays[array][row][variant] = brush;
					// The GUID a save file keeps for the brush: its place in the sets, the same in every run.
					records.Add(new RuntimeBrushRecord(brush.name, brush));
				}
			}

			generator.StandardBrushes = Enumerable.Range(0, BrushSets).Select(s => Array2D(arrays["Standard" + s])).ToArray();
			generator.OreBrushes = Enumerable.Range(0, BrushSets).Select(s => Array2D(arrays["Ore" + s])).ToArray();
			generator.BackgroundBrushes = Enumerable.Range(0, BrushSets).Select(s => Array2D(arrays["Background" + s])).ToArray();
			generator.fow_brush = arrays["Fog"][0][0];
			mine.item_brushes = Array2D(arrays["Item"]);
			typeof(RuntimeBrushDatabase).GetField("_brushRecords", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(database, records.ToArray());

			var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
			generator.levelParams = JsonSerializer.Deserialize<LevelParams[]>(File.ReadAllText(DataFile("LevelParams.json")), options);

			generator.SpawnSystems = Enumerable.Range(0, BrushSets).Select(s => Prefab("CFX_SpawnSystem" + s, prefabHolder).Add<CFX_SpawnSystem>().gameObject).ToArray();
			generator.groundCrumbleParticlePrefabArray = Enumerable.Range(0, BrushSets).Select(s => Prefab("GroundCrumbleParticle" + s, prefabHolder)).ToArray();
			generator.groundPickaxeHitParticlePrefabArray = Enumerable.Range(0, BrushSets).Select(s => Prefab("GroundPickaxeHitParticle" + s, prefabHolder)).ToArray();

			mine.stoneFallCrumbleParticlePrefab = Prefab("StoneFallCrumbleParticle", prefabHolder);
			mine.stoneFallPickaxeHitParticlePrefab = Prefab("StoneFallPickaxeHitParticle", prefabHolder);
			mine.stoneNoFallCrumbleParticlePrefab = Prefab("StoneNoFallCrumbleParticle", prefabHolder);
			mine.stoneNoFallPickaxeHitParticlePrefab = Prefab("StoneNoFallPickaxeHitParticle", prefabHolder);
			mine.boxCrumbleParticlePrefab = Prefab("BoxCrumbleParticle", prefabHolder);
			mine.boxPickaxeHitParticlePrefab = Prefab("BoxPickaxeHitParticle", prefabHolder);
			mine.mineLaserHitParticlePrefab = Prefab("MineLaserHitParticle", prefabHolder);
			mine.artifactRadarParticlePrefab = Prefab("ArtifactRadarParticle", prefabHolder);
			mine.artifactRadarParticleLoopPrefab = Prefab("ArtifactRadarParticleLoop", prefabHolder);
			mine.buildSmokeParticlePrefab = Prefab("BuildSmokeParticle", prefabHolder);
			// The lit stick: it drops and rests on the tiles (a small solid box) until its fuse blows.
			GameObject dynamite = mine.dynamitePrefab = Prefab("Dynamite", prefabHolder, "OtherPhysics");
			dynamite.Add<Dynamite>();
			dynamite.Add<Rigidbody>();
			Box(dynamite, false, 0.3f);
			mine.dynamiteRevealer = Prefab("DynamiteRevealer", prefabHolder);

			var pbot = Prefab("ProspectorBot", prefabHolder).Add<ProspectorBot>();
			pbot.radius = 5f;
			mine.pbotPrefab = pbot.gameObject;

			GameObject bag = Prefab("DroppedBackpack", prefabHolder, "OtherPhysics");
			bag.Add<DroppedBackpack>();
			bag.Add<Rigidbody>();
			PickupBoxes(bag);
			mine.droppedBagPrefab = bag;

			mine.ore_prefabs = new GameObject[(int)TileOre_ENUM.Num_Ores];
			for (TileOre_ENUM type = 0; type < TileOre_ENUM.Num_Ores; type++)
			{
				GameObject ore = Prefab(type + "Ore", prefabHolder, "Ore");
				ore.tag = "Ore";
				ore.Add<Ore>().type = type;
				ore.Add<Rigidbody>();
				if (type == TileOre_ENUM.Map)
				{
					// A mined map (and the artifact radar, MineManager.UseArtifactRadar) reveals the fog around it and goes.
					var map = ore.Add<ProspectorBot>();
					map.isMapTile = true;
					map.radius = 8f;
				}
				else PickupBoxes(ore);
				mine.ore_prefabs[(int)type] = ore;
			}
		}

		/// The level's parts of the inventory: the HUD's pickers under its world canvas (buttons whose onClick
		/// uses the saw, or places a bridge or an elevator, at that side of the miner), and the teleporter on the
		/// surface with its node prefab and the HUD buttons that move the miner between them.
		public static void InventoryParts(UIManager_HUD hud, PlayerInventory inventory, GameObject prefabs)
		{
			hud.WorldCanvas = Scenes.Obj("WorldCanvas", hud.gameObject);
			var pickers = new Dictionary<string, UnityEngine.Events.UnityAction>
			{
				{ "sawLeftButton", inventory.UseSawLeft }, { "sawRightButton", inventory.UseSawRight }, { "sawUpButton", inventory.UseSawUp },
				{ "sawDownButton", inventory.UseSawDown }, { "sawCenterButton", inventory.UseSawCenter },
				{ "bridgeLeftButton", inventory.UseBridgeLeft }, { "bridgeCenterButton", inventory.UseBridgeCenter }, { "bridgeRightButton", inventory.UseBridgeRight },
				{ "elevatorLeftButton", inventory.UseElevatorLeft }, { "elevatorRightButton", inventory.UseElevatorRight }, { "elevatorCenterButton", inventory.UseElevatorCenter },
			};
			foreach (var picker in pickers)
			{
				GameObject button = Scenes.Obj(picker.Key, hud.WorldCanvas, false);
				Scenes.Wire(button, picker.Value);
				typeof(UIManager_HUD).GetField(picker.Key).SetValue(hud, button);
			}

			GameObject node = Prefab("TeleportNode", prefabs);
			node.Add<TeleportNode>();
			Box(node, true);
			var surface = Scenes.Obj("surfaceTeleporter", inventory.gameObject, false).Add<TeleportSurface>();
			surface.nodePrefab = node;
			// It stands a tile above the ground (PlayerInventory.Start puts it on the respawn point's row): its
			// trigger reaches down over the tile the miner stands on.
			BoxCollider pad = Box(surface.gameObject, true);
			pad.center = new Vector3(0, -0.5f, 0);
			pad.size = new Vector3(1, 2, 1);
			inventory.surfaceTeleporter = surface.gameObject;
			Scenes.Wire(hud.TeleportSurfaceButton, surface.TeleportToNode);
			Scenes.Wire(hud.TeleportNodeButton, surface.TeleportToSurface);
		}

		static GameObject MakeTilePrefab(string kind, GameObject holder)
		{
			GameObject tile = Prefab(kind + "Tile", holder);
			switch (kind)
			{
				case "Solid":
				case "Bridge":
					Box(tile, false);
					break;
				case "Fall":
					Box(tile, false);
					tile.Add<Animation>();
					FallDelay stone = tile.Add<FallDelay>();
					stone.fallDelay = 1f;
					stone.canKillPlayer = true;
					stone.doFallUpdate = false;
					stone.particleEffectPrefab = Prefab("RockfallDustParticle", holder);
					stone.LandingParticle = Prefab("RockfallLandingParticle", holder);
					stone.LadderStepColliders = new BoxCollider[0];
					break;
				case "Ladder":
					tile.layer = LayerMask.NameToLayer("Ladder");
					Box(tile, true);
					GameObject steps = Scenes.Obj("Steps", tile);
					steps.layer = LayerMask.NameToLayer("Climable");
					FallDelay ladder = tile.Add<FallDelay>();
					ladder.isLadder = true;
					ladder.fallDelay = 0.2f;
					ladder.doFallUpdate = false;
					ladder.LadderStepColliders = new[] { Box(steps, true) };
					ladder.particleEffectPrefab = Prefab("LadderDustParticle", holder);
					ladder.LandingParticle = Prefab("LadderLandingParticle", holder);
					break;
				case "Support":
					tile.layer = LayerMask.NameToLayer("Support");
					Box(tile, true);
					break;
				case "Elevator":
					tile.layer = LayerMask.NameToLayer("ElevatorRange");
					Box(tile, true);
					// The shaft's top tile fits the range to the shaft and shows the car (a thin floor, the kit's Platform).
					var platform = Prefab("Platform", tile, "ElevatorRange").Add<ElevatorPlatformHolder>();
					platform.range = Box(platform.gameObject, true);
					platform.range.enabled = false;
					platform.car = Scenes.Obj("Car", platform.gameObject, false);
					platform.car.Add<Platform>();
					BoxCollider floor = Box(platform.car, false);
					floor.center = new Vector3(0, -0.05f, 0);
					floor.size = new Vector3(1, 0.1f, 1);
					break;
				case "Respawn": tile.Add<RespawnBlock>(); Box(tile, true); break;
				case "Store": tile.Add<StoreBlock>(); Box(tile, true); break;
				case "FuelStation": tile.Add<FuelBlock>(); Box(tile, true); break;
				case "O2Station": tile.Add<O2Block>(); Box(tile, true); break;
				case "Rocket": tile.Add<RocketBlock>(); Box(tile, true); break;
				default: throw new InvalidDataException("Brushes.txt: no prefab kind " + kind);
			}
			return tile;
		}

		static BrushArray2D Array2D(SortedDictionary<int, SortedDictionary<int, Brush>> rows)
		{
			var array = ScriptableObject.CreateInstance<BrushArray2D>();
			array.rows = new BrushArray[rows.Keys.Max() + 1];
			for (int r = 0; r < array.rows.Length; r++)
			{
				array.rows[r] = new BrushArray { brushes = new Brush[rows.ContainsKey(r) ? rows[r].Keys.Max() + 1 : 0] };
				if (rows.ContainsKey(r))
					foreach (var pair in rows[r]) array.rows[r].brushes[pair.Key] = pair.Value;
			}
			return array;
		}

		/// A row given by the name in the array's enum, or by number.
		static int Row(string array, string row)
		{
			if (int.TryParse(row, out int number)) return number;
			Type enumType = array.StartsWith("Standard") ? typeof(TileType_ENUM) : array.StartsWith("Ore") ? typeof(TileOre_ENUM) : typeof(TileItem_ENUM);
			return (int)Enum.Parse(enumType, row);
		}

		static string DataFile(string name) { return Path.Combine(AppContext.BaseDirectory, "Data", name); }

		static GameObject Prefab(string name, GameObject holder, string layer = "Default")
		{
			GameObject prefab = Scenes.Obj(name, holder);
			prefab.layer = LayerMask.NameToLayer(layer);
			return prefab;
		}

		/// A small solid box that lands the body on the tiles, and a larger trigger child that the miner touches.
		static void PickupBoxes(GameObject body)
		{
			Box(body, false, 0.4f);
			GameObject pickup = Prefab("Pickup", body, LayerMask.LayerToName(body.layer));
			Box(pickup, true, 0.8f);
		}

		static BoxCollider Box(GameObject go, bool trigger, float size = 1f)
		{
			var box = go.Add<BoxCollider>();
			box.isTrigger = trigger;
			box.size = Vector3.one * size;
			return box;
		}
	}
}
