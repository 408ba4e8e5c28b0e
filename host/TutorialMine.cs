// The tutorial's five tile-system prefabs were engine assets (a hand-built map with its tooltip zones); the
// host supplies a plain placeholder mine instead: walled and floored ground under a surface with the
// respawn point, the store, the O2 and fuel stations and the rocket. Its tooltip zones (UIToolTip triggers,
// their tips under the tutorial's tutWorldSpaceCanvas) are three: at the start, how to walk, with both tips
// while the controls popup is open (showBothControlsStartup); over a dig spot right of the stations, how to
// dig down, giving a ladder to climb out; further right, giving the jetpack, how to fly while it is on
// (jetpackToggleSpecific).
using Rotorz.Tile;
using UnityEngine;

namespace MarsMinerHost
{
	public class TutorialMine : MonoBehaviour
	{
		public const int Rows = 30, Columns = 40, Surface = 10;

		/// Which of the five systems this prefab is; only the mine system holds tiles.
		public bool mineSystem;

		void Awake()
		{
			var system = GetComponent<TileSystem>();
			system.CreateSystem(1f, 1f, 1f, Rows, Columns, 30, 30);
			if (!mineSystem) return;
			BrushArray2D ground = MineGenerator.Instance.mine_brushes;
			BrushArray2D items = MineManager.Instance.item_brushes;
			for (int row = 0; row < Rows; row++)
				for (int column = 0; column < Columns; column++)
				{
					if (row >= Rows - 2 || column < 2 || column >= Columns - 2) ground[(int)TileType_ENUM.Boundary][0].Paint(system, row, column);
					else if (row == Surface) ground[(int)TileType_ENUM.GroundSurface][0].Paint(system, row, column);
					else if (row > Surface) ground[(int)TileType_ENUM.Ground0][0].Paint(system, row, column);
					else ground[(int)TileType_ENUM.SkySurface][0].Paint(system, row, column);
				}
			int stationColumn = 4;
			foreach (TileItem_ENUM station in new[] { TileItem_ENUM.Rocket, TileItem_ENUM.Respawn, TileItem_ENUM.Store, TileItem_ENUM.FuelStation, TileItem_ENUM.O2Station })
			{
				items[(int)station][0].Paint(system, Surface - 1, stationColumn);
				stationColumn += 2;
			}
		}

		/// The level's tooltip zones, over columns first..last of the row above the surface and the rows down to depth (up, when negative).
		public static GameObject Zones(GameObject canvas)
		{
			GameObject zones = Scenes.Obj("TutorialZones");
			GameObject Tip(string name, string hint)
			{
				GameObject tip = Scenes.Obj(name, canvas);
				Scenes.Label("Hint", tip, hint);
				return tip;
			}
			void Zone(string name, int first, int last, int depth, string joystickTip, string tapTip, System.Action<UIToolTip> set)
			{
				var zone = Scenes.Obj(name, zones).AddComponent<UIToolTip>();
				TileSystem mine = TileSystemManager.Instance.MineTileSystem;
				Vector3 from = mine.WorldPositionFromTileIndex(new TileIndex(Surface - 1, first)), to = mine.WorldPositionFromTileIndex(new TileIndex(Surface - 1 + depth, last));
				zone.transform.position = (from + to) / 2f;
				var box = zone.gameObject.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(Mathf.Abs(to.x - from.x) + 1f, Mathf.Abs(to.y - from.y) + 1f, 1f);
				zone.toolTip = Tip(name + "Tip", joystickTip);
				zone.tapToolTip = Tip(name + "TapTip", tapTip);
				set(zone);
			}
			Zone("StartZone", 3, 9, 0, "Push the joystick left or right to walk.", "Touch left or right of the miner to walk.", z => z.showBothControlsStartup = true);
			Zone("DigZone", 13, 18, 6, "Push the joystick down to dig. Place a ladder from the inventory to climb out.",
				"Touch below the miner to dig. Place a ladder from the inventory to climb out.", z => z.giveItem = InventoryItem_Enum.Ladder);
			Zone("JetpackZone", 24, 30, -7, "The jetpack is on: you fly. Steer with the joystick, tap the jetpack button to land.",
				"The jetpack is on: you fly. Touch left or right to steer, tap the jetpack button to land.", z => { z.giveItem = InventoryItem_Enum.JetPack; z.jetpackToggleSpecific = true; });
			return zones;
		}

		/// The five prefabs under the holder (inactive, so they are assets), the mine system's with tiles.
		public static LevelPrefab Prefabs(GameObject holder)
		{
			GameObject TileSystemPrefab(string name, bool mine)
			{
				GameObject prefab = Scenes.Obj("Tutorial " + name + " Tile System", holder);
				prefab.AddComponent<TileSystem>();
				prefab.AddComponent<TutorialMine>().mineSystem = mine;
				return prefab;
			}
			return new LevelPrefab
			{
				mineTileSystemPrefab = TileSystemPrefab("Mine", true),
				backgroundTileSystemPrefab = TileSystemPrefab("Background", false),
				supportTileSystemPrefab = TileSystemPrefab("Support", false),
				bridgeTileSystemPrefab = TileSystemPrefab("Bridge", false),
				fowTileSystemPrefab = TileSystemPrefab("Fog of War", false),
			};
		}
	}
}
