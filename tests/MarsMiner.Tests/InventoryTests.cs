using System.Linq;
using Rotorz.Tile;
using UnityEngine;
using Xunit;

namespace MarsMiner.Tests
{
	public class InventoryTests : MineRun
	{
		/// Digs a shaft a few tiles down from the first diggable surface spot; the miner stands at its bottom.
		TileIndex DigShaft()
		{
			StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Run("stick 0 -1", "wait 3", "stick 0 0", "wait 0.5");
			return Player.GetPlayerTileIndex();
		}

		static TileItem_ENUM? Item(TileSystem system, int row, int column)
		{
			TileData tile = system.GetTile(row, column);
			return tile != null && TileFlags.TileIsItem(tile.UserFlags) ? TileFlags.GetTileItemType(tile.UserFlags) : (TileItem_ENUM?)null;
		}

		[Fact]
		public void TheInventoryPanelHidesAndShowsWithItsCounts()
		{
			EnterMeteor(",\"NumDynamite\":2");
			Assert.Contains("inventoryBkg/dynamiteCountText: 2", Screen());
			Assert.DoesNotContain("dynamiteCountText", Screen("tap UIManager_Inventory.ShowHideInventory"));
			Assert.Contains("inventoryBkg/ladderCountText: 10", Screen("tap UIManager_Inventory.ShowHideInventory"));
			// only the slid panel hides what it holds: a label set down from its parent's top edge shows
			var label = new GameObject("topLabel", typeof(RectTransform));
			label.transform.SetParent(UIManager_HUD.Instance.transform, false);
			((RectTransform)label.transform).anchoredPosition = new Vector2(0, -40);
			label.AddComponent<UnityEngine.UI.Text>().text = "top";
			Assert.Contains("HUD/topLabel: top", Screen());
		}

		[Fact]
		public void ALadderGoesWhereTheMinerStandsInTheMine()
		{
			EnterMeteor();
			TileIndex bottom = DigShaft();
			string screen = Screen("tap UIManager_Inventory.UseLadder");
			Assert.Equal(TileItem_ENUM.Ladder, Item(Tiles, bottom.row, bottom.column));
			Assert.Contains("ladderCountText: 9", screen);
		}

		[Fact]
		public void ALadderCannotGoIntoATakenTile()
		{
			EnterMeteor();
			DigShaft();
			Run("tap UIManager_Inventory.UseLadder", "tap UIManager_Inventory.UseLadder");
			Assert.Equal(9, Player.inventory.GetItemCount(InventoryItem_Enum.Ladder));
		}

		[Fact]
		public void ASupportFillsTheOpenColumn()
		{
			EnterMeteor();
			TileIndex bottom = DigShaft();
			string screen = Screen("tap UIManager_Inventory.UseSupport");
			TileSystem supports = TileSystemManager.Instance.SupportTileSystem;
			Assert.Equal(TileItem_ENUM.Support, Item(supports, bottom.row, bottom.column));
			Assert.Equal(TileItem_ENUM.Support, Item(supports, bottom.row - 2, bottom.column));
			Assert.Contains("supportCountText: 4", screen);
		}

		[Fact]
		public void ABridgeGoesOverTheShaftAtTheSideChosenOnTheHud()
		{
			EnterMeteor();
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Tiles.EraseTile(spot.row + 1, spot.column + 1);
			Tiles.EraseTile(spot.row + 2, spot.column + 1);
			string picker = Screen("tap UIManager_Inventory.UseBridge");
			Assert.Contains("HUD/WorldCanvas/bridgeRightButton", picker);
			Assert.DoesNotContain("HUD/WorldCanvas/bridgeLeftButton", picker);
			string screen = Screen("tap HUD/WorldCanvas/bridgeRightButton");
			Assert.Equal(TileItem_ENUM.Bridge, Item(TileSystemManager.Instance.BridgeTileSystem, spot.row + 1, spot.column + 1));
			Assert.Contains("bridgeCountText: 2", screen);
			Assert.DoesNotContain("bridgeRightButton", screen);
			Run("stick 1 0", "wait 0.6", "stick 0 0", "wait 0.5");
			Assert.Equal(spot.row, Player.GetPlayerTileIndex().row);
			Assert.True(Player.GetPlayerTileIndex().column > spot.column);
		}

		[Fact]
		public void AnElevatorRidesItsShaftWithTheHudButtons()
		{
			EnterMeteor(",\"NumElevators\":1");
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Assert.Contains("HUD/WorldCanvas/elevatorCenterButton", Screen("tap UIManager_Inventory.UseElevator"));
			string screen = Screen("tap HUD/WorldCanvas/elevatorCenterButton", "wait 0.2");
			Assert.Contains("elevatorCountText: 0", screen);
			Assert.Contains("ElevatorUpButton", screen);
			Assert.Equal(TileItem_ENUM.Elevator, Item(Tiles, spot.row + PlayerInventory.ELEVATOR_SIZE - 1, spot.column));
			Assert.Equal(spot.row, Player.GetPlayerTileIndex().row);

			int bottom = spot.row + PlayerInventory.ELEVATOR_SIZE - 1;
			Run("press ElevatorDownButton", "wait 5", "release ElevatorDownButton", "wait 0.5");
			Assert.Equal(bottom, Player.GetPlayerTileIndex().row);
			Run("press ElevatorUpButton", "wait 2", "release ElevatorUpButton", "wait 0.5");
			int halfway = Player.GetPlayerTileIndex().row;
			Assert.InRange(halfway, spot.row + 1, bottom - 1);
			Run("wait 1");
			Assert.Equal(halfway, Player.GetPlayerTileIndex().row);
			Run("press ElevatorUpButton", "wait 5", "release ElevatorUpButton");
			Assert.Equal(spot.row, Player.GetPlayerTileIndex().row);
			Assert.DoesNotContain("ElevatorUpButton", Screen("stick 1 0", "wait 0.5", "stick 0 0"));
		}
		[Fact]
		public void TheSawTakesBackALadderAndASupport()
		{
			EnterMeteor(",\"NumSaw\":5");
			TileIndex bottom = DigShaft();
			Run("tap UIManager_Inventory.UseLadder");
			Assert.Contains("HUD/WorldCanvas/sawCenterButton", Screen("tap UIManager_Inventory.UseSaw"));
			Run("tap HUD/WorldCanvas/sawCenterButton");
			Assert.Null(Tiles.GetTile(bottom.row, bottom.column));
			Assert.Equal(10, Player.inventory.GetItemCount(InventoryItem_Enum.Ladder));

			Run("tap UIManager_Inventory.UseSupport", "tap UIManager_Inventory.UseSaw");
			string screen = Screen("tap HUD/WorldCanvas/sawCenterButton");
			Assert.Null(TileSystemManager.Instance.SupportTileSystem.GetTile(bottom.row - 1, bottom.column));
			Assert.Contains("supportCountText: 5", screen);
			Assert.Contains("sawActiveText: 1", screen);
		}

		[Fact]
		public void FiveCutsUseUpASaw()
		{
			EnterMeteor(",\"NumSaw\":5");
			DigShaft();
			for (int cut = 0; cut < 5; cut++) Run("tap UIManager_Inventory.UseLadder", "tap UIManager_Inventory.UseSaw", "tap HUD/WorldCanvas/sawCenterButton");
			string screen = Screen("tap UIManager_Inventory.UseLadder", "tap UIManager_Inventory.UseSaw");
			Assert.Contains("flash: -1 Saw", screen);
			Assert.Contains("sawActiveText: 0", screen);
			Assert.DoesNotContain("sawCenterButton", screen);
			Assert.False(Player.inventory.sawActive);
		}

		[Fact]
		public void DynamiteDropsAndBlastsTheRockAroundAfterItsFuse()
		{
			EnterMeteor(",\"NumDynamite\":1");
			TileIndex bottom = DigShaft();
			Run("tap UIManager_Inventory.UseDynamite", "wait 1");
			Dynamite stick = Object.FindObjectOfType<Dynamite>();
			Assert.NotNull(stick);
			Assert.Equal(bottom.row, Tiles.ClosestTileIndexFromWorld(stick.transform.position).row);
			Assert.NotNull(Tiles.GetTile(bottom.row, bottom.column + 1));
			string screen = Screen("wait 2.5");
			Assert.Null(Object.FindObjectOfType<Dynamite>());
			Assert.Null(Tiles.GetTile(bottom.row, bottom.column + 1));
			Assert.Null(Tiles.GetTile(bottom.row + 1, bottom.column - 1));
			Assert.Contains("dynamiteCountText: 0", screen);
		}

		[Fact]
		public void AnArmedExplosiveTipBreaksAFallingStoneAtOneStrike()
		{
			EnterMeteor(",\"OwnStonePickaxe\":1,\"NumExplosiveTips\":2");
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(Tiles, spot.row + 1, spot.column);
			string armed = Screen("tap UIManager_Inventory.UseExplosiveTip", "tap UIManager_Inventory.UseExplosiveTip");
			Assert.Contains("flash: Explosive tip armed", armed);
			Assert.Contains("explosiveTipCountText: 1", armed);
			Run("stick 0 -1", "wait 0.1", "stick 0 0");
			Assert.Null(Tiles.GetTile(spot.row + 1, spot.column));
			Assert.False(Player.inventory.ExplosiveTipArmed);
		}

		[Fact]
		public void AProspectorBotRevealsTheFogAround()
		{
			EnterMeteor(",\"NumPBots\":1");
			TileIndex at = Player.GetPlayerTileIndex();
			TileSystem fog = TileSystemManager.Instance.FogOfWarTileSystem;
			Assert.NotNull(fog.GetTile(at.row + 4, at.column));
			string screen = Screen("tap UIManager_Inventory.UseProspectorBot", "wait 0.1");
			Assert.Null(fog.GetTile(at.row + 4, at.column));
			Assert.Contains("flash: Map revealed", screen);
			Assert.Contains("pBotCountText: 0", screen);
		}

		[Fact]
		public void TheTeleporterTakesTheMinerBetweenItsNodeAndTheSurface()
		{
			EnterMeteor(",\"NumTeleporters\":1");
			TileIndex surface = Player.GetPlayerTileIndex();
			TileIndex bottom = DigShaft();
			string node = Screen("tap UIManager_Inventory.UseTeleporter", "wait 0.1");
			Assert.Contains("HUD/TeleportNodeButton", node);
			Assert.Contains("teleporterCountText: 0", node);
			string up = Screen("tap HUD/TeleportNodeButton", "wait 0.5");
			Assert.Equal(surface.row, Player.GetPlayerTileIndex().row);
			Assert.Contains("HUD/TeleportSurfaceButton", up);
			Assert.DoesNotContain("HUD/TeleportNodeButton", up);
			Run("tap HUD/TeleportSurfaceButton", "wait 0.5");
			Assert.Equal(bottom.row, Player.GetPlayerTileIndex().row);
			Assert.Equal(bottom.column, Player.GetPlayerTileIndex().column);
		}

		/// Lifts the miner (test setup) that many tiles above where he stands.
		void Lift(int tiles)
		{
			Player.characterGO.transform.position += new Vector3(0, tiles, 0);
		}

		[Fact]
		public void AParachuteOpensOnALongDropAndLandsTheMinerSafely()
		{
			EnterMeteor(",\"NumParachutes\":1");
			TileIndex ground = Player.GetPlayerTileIndex();
			Lift(12);
			Assert.Contains("Miner/Model/Parachute", Screen("wait 0.8"));
			string landed = Screen("wait 5");
			Assert.Equal(ground.row, Player.GetPlayerTileIndex().row);
			Assert.False(Player.playerDead);
			Assert.Contains("parachuteCountText: 0", landed);
			Assert.DoesNotContain("Miner/Model/Parachute", landed);
		}

		[Fact]
		public void ALongDropWithoutAParachuteKills()
		{
			EnterMeteor();
			Lift(5);
			Run("wait 2");
			Assert.False(Player.playerDead);
			Lift(12);
			Assert.Contains("miner: dead", Screen("wait 2"));
			Assert.Equal(1, Player.playerStats.totalFallDeaths);
		}

		[Fact]
		public void AHelmetSpikeBreaksAStoneFallingOnTheMiner()
		{
			EnterMeteor(",\"NumHelmetSpikes\":1");
			Assert.Contains("Miner/Model/helmetSpikeGO", Screen());
			TileIndex bottom = DigShaft();
			Tiles.EraseTile(bottom.row - 2, bottom.column);
			MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.StoneFall][0].Paint(Tiles, bottom.row - 2, bottom.column);
			Tiles.EraseTile(bottom.row - 1, bottom.column);
			Tiles.RefreshSurroundingTiles(new TileIndex(bottom.row - 1, bottom.column), RefreshFlags.PreservePaintedFlags);
			string screen = Screen("wait 3");
			Assert.False(Player.playerDead);
			Assert.Contains("flash: -1 Helmet Spike", screen);
			Assert.Contains("helmetSpikeCountText: 0", screen);
			Assert.DoesNotContain("helmetSpikeGO", screen);
		}

		[Fact]
		public void RefillsFillTheTanks()
		{
			EnterMeteor(",\"NumO2Refills\":1,\"NumFuelRefills\":1");
			Player.o2Tank.O2Remaining = 10;
			Player.fuelTank.fuelRemaining = 10;
			string screen = Screen("tap UIManager_Inventory.UseO2Refill", "tap UIManager_Inventory.UseFuelRefill");
			Assert.Equal(Player.o2Tank.currO2TankSize, Player.o2Tank.O2Remaining);
			Assert.Equal(Player.fuelTank.currFuelTankSize, Player.fuelTank.fuelRemaining);
			Assert.Contains("flash: O2 refilled", screen);
			Assert.Contains("flash: Fuel refilled", screen);
			Assert.Contains("o2RefillCountText: 0", screen);
			Assert.Contains("fuelRefillCountText: 0", screen);
		}

		[Fact]
		public void AnO2StationPlacedInTheMineRefillsAndOffersSaving()
		{
			EnterMeteor(",\"NumO2Stations\":1");
			TileIndex bottom = DigShaft();
			Player.o2Tank.O2Remaining = 10;
			string screen = Screen("tap UIManager_Inventory.UseO2Station", "wait 0.1");
			Assert.Equal(TileItem_ENUM.O2Station, Item(Tiles, bottom.row, bottom.column));
			Assert.Equal(Player.o2Tank.currO2TankSize, Player.o2Tank.O2Remaining, 0);
			Assert.Contains("HUD/SaveButton", screen);
			Assert.Contains("o2StationCountText: 0", screen);
		}

		[Fact]
		public void AStationNeedsAnOpenTile()
		{
			EnterMeteor(",\"NumO2Stations\":1,\"NumFuelStations\":1,\"NumStores\":1");
			DigShaft();
			string screen = Screen("tap UIManager_Inventory.UseO2Station", "tap UIManager_Inventory.UseFuelStation", "tap UIManager_Inventory.UseStore");
			Assert.Contains("fuelStationCountText: 1", screen);
			Assert.Contains("storeCountText: 1", screen);
		}

		[Fact]
		public void AStoreAndAFuelStationPlacedInTheMineServeTheMiner()
		{
			EnterMeteor(",\"NumFuelStations\":1,\"NumStores\":1");
			TileIndex bottom = DigShaft();
			Player.backpack.AddToBackpack(TileOre_ENUM.Gold, false, false);
			int cash = Player.inventory.cash;
			string store = Screen("tap UIManager_Inventory.UseStore", "wait 0.1");
			Assert.Equal(TileItem_ENUM.Store, Item(Tiles, bottom.row, bottom.column));
			Assert.Empty(Player.backpack.backpackList);
			Assert.True(Player.inventory.cash > cash);
			Assert.Contains("Shop/shopButton", store);

			Run("stick 0 -1", "wait 1.5", "stick 0 0", "wait 0.5");
			Player.fuelTank.fuelRemaining = 10;
			string fuel = Screen("tap UIManager_Inventory.UseFuelStation", "wait 0.1");
			Assert.Equal(TileItem_ENUM.FuelStation, Item(Tiles, Player.GetPlayerTileIndex().row, bottom.column));
			Assert.Equal(Player.fuelTank.currFuelTankSize, Player.fuelTank.fuelRemaining, 0);
			Assert.Contains("fuelStationCountText: 0", fuel);
		}

		[Fact]
		public void AnEnergyDrinkKeepsTheAirAndMakesTheMinerRunForItsTime()
		{
			EnterMeteor(",\"NumEnergyDrinks\":1");
			float air = Player.o2Tank.O2Remaining;
			string drunk = Screen("tap UIManager_Inventory.UseEnergyDrink");
			Assert.Contains("runningShoeActiveText: ON", drunk);
			Assert.Contains("energyDrinkCountText: 0", drunk);
			Run("stick 1 0", "wait 1", "stick -1 0", "wait 1", "stick 0 0");
			Assert.Equal(air, Player.o2Tank.O2Remaining);
			Assert.True(Player.RunningShoesActive());

			Assert.Contains("runningShoeActiveText: OFF", Screen("wait 13"));
			Run("stick 1 0", "wait 1", "stick 0 0");
			Assert.True(Player.o2Tank.O2Remaining < air);
		}

		[Fact]
		public void TheArtifactRadarShowsTheArtifactsLeft()
		{
			EnterMeteor(",\"NumArtifactRadar\":1");
			TileSystem fog = TileSystemManager.Instance.FogOfWarTileSystem;
			TileIndex[] artifacts = MineManager.Instance.artifactLocationList.Select(Tiles.ClosestTileIndexFromWorld).ToArray();
			Assert.NotEmpty(artifacts);
			Assert.All(artifacts, a => Assert.NotNull(fog.GetTile(a)));
			string screen = Screen("tap UIManager_Inventory.UseArtifactRadar", "wait 0.1");
			Assert.All(artifacts, a => Assert.Null(fog.GetTile(a)));
			Assert.Contains("flash: Artifacts revealed on map", screen);
			Assert.Contains("artifactRadarActiveText: 0", screen);
		}

		[Fact]
		public void TheFloppyDiskSavesTheGameAndIsKept()
		{
			EnterMeteor(",\"OwnFloppyDisk\":1");
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			string screen = Screen("tap UIManager_Inventory.UseFloppyDisk");
			Assert.Contains("flash: Game saved", screen);
			Assert.Contains("floppyDiskActiveText: YES", screen);
			Assert.True(ES2.Exists("SG1L0.dat?tag=playerLocation"));
			Assert.Equal(spot, Tiles.ClosestTileIndexFromWorld(ES2.Load<Vector3>("SG1L0.dat?tag=playerLocation")));
		}

		[Fact]
		public void GodModeKeepsTheAirAndStopsSuicideUntilToggledOff()
		{
			EnterMeteor(",\"OwnGodMode\":1");
			Assert.Contains("godModeActiveText: ON", Screen());
			float air = Player.o2Tank.O2Remaining;
			Run("stick 1 0", "wait 1", "stick 0 0", "tap UIManager_Inventory.UseSuicide", "wait 0.5");
			Assert.Equal(air, Player.o2Tank.O2Remaining);
			Assert.False(Player.playerDead);

			string off = Screen("tap UIManager_Inventory.UseGodMode");
			Assert.Contains("flash: God Mode OFF", off);
			Assert.Contains("godModeActiveText: OFF", off);
			Assert.True(Player.inventory.Own(InventoryItem_Enum.GodMode));
			Run("stick -1 0", "wait 1", "stick 0 0");
			Assert.True(Player.o2Tank.O2Remaining < air);
		}

		[Fact]
		public void InfiniteFuelKeepsTheTankFullUntilToggledOff()
		{
			EnterMeteor(",\"OwnInfiniteFuel\":1,\"OwnJetPack\":1");
			Assert.Contains("infFuelActiveText: ON", Screen());
			Run("press JetpackButton", "release JetpackButton", "wait 1", "press JetpackButton", "release JetpackButton", "wait 3");
			Assert.Equal(Player.fuelTank.currFuelTankSize, Player.fuelTank.fuelRemaining);

			string off = Screen("tap UIManager_Inventory.UseInfFuel");
			Assert.Contains("flash: Infinite Fuel OFF", off);
			Assert.Contains("infFuelActiveText: OFF", off);
			Run("press JetpackButton", "release JetpackButton", "wait 0.5", "press JetpackButton", "release JetpackButton");
			Assert.True(Player.fuelTank.fuelRemaining < Player.fuelTank.currFuelTankSize);
		}

		[Fact]
		public void RunningShoesToggleRunning()
		{
			EnterMeteor(",\"OwnRunningShoes\":1");
			float x = Player.characterGO.transform.position.x;
			Run("stick 1 0", "wait 1", "stick 0 0");
			float walked = Player.characterGO.transform.position.x - x;
			string on = Screen("tap UIManager_Inventory.UseRunningShoes");
			Assert.Contains("runningShoeActiveText: ON", on);
			x = Player.characterGO.transform.position.x;
			Run("stick 1 0", "wait 1", "stick 0 0");
			Assert.True(Player.characterGO.transform.position.x - x > walked * 1.5f);
			Assert.Contains("runningShoeActiveText: OFF", Screen("tap UIManager_Inventory.UseRunningShoes"));
			Assert.True(Player.inventory.Own(InventoryItem_Enum.RunningShoes));
		}
	}
}
