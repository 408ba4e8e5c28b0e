// What a player sees, as text: the loaded scenes, the objects the scripts show and hide, every active
// Text, the character's skin and the ScoreFlash messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Rotorz.Tile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MarsMinerHost
{
	public static class ScreenPrinter
	{
		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		public static void Print(TextWriter output)
		{
			output.WriteLine("--- screen at " + Time.time.ToString("0.00") + " s ---");
			var inventory = Object.FindObjectOfType<UIManager_Inventory>();
			slidPanel = inventory != null && inventory.inventoryBkg.anchoredPosition.y < 0 ? inventory.inventoryBkg : null;
			output.WriteLine("scenes: " + string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
			output.WriteLine("shown: " + string.Join(", ", ShownObjects().Select(PathOf)));
			foreach (Text text in Object.FindObjectsOfType<Text>())
				if (!string.IsNullOrEmpty(text.text) && OnScreen(text.gameObject)) output.WriteLine("  " + PathOf(text.gameObject) + ": " + text.text);
			foreach (Scrollbar bar in Object.FindObjectsOfType<Scrollbar>())
				output.WriteLine("  " + PathOf(bar.gameObject) + ": " + (bar.size * 100).ToString("0") + "%");
			var controls = Object.FindObjectsOfType<ETCBase>().Where(c => c.visible).Select(c => c.name + (c is ETCButton b && b.pressed ? " (pressed)" : "")).ToList();
			if (controls.Count > 0) output.WriteLine("controls: " + string.Join(", ", controls));
			foreach (SkinnedMeshRenderer mesh in Object.FindObjectsOfType<SkinnedMeshRenderer>())
				output.WriteLine("skin: " + (mesh.material == null ? "none" : mesh.material.name));
			foreach (string message in ScoreFlash.Messages) output.WriteLine("flash: " + message);
			ScoreFlash.Messages.Clear();
			PrintMine(output);
		}

		internal static bool legendShown;

		/// The rows around the miner (the respawn point before there is one), one character a tile.
		static void PrintMine(TextWriter output)
		{
			var systems = Object.FindObjectOfType<TileSystemManager>();
			var mine = Object.FindObjectOfType<MineManager>();
			if (systems == null || mine == null || !mine.MapLoaded || systems.MineTileSystem == null) return;
			TileSystem tiles = systems.MineTileSystem;
			var player = Object.FindObjectOfType<PlayerManager>();
			TileIndex centre = player != null ? player.GetPlayerTileIndex() : mine.respawnPoint;
			if (!legendShown)
			{
				output.WriteLine(Legend);
				legendShown = true;
			}
			if (player != null && player.playerDead) output.WriteLine("miner: dead");
			var loose = new Dictionary<(int, int), char>();
			foreach (Ore ore in Object.FindObjectsOfType<Ore>()) loose[Index(tiles, ore.transform.position)] = '+';
			foreach (DroppedBackpack bag in Object.FindObjectsOfType<DroppedBackpack>()) loose[Index(tiles, bag.transform.position)] = '&';
			// the map view's camera, pulled back, shows the whole mine
			bool map = CameraFollow2D.Instance != null && CameraFollow2D.Instance.mapMode;
			int rowsEachSide = map ? tiles.RowCount : 10, columnsEachSide = map ? tiles.ColumnCount : 30;
			if (map) output.WriteLine("map view: on");
			output.WriteLine("mine rows " + Math.Max(0, centre.row - rowsEachSide) + ".." + Math.Min(tiles.RowCount - 1, centre.row + rowsEachSide) + " around row " + centre.row + ", column " + centre.column + ":");
			for (int row = Math.Max(0, centre.row - rowsEachSide); row <= Math.Min(tiles.RowCount - 1, centre.row + rowsEachSide); row++)
			{
				var line = new StringBuilder();
				for (int column = Math.Max(0, centre.column - columnsEachSide); column <= Math.Min(tiles.ColumnCount - 1, centre.column + columnsEachSide); column++)
					line.Append(row == centre.row && column == centre.column && player != null ? '@' : loose.TryGetValue((row, column), out char thing) ? thing : TileChar(systems, row, column));
				output.WriteLine(line.ToString());
			}
		}

		/// The inventory panel while it is slid off the screen, else null.
		static RectTransform slidPanel;

		/// Not slid off the screen: the inventory panel, on the screen's bottom edge, hides what it holds when the
		/// inventory moves it below that edge (y &lt; 0).
		static bool OnScreen(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t == slidPanel) return false;
			return true;
		}

		static bool NotUI(Component c)
		{
			return c is Collider || c is Rigidbody || c is MonoBehaviour && c.GetType().Assembly == typeof(LevelManager).Assembly;
		}

		static (int, int) Index(TileSystem tiles, Vector3 position)
		{
			TileIndex index = tiles.ClosestTileIndexFromWorld(position);
			return (index.row, index.column);
		}

		const string Legend = "legend: @ miner, + loose ore, & dropped bag, ~ fog, # boundary, _ surface, . , ; : crust 0-3, O falling stone, 0 stone, / \\ mountain edge, "
			+ "ores: i iron l lead n nickel c cobalt u copper s silver g gold p platinum U uranium D diamond A amethyst S sapphire R ruby G garnet E emerald T topaz "
			+ "M map B bones F fossil * artifact ? collectible X box, items: H ladder | support = bridge e elevator o O2 station $ store f fuel station ^ rocket r respawn W end of trial";

		const string TypeChars = "# _.,;:O0/\\";
		const string OreChars = "ilncusgpUDASRGETMBF*?X";
		const string ItemChars = "H|=eo$f^rW";

		static char TileChar(TileSystemManager systems, int row, int column)
		{
			if (systems.FogOfWarTileSystem != null && systems.FogOfWarTileSystem.GetTile(row, column) != null) return '~';
			foreach (TileSystem system in new[] { systems.MineTileSystem, systems.SupportTileSystem, systems.BridgeTileSystem })
			{
				TileData tile = system == null ? null : system.GetTile(row, column);
				if (tile == null) continue;
				int index = tile.UserFlags & 63;
				if (TileFlags.TileIsOre(tile.UserFlags)) return index < OreChars.Length ? OreChars[index] : '?';
				if (TileFlags.TileIsItem(tile.UserFlags)) return index < ItemChars.Length ? ItemChars[index] : '?';
				return index < TypeChars.Length ? TypeChars[index] : '?';
			}
			return ' ';
		}

		/// The active objects that the scripts' GameObject fields hold: windows, popups, buttons, flags
		/// (not the objects that carry the game's own behaviour or physics).
		static IEnumerable<GameObject> ShownObjects()
		{
			var seen = new HashSet<GameObject>();
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (mb.GetType().Assembly != typeof(Scenes).Assembly && mb.GetType().Assembly != typeof(LevelManager).Assembly) continue;
				foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					object value = f.GetValue(mb);
					IEnumerable items = value is GameObject ? new[] { value } : value as IEnumerable<GameObject>;
					if (items == null) continue;
					foreach (GameObject go in items)
						if (go != null && go.activeInHierarchy && OnScreen(go) && seen.Add(go) && !go.GetComponents<Component>().Any(NotUI)) yield return go;
				}
			}
		}
	}
}
