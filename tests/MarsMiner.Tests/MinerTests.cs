using System.Linq;
using Rotorz.Tile;
using UnityEngine;
using Xunit;

namespace MarsMiner.Tests
{
	public class MinerTests : MineRun
	{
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
			TileIndex now = Player.GetPlayerTileIndex();
			Assert.Null(TileSystemManager.Instance.FogOfWarTileSystem.GetTile(now.row, now.column + Player.flashlight.currFlashlightFogRadius));
		}

		[Fact]
		public void ABoxOpensFromTheHudAndAnArtifactLeavesTheList()
		{
			EnterMeteor();
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			MineGenerator.Instance.ore_brushes[(int)TileOre_ENUM.Box][0].Paint(Tiles, spot.row + 1, spot.column);
			Assert.Contains("HUD/OpenButton", Screen("stick 0 -1", "wait 4", "stick 0 0", "wait 0.5"));
			int items = Items();
			Run("tap UIManager_HUD.OnClick_OpenButton", "wait 0.5");
			Assert.True(Items() > items || Object.FindObjectsOfType<Ore>().Length > 0);
			Assert.DoesNotContain(Object.FindObjectsOfType<Ore>(), o => o.type == TileOre_ENUM.Box);

			TileIndex at = Player.GetPlayerTileIndex();
			MineGenerator.Instance.ore_brushes[(int)TileOre_ENUM.Artifact][0].Paint(Tiles, at.row + 1, at.column);
			MineManager.Instance.artifactLocationList.Add(Tiles.WorldPositionFromTileIndex(new TileIndex(at.row + 1, at.column)));
			int artifacts = MineManager.Instance.artifactLocationList.Count;
			Run("stick 0 -1", "wait 4", "stick 0 0", "wait 0.5");
			Assert.Contains(TileOre_ENUM.Artifact, Player.backpack.backpackList);
			Assert.Equal(artifacts - 1, MineManager.Instance.artifactLocationList.Count);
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
			// a swipe flings the body the way it went
			Rigidbody body = Player.characterModelGO.GetComponent<PlayerMecanimAnimator>().root.GetComponent<Rigidbody>();
			Vector3 before = body.velocity;
			Run("swipe 100 100");
			Vector3 push = body.velocity - before;
			Assert.Equal(push.x, push.y, 0.3);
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
	

		[Fact]
		public void AFallingStoneThatLandsOnTheMinerKillsIt()
		{
			EnterMeteor();
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Run("stick 0 -1", "wait 3", "stick 0 0", "wait 0.5");
			TileIndex bottom = Player.GetPlayerTileIndex();
			Tiles.EraseTile(bottom.row - 2, bottom.column);
			MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(Tiles, bottom.row - 2, bottom.column);
			Tiles.EraseTile(bottom.row - 1, bottom.column);
			Tiles.RefreshSurroundingTiles(new TileIndex(bottom.row - 1, bottom.column), RefreshFlags.PreservePaintedFlags);
			Run("wait 3");
			Assert.True(Player.playerDead);
			Assert.Equal(1, Player.playerStats.totalStoneDeaths);
		}

		[Fact]
		public void StonesNeedTheirPickaxe()
		{
			EnterMeteor(",\"OwnStonePickaxe\":1");
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Tiles.EraseTile(spot.row + 1, spot.column);
			MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.StoneNoFall][0].Paint(Tiles, spot.row + 1, spot.column);
			Run("stick 0 -1", "wait 2", "stick 0 0");
			Assert.Equal(TileType_ENUM.StoneNoFall, TileFlags.GetTileType(Tiles.GetTile(spot.row + 1, spot.column).UserFlags));

			MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(Tiles, spot.row + 1, spot.column);
			Run("stick 0 -1", "wait 2", "stick 0 0");
			Assert.True(Player.GetPlayerTileIndex().row > spot.row);
		}

		[Fact]
		public void StrongerMinersCrackATileThroughItsStatesInFewerStrikes()
		{
			EnterMeteor();
			TileIndex index = new TileIndex(MineManager.Instance.respawnPoint.row + 20, 30);
			int Strikes(int strength)
			{
				MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.Ground2][0].Paint(Tiles, index);
				int strikes = 0;
				var states = new System.Collections.Generic.List<TileState_ENUM>();
				while (Tiles.GetTile(index) != null && strikes < 50)
				{
					states.Add(TileFlags.GetTileState(Tiles.GetTile(index).UserFlags));
					MineManager.Instance.MineTileAtIndex(index, false, false, strength, MineDirection.FROMABOVE);
					strikes++;
				}
				Assert.Equal(TileState_ENUM.Crack3, states.Last());
				return strikes;
			}
			int weak = Strikes(1), strong = Strikes(3);
			Assert.Equal(4 * (TileFlags.GetStrikesToNextState(MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.Ground2][0].userFlags) + 1), weak);
			Assert.True(strong < weak);
		}

		[Fact]
		public void AFullBackpackLeavesTheOreLying()
		{
			EnterMeteor();
			for (int i = 0; i < Player.backpack.currBackpackSize; i++) Assert.True(Player.backpack.AddToBackpack(TileOre_ENUM.Iron, false, false));
			Assert.False(Player.backpack.AddToBackpack(TileOre_ENUM.Iron, false, false));
			MineManager.Instance.SpawnRandomOreObjects(Player.GetPlayerTileIndex());
			Run("wait 1");
			Assert.Equal(Player.backpack.currBackpackSize, Player.backpack.backpackList.Count);
			Assert.NotEmpty(Object.FindObjectsOfType<Ore>());
		}

		[Fact]
		public void TheMiningLaserShootsOneTileAndTheChargedShotSeveral()
		{
			EnterMeteor(",\"OwnMiningLaser\":1,\"OwnMiningLaserCharge\":1");
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Run("stick 0 -1", "wait 3", "stick 0 0", "stick 1 0", "wait 0.1", "stick 0 0", "wait 0.5");
			TileIndex at = Player.GetPlayerTileIndex();
			for (int column = at.column + 1; column <= at.column + 8; column++)
				MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.Ground0][0].Paint(Tiles, at.row, column);
			Run("press MiningLaserButton", "release MiningLaserButton", "wait 1");
			Assert.Null(Tiles.GetTile(at.row, at.column + 1));
			Assert.NotNull(Tiles.GetTile(at.row, at.column + 2));

			Run("press MiningLaserButton", "wait 1.5", "release MiningLaserButton", "wait 2");
			Assert.Null(Tiles.GetTile(at.row, at.column + 2));
			Assert.Null(Tiles.GetTile(at.row, at.column + 4));
		}

		static int Items()
		{
			return System.Enum.GetValues(typeof(InventoryItem_Enum)).Cast<InventoryItem_Enum>().Where(i => i != InventoryItem_Enum._NUM_ITEMS).Sum(Player.inventory.GetItemCount);
		}
	}
}
