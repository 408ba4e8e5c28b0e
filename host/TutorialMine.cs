// The tutorial's five tile-system prefabs were engine assets (a hand-built map with its tooltip zones); the
// host supplies a plain placeholder mine instead: walled and floored ground under a surface with the
// respawn point, the store, the O2 and fuel stations and the rocket. The tooltip zones are not written.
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
			int at = 4;
			foreach (TileItem_ENUM station in new[] { TileItem_ENUM.Rocket, TileItem_ENUM.Respawn, TileItem_ENUM.Store, TileItem_ENUM.FuelStation, TileItem_ENUM.O2Station })
			{
				items[(int)station][0].Paint(system, Surface - 1, at);
				at += 2;
			}
		}

		/// The five prefabs under the holder (inactive, so they are assets), the mine system's with tiles.
		public static LevelPrefab Prefabs(GameObject holder)
		{
			GameObject System(string name, bool mine)
			{
				GameObject prefab = Scenes.Obj("Tutorial " + name + " Tile System", holder);
				prefab.AddComponent<TileSystem>();
				prefab.AddComponent<TutorialMine>().mineSystem = mine;
				return prefab;
			}
			return new LevelPrefab
			{
				mineTileSystemPrefab = System("Mine", true),
				backgroundTileSystemPrefab = System("Background", false),
				supportTileSystemPrefab = System("Support", false),
				bridgeTileSystemPrefab = System("Bridge", false),
				fowTileSystemPrefab = System("Fog of War", false),
			};
		}
	}
}
