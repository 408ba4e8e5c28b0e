using System.IO;
using System.Linq;
using Rotorz.Tile;
using UnityEngine;
using Xunit;

namespace MarsMiner.Tests
{
	public class MinerTests : HostRun
	{
		static PlayerManager Player { get { return PlayerManager.Instance; } }
		static TileSystem Tiles { get { return TileSystemManager.Instance.MineTileSystem; } }

		/// Slot 1 with these save tags (owned items and the like), in the Meteor mine, messages read.
		void EnterMeteor(string tags = "")
		{
			Directory.CreateDirectory(SaveFolder);
			File.WriteAllText(Path.Combine(SaveFolder, "SG1.dat"), "{\"startMessage\":true" + tags + "}");
			Run("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 1", "wait 0.1", "tap UIManager_LevelSelect.OnClick_MeteorButton", "wait 2.5",
				"tap UIManager_PopUp.HidePopUp", "wait 0.5");
		}

		/// Puts the miner (test setup) on the ground tile at that column of the surface row, a few tiles right of the pad.
		TileIndex StandAt(int row, int column)
		{
			Player.characterGO.transform.position = Tiles.WorldPositionFromTileIndex(new TileIndex(row, column)) - new Vector3(0, 0.5f, 0);
			Run("wait 0.3");
			return Player.GetPlayerTileIndex();
		}

		/// The first surface column right of the start whose ground below can be mined.
		TileIndex DiggableSpot()
		{
			TileIndex start = Player.GetPlayerTileIndex();
			for (int column = start.column + 1; ; column++)
			{
				TileData below = Tiles.GetTile(start.row + 1, column), at = Tiles.GetTile(start.row, column);
				if (below != null && TileFlags.TileCanBeMined(below.UserFlags) && (at == null || TileFlags.GetTileType(at.UserFlags) == TileType_ENUM.SkySurface))
					return new TileIndex(start.row, column);
			}
		}

		[Fact]
		public void TheMinerWalksDigsDownAndCollectsOre()
		{
			EnterMeteor();
			TileIndex start = Player.GetPlayerTileIndex();
			Run("stick 1 0", "wait 1", "stick 0 0");
			Assert.True(Player.GetPlayerTileIndex().column >= start.column + 2);
			Run("stick -1 0", "wait 0.5", "stick 0 0");
			Assert.True(Player.GetPlayerTileIndex().column < start.column + 2);

			TileIndex spot = StandAt(start.row, DiggableSpot().column);
			MineGenerator.Instance.ore_brushes[(int)TileOre_ENUM.Iron][0].Paint(Tiles, spot.row + 2, spot.column);
			string screen = Screen("stick 0 -1", "wait 6", "stick 0 0", "wait 1");
			Assert.True(Player.GetPlayerTileIndex().row >= spot.row + 3);
			Assert.True(Player.playerStats.totalTilesMined >= 3);
			Assert.Contains("flash: +1 Iron", screen);
			Assert.Contains("BackpackText: 1/10", screen);
			Assert.Contains("depthText: " + Player.playerDepth, screen);
			Assert.True(Player.o2Tank.O2Remaining < Player.o2Tank.currO2TankSize);
		}
	

		[Fact]
		public void TheMinerClimbsALadderOutOfAShaft()
		{
			EnterMeteor();
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Run("stick 0 -1", "wait 6", "stick 0 0", "wait 0.5");
			TileIndex bottom = Player.GetPlayerTileIndex();
			Assert.True(bottom.row >= spot.row + 3);
			for (int row = bottom.row; row > spot.row; row--)
			{
				Assert.True(MineManager.Instance.PlaceLadderAtIndex(new TileIndex(row, spot.column)));
			}
			Run("stick 0 1", "wait 3", "stick 0 0", "wait 0.5");
			Assert.True(Player.GetPlayerTileIndex().row <= spot.row + 1);
			Assert.Equal(CharacterState.IDLE, Player.controller.State);
		}

		[Fact]
		public void OwnedJumpDoubleJumpAndJetpackLiftTheMinerWhileFuelLasts()
		{
			EnterMeteor(",\"OwnJump\":1,\"OwnDoubleJump\":1,\"OwnJetPack\":1");
			float ground = Player.characterGO.transform.position.y;
			Run("press JumpButton", "wait 0.15");
			float first = Player.characterGO.transform.position.y;
			Run("release JumpButton", "press JumpButton", "wait 0.25", "release JumpButton");
			Assert.True(first > ground + 0.5f);
			Assert.True(Player.characterGO.transform.position.y > first + 0.5f);
			Run("wait 2");
			Assert.Equal(ground, Player.characterGO.transform.position.y, 1);

			Run("press JetpackButton", "release JetpackButton", "wait 1");
			Assert.True(Player.characterGO.transform.position.y > ground + 2);
			Assert.True(Player.fuelTank.fuelRemaining < Player.fuelTank.currFuelTankSize * 0.8f);
			Run("wait 4");
			Assert.Equal(0f, Player.fuelTank.fuelRemaining);
			Assert.False(Player.controller.jetpack.jetpackEnabled);
			Run("wait 3");
			Assert.Equal(ground, Player.characterGO.transform.position.y, 1);
		}

		[Fact]
		public void WithoutJumpTheMinerStaysOnTheGround()
		{
			EnterMeteor();
			float ground = Player.characterGO.transform.position.y;
			Run("press JumpButton", "wait 0.2", "release JumpButton");
			Assert.Equal(ground, Player.characterGO.transform.position.y, 2);
		}

		[Fact]
		public void AnEmptyFuelTankUsesAFuelRefillFromTheInventory()
		{
			EnterMeteor(",\"OwnJetPack\":1,\"NumFuelRefills\":1");
			Run("press JetpackButton", "release JetpackButton", "wait 4.5");
			Assert.Equal(0, Player.inventory.GetItemCount(InventoryItem_Enum.FuelRefill));
			Assert.True(Player.fuelTank.fuelRemaining > 50);
			Assert.True(Player.controller.jetpack.jetpackEnabled);
		}

		[Fact]
		public void RunningOutOfAirKillsTheMinerUnlessAnO2RefillIsCarried()
		{
			EnterMeteor(",\"NumO2Refills\":1");
			Player.o2Tank.O2Remaining = 0.2f;
			Run("stick 1 0", "wait 0.5", "stick 0 0");
			Assert.False(Player.playerDead);
			Assert.Equal(0, Player.inventory.GetItemCount(InventoryItem_Enum.O2Refill));
			Assert.True(Player.o2Tank.O2Remaining > Player.o2Tank.currO2TankSize - 5);

			Player.o2Tank.O2Remaining = 0.2f;
			Assert.Contains("miner: dead", Screen("stick -1 0", "wait 0.5", "stick 0 0"));
		}

		[Fact]
		public void ADeadMinerDropsTheBackpackAndRespawnsAsTheNextClone()
		{
			EnterMeteor();
			TileIndex respawn = Player.GetPlayerTileIndex();
			TileIndex spot = StandAt(respawn.row, DiggableSpot().column);
			Run("stick 0 -1", "wait 3", "stick 0 0", "wait 0.5");
			Player.backpack.AddToBackpack(TileOre_ENUM.Gold, false, false);
			Player.backpack.AddToBackpack(TileOre_ENUM.Iron, false, false);
			TileIndex died = Player.GetPlayerTileIndex();

			Run("tap UIManager_Inventory.UseSuicide", "wait 0.5");
			Assert.True(Player.playerDead);
			Assert.True(Player.characterModelGO.GetComponent<PlayerMecanimAnimator>().ragdollEnabled);
			Assert.Empty(Player.backpack.backpackList);
			GameObject bag = Assert.Single(MineManager.Instance.droppedBackpackLocationList);

			string screen = Screen("wait 6");
			Assert.False(Player.playerDead);
			Assert.Contains("flash: Clone 1", screen);
			Assert.Equal(respawn.column, Player.GetPlayerTileIndex().column);
			Assert.Equal(Player.o2Tank.currO2TankSize, Player.o2Tank.O2Remaining);

			StandAt(died.row, died.column);
			Run("wait 0.5");
			Assert.Equal(new[] { TileOre_ENUM.Gold, TileOre_ENUM.Iron }, Player.backpack.backpackList);
			Assert.Empty(MineManager.Instance.droppedBackpackLocationList);
			Assert.True(bag == null);
		}
	}
}
