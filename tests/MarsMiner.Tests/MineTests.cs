using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rotorz.Tile;
using Xunit;

namespace MarsMiner.Tests
{
	public class MineTests : HostRun
	{
		/// Starts a new game in slot 1 and enters the planet's mine; returns the screen once it is loaded.
		string EnterMine(Level_Enum planet, bool fromMenu = true)
		{
			if (fromMenu) Run("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 1", "wait 0.1");
			Run("tap UIManager_LevelSelect.OnClick_" + planet + "Button", "wait 0.1");
			for (int i = 0; i < 100 && !MineManager.Instance.MapLoaded; i++) Run("wait 0.1");
			string loading = Screen();
			Run("wait 0.5");
			return loading + Screen();
		}

		static Dictionary<string, int> Census(TileSystem system)
		{
			var count = new Dictionary<string, int>();
			for (int row = 0; row < system.RowCount; row++)
				for (int column = 0; column < system.ColumnCount; column++)
				{
					TileData tile = system.GetTile(row, column);
					if (tile == null) continue;
					string name = TileFlags.TileIsOre(tile.UserFlags) ? TileFlags.GetTileOreType(tile.UserFlags).ToString()
						: TileFlags.TileIsItem(tile.UserFlags) ? TileFlags.GetTileItemType(tile.UserFlags).ToString()
						: TileFlags.GetTileType(tile.UserFlags).ToString();
					count[name] = count.TryGetValue(name, out int n) ? n + 1 : 1;
				}
			return count;
		}

		static string Tiles(TileSystem system)
		{
			var text = new System.Text.StringBuilder();
			for (int row = 0; row < system.RowCount; row++)
				for (int column = 0; column < system.ColumnCount; column++)
				{
					TileData tile = system.GetTile(row, column);
					text.Append(tile == null ? "-" : tile.UserFlags + "/" + tile.brush.name).Append(column + 1 < system.ColumnCount ? " " : "\n");
				}
			return text.ToString();
		}

		static string AllTiles()
		{
			TileSystemManager systems = TileSystemManager.Instance;
			return string.Join("|", new[] { systems.MineTileSystem, systems.BackgroundTileSystem, systems.SupportTileSystem, systems.BridgeTileSystem }.Select(Tiles));
		}

		[Fact]
		public void EachPlanetGeneratesItsMineAndGoesOnToLevelScene()
		{
			for (Level_Enum planet = Level_Enum.Meteor; planet <= Level_Enum.Mars; planet++)
			{
				if (planet != Level_Enum.Meteor) { Restart(); Run("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 1", "wait 0.1"); }
				string screens = EnterMine(planet, planet == Level_Enum.Meteor);
				Assert.Contains("LoadingText: ", screens);
				Assert.Contains("scenes: LoadingScene, LevelScene", screens);

				LevelParams level = MineGenerator.Instance.levelParams[(int)planet];
				TileSystem mine = TileSystemManager.Instance.MineTileSystem;
				Assert.Equal((level.size_y, level.size_x), (mine.RowCount, mine.ColumnCount));
				var tiles = Census(mine);
				foreach (string item in new[] { "Boundary", "GroundSurface", "Ground0", "StoneFall", "StoneNoFall", "Iron", "Elevator", "Respawn", "Store", "O2Station", "FuelStation", "Rocket" })
					Assert.True(tiles.ContainsKey(item), planet + " has no " + item);
				Assert.Equal(level.crustLevel1Enabled, tiles.ContainsKey("Ground1") && tiles.ContainsKey("Silver"));
				Assert.Equal(level.crustLevel2Enabled, tiles.ContainsKey("Ground2") && tiles.ContainsKey("Gold"));
				Assert.Equal(level.crustLevel3Enabled, tiles.ContainsKey("Ground3") && tiles.ContainsKey("Platinum"));
				Assert.Equal(level.artifactDensity, tiles["Artifact"]);
				Assert.Equal(level.artifactDensity, MineManager.Instance.artifactLocationList.Count);
				Assert.Equal(planet == Level_Enum.Meteor, Census(TileSystemManager.Instance.BridgeTileSystem).ContainsKey("EndOfTrial"));
				Assert.True(Census(TileSystemManager.Instance.FogOfWarTileSystem).Values.Sum() > mine.ColumnCount * 10);

				TileIndex respawn = MineManager.Instance.respawnPoint;
				Assert.Equal(TileItem_ENUM.Respawn, TileFlags.GetTileItemType(mine.GetTile(respawn.row + 1, respawn.column).UserFlags));
				Assert.Equal(mine.WorldPositionFromTileIndex(respawn).y, MineManager.Instance.startPoint.y, 3);
			}
		}

		[Fact]
		public void TheSameSeedGivesTheSameMineAndAnotherSeedAnother()
		{
			EnterMine(Level_Enum.Moon);
			string first = AllTiles();
			Restart();
			EnterMine(Level_Enum.Moon);
			Assert.Equal(first, AllTiles());

			System.Environment.SetEnvironmentVariable("MARSMINER_SEED", "8");
			Restart();
			EnterMine(Level_Enum.Moon);
			Assert.NotEqual(first, AllTiles());
		}

		[Fact]
		public void SavedTilesLoadBackWhenThePlanetIsEnteredAgain()
		{
			EnterMine(Level_Enum.Star);
			TileSystem mine = TileSystemManager.Instance.MineTileSystem;
			mine.EraseTile(MineManager.Instance.respawnPoint.row + 8, MineManager.Instance.respawnPoint.column + 3);
			MineManager.Instance.tileMapSerializer.SaveTileSystems(1, (int)Level_Enum.Star);
			string saved = AllTiles();

			System.Environment.SetEnvironmentVariable("MARSMINER_SEED", "8");
			Restart();
			EnterMine(Level_Enum.Star);
			Assert.Equal(saved, AllTiles());
			Assert.Equal("load", UnityEngine.Analytics.Analytics.SentEvents.Last(e => e.name == "LevelSceneLoaded").data["newOrLoad"]);
		}

		[Fact]
		public void AMineFileWithoutTilesFallsBackToGeneration()
		{
			WriteSave("SG1L1.dat", "{\"playerLocation\":{\"x\":1,\"y\":2,\"z\":0}}");
			EnterMine(Level_Enum.Moon);
			Assert.True(MineManager.Instance.MapLoaded);
			Assert.True(Census(TileSystemManager.Instance.MineTileSystem).ContainsKey("Respawn"));
		}

		[Fact]
		public void TheScreenShowsTheSurfaceStationsAndGround()
		{
			string screen = EnterMine(Level_Enum.Meteor);
			Assert.Contains("legend: ", screen);
			string[] rows = screen.Split('\n');
			int surface = System.Array.FindIndex(rows, r => !r.StartsWith("legend") && r.Contains("r") && r.Contains("$") && r.Contains("o") && r.Contains("f") && r.Contains("^"));
			Assert.True(surface > 0, screen);
			Assert.Contains("_", rows[surface + 1]);
			Assert.Contains("~", rows[surface + 3]);
		}

		[Fact]
		public void BrushFlagsReadAsTheirTilesThroughTileFlags()
		{
			EnterMine(Level_Enum.Mars);
			BrushArray2D standard = MineGenerator.Instance.mine_brushes, ores = MineGenerator.Instance.ore_brushes;
			int ground = standard[(int)TileType_ENUM.Ground2][0].userFlags;
			Assert.True(TileFlags.TileIsGround(ground) && TileFlags.TileCanBeMined(ground) && !TileFlags.TileCanFall(ground));
			Assert.Equal(TileState_ENUM.Crack2, TileFlags.GetTileState(standard[(int)TileType_ENUM.Ground2][2].userFlags));
			Assert.True(TileFlags.TileCanFall(standard[(int)TileType_ENUM.StoneFall][0].userFlags));
			Assert.Equal(TileType_ENUM.StoneNoFall, TileFlags.GetTileType(standard[(int)TileType_ENUM.StoneNoFall][0].userFlags));
			int gold = ores[(int)TileOre_ENUM.Gold][0].userFlags;
			Assert.True(TileFlags.TileIsOre(gold) && !TileFlags.TileIsGround(gold));
			Assert.Equal(TileOre_ENUM.Gold, TileFlags.GetTileOreType(gold));
			Assert.Equal(TileType_ENUM._Invalid, TileFlags.GetTileType(gold));
			int store = MineManager.Instance.item_brushes[(int)TileItem_ENUM.Store][0].userFlags;
			Assert.Equal(TileItem_ENUM.Store, TileFlags.GetTileItemType(store));
			Assert.False(TileFlags.TileIsOre(store));
			Assert.True(TileFlags.GetStrikesToNextState(standard[(int)TileType_ENUM.Ground3][0].userFlags) > TileFlags.GetStrikesToNextState(standard[(int)TileType_ENUM.Ground0][0].userFlags));
		}
	}
}
