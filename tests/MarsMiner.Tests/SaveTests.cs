using System.IO;
using System.Linq;
using Rotorz.Tile;
using UnityEngine;
using Xunit;

namespace MarsMiner.Tests
{
	public class SaveTests : MineRun
	{
		[Fact]
		public void ASavedGameContinuesInTheSameMineWhereTheMinerWas()
		{
			EnterMeteor(",\"cash\":5000");
			Run("stick 1 0", "wait 3", "stick 0 -1", "wait 4", "stick 0 0", "wait 0.5");
			Run("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.ClickUpgradeTab", "tap UIManager_Shop.BuyUpgradeBackpack", "tap UIManager_Shop.BuyLadder", "tap UIManager_Shop.HideShopMenu");
			Player.backpack.AddToBackpack(TileOre_ENUM.Ruby, false, false);
			MineManager.Instance.SpawnRandomOreObjects(new TileIndex(Player.GetPlayerTileIndex().row, Player.GetPlayerTileIndex().column + 6));
			Run("wait 1");
			Player.playerStats.totalTilesMined = 77;
			TileIndex at = Player.GetPlayerTileIndex();
			float o2 = Player.o2Tank.O2Remaining;
			int ores = MineManager.Instance.oreLocationList.Count(o => o != null);
			int artifacts = MineManager.Instance.artifactLocationList.Count - 1;
			MineManager.Instance.artifactLocationList.RemoveAt(0);
			string tiles = MineFlags();
			Run("tap UIManager_HUD.OnClick_SaveButton");

			System.Environment.SetEnvironmentVariable("MARSMINER_SEED", "8");
			Restart();
			Run("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 1", "wait 3");
			Assert.Equal(at.row, Player.GetPlayerTileIndex().row);
			Assert.Equal(at.column, Player.GetPlayerTileIndex().column);
			Assert.Equal(o2, Player.o2Tank.O2Remaining, 1);
			Assert.Equal(5000 - 1000 - 10, Player.inventory.cash);
			Assert.Equal(11, Player.inventory.GetItemCount(InventoryItem_Enum.Ladder));
			Assert.Equal(BackpackLevel_ENUM.Level2, Player.backpack.currBackpackLevel);
			Assert.Contains(TileOre_ENUM.Ruby, Player.backpack.backpackList);
			Assert.Equal(77, Player.playerStats.totalTilesMined);
			Assert.Equal(ores, MineManager.Instance.oreLocationList.Count);
			Assert.Equal(artifacts, MineManager.Instance.artifactLocationList.Count);
			Assert.Equal(tiles, MineFlags());
		}

		static string MineFlags()
		{
			TileSystem mine = TileSystemManager.Instance.MineTileSystem;
			return string.Join(",", Enumerable.Range(0, mine.RowCount).SelectMany(r => Enumerable.Range(0, mine.ColumnCount).Select(c => mine.GetTile(r, c)?.UserFlags ?? -1)));
		}

		[Fact]
		public void LaunchingSavesAndGoesToLevelSelect()
		{
			EnterMeteor();
			string screen = Screen("tap UIManager_HUD.OnClick_LaunchButton", "wait 0.2");
			Assert.Contains("scenes: LevelSelectScene", screen);
			string slot = ReadSave("SG1.dat");
			Assert.Contains("\"levelSelect\":true", slot);
			Assert.Contains("\"level\":0", slot);
			Assert.True(File.Exists(Path.Combine(SaveFolder, "SG1L0.dat")));
		}

		[Fact]
		public void CollectingTheLastArtifactClearsTheLevelAndOpensTheNextPlanet()
		{
			EnterMeteor();
			MineManager.Instance.artifactLocationList.RemoveRange(1, MineManager.Instance.artifactLocationList.Count - 1);
			Vector3 last = MineManager.Instance.artifactLocationList[0];
			Player.backpack.AddToBackpack(TileOre_ENUM.Artifact, true, false, last);
			string screen = Run("screen");
			Assert.Contains("popUpText: " + I2.Loc.ScriptLocalization.Get("Game/METEOR END MESSAGE"), screen);
			Assert.Contains("\"level0cleared\":true", ReadSave("SG1.dat"));
			Assert.True(LevelSelectCollider.IsLevelUnlocked(Level_Enum.Moon));

			Run("tap UIManager_PopUp.HidePopUp", "tap UIManager_HUD.OnClick_LaunchButton", "wait 0.2", "swipe -40 0");
			Assert.Contains("scenes: LoadingScene", Screen("tap Moon/Menu/MineButton", "wait 0.1"));
			Run("wait 2.5");
			Assert.Equal(Level_Enum.Moon, LevelManager.Instance.currentLevel);
			Assert.True(MineManager.Instance.MapLoaded);
		}
	}
}
