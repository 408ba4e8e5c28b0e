using System.IO;
using System.Linq;
using Rotorz.Tile;
using UnityEngine;
using Xunit;

namespace MarsMiner.Tests
{
	public class ShopTests : MineRun
	{
		/// Walks the miner along the surface to the first tile holding that station.
		string WalkTo(TileItem_ENUM station)
		{
			TileIndex at = Player.GetPlayerTileIndex();
			int column = Enumerable.Range(0, Tiles.ColumnCount).First(c => Tiles.GetTile(at.row, c) != null && TileFlags.GetTileItemType(Tiles.GetTile(at.row, c).UserFlags) == station);
			Run(column > at.column ? "stick 1 0" : "stick -1 0");
			for (int i = 0; i < 200 && Player.GetPlayerTileIndex().column != column; i++) Run("wait 0.02");
			return Screen("stick 0 0", "wait 0.2");
		}

		[Fact]
		public void TheStoreSellsTheBackpackAndShowsTheShopButtonOnlyThere()
		{
			EnterMeteor(",\"OwnCreditDoubler\":1");
			Player.backpack.AddToBackpack(TileOre_ENUM.Gold, false, false);
			Player.backpack.AddToBackpack(TileOre_ENUM.Iron, false, false);
			string store = WalkTo(TileItem_ENUM.Store);
			int earned = 2 * (PriceSheet.OrePrice[(int)TileOre_ENUM.Gold] + PriceSheet.OrePrice[(int)TileOre_ENUM.Iron]);
			Assert.Equal(100 + earned, Player.inventory.cash);
			Assert.Equal(earned, Player.playerStats.totalCashEarned);
			Assert.Contains("BackpackText: 0/10", store);
			Assert.Contains("Shop/shopButton", store);
			Assert.DoesNotContain("Shop/shopButton", WalkTo(TileItem_ENUM.Rocket));
		}

		[Fact]
		public void StationsRefillTheTanksAndShowTheirButtons()
		{
			EnterMeteor();
			Player.o2Tank.O2Remaining = 10;
			Player.fuelTank.fuelRemaining = 10;
			Assert.Contains("HUD/SaveButton", WalkTo(TileItem_ENUM.O2Station));
			Assert.Equal(Player.o2Tank.currO2TankSize, Player.o2Tank.O2Remaining, 0);
			WalkTo(TileItem_ENUM.FuelStation);
			Assert.Equal(Player.fuelTank.currFuelTankSize, Player.fuelTank.fuelRemaining, 0);
			string rocket = WalkTo(TileItem_ENUM.Rocket);
			Assert.Contains("HUD/LaunchButton", rocket);
			Assert.DoesNotContain("HUD/SaveButton", rocket);
		}

		[Fact]
		public void TheShopOpensOnItsTabsAndBuysAndSellsItems()
		{
			EnterMeteor(",\"cash\":3000");
			string open = Screen("tap UIManager_Shop.ShowShopMenu");
			Assert.Contains("Shop/shopWindow/itemsScrollView", open);
			Assert.Contains("shopMoneyText: 3000", open);
			Assert.DoesNotContain("controls: ", open);

			string bought = Screen("tap UIManager_Shop.BuyElevator", "tap UIManager_Shop.BuyLadder");
			Assert.Equal(3000 - 2000 - 10, Player.inventory.cash);
			Assert.Contains("elevatorOwnedText: OWNED: 1", bought);
			Assert.Contains("ladderOwnedText: OWNED: 11", bought);
			Assert.Contains("shopMoneyText: 990", bought);

			Run("tap UIManager_Shop.SellElevator");
			Assert.Equal(990 + 1000, Player.inventory.cash);
			Run("tap UIManager_Shop.SellElevator");
			Assert.Equal(1990, Player.inventory.cash);

			Assert.Contains("Shop/shopWindow/upgradesScrollView", Screen("tap UIManager_Shop.ClickUpgradeTab"));
			Assert.Contains("Shop/shopWindow/specialScrollView", Screen("tap UIManager_Shop.ClickSpecialTab"));
			string closed = Screen("tap UIManager_Shop.HideShopMenu");
			Assert.DoesNotContain("shopWindow", closed);
			Assert.Contains("controls: ", closed);
		}

		[Fact]
		public void AShortPurseBuysNothingAndOpensTheCreditsPopUp()
		{
			EnterMeteor();
			string screen = Screen("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.BuyTeleporter");
			Assert.Equal(100, Player.inventory.cash);
			Assert.Equal(0, Player.inventory.GetItemCount(InventoryItem_Enum.Teleporter));
			Assert.Contains("UIManager_PopUp/creditsPopUpWindow", screen);
			Assert.Contains("Shop/creditShopWindow", Screen("tap UIManager_PopUp.OnClick_GetCredits"));
		}

		[Fact]
		public void OneTimeBuysAndUpgradeLadders()
		{
			EnterMeteor(",\"cash\":500000");
			Run("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.BuyJetpack", "tap UIManager_Shop.BuyJetpack");
			Assert.Equal(500000 - 20000, Player.inventory.cash);

			Run("tap UIManager_Shop.BuyMiningLaserCharge");
			Assert.False(Player.inventory.Own(InventoryItem_Enum.MiningLaserCharge));
			Run("tap UIManager_Shop.BuyUpgradeJump", "tap UIManager_Shop.BuyUpgradeJump");
			Assert.True(Player.inventory.Own(InventoryItem_Enum.Jump) && Player.inventory.Own(InventoryItem_Enum.DoubleJump));
			Assert.True(Player.controller.jump.canDoubleJump);
			Run("tap UIManager_Shop.BuyUpgradePickaxe");
			Assert.True(Player.inventory.Own(InventoryItem_Enum.StonePickaxe));
			Assert.False(Player.inventory.Own(InventoryItem_Enum.ZirconiaPickaxe));
			int cash = Player.inventory.cash;
			Run("tap UIManager_Shop.BuyUpgradeJump");
			Assert.Equal(cash, Player.inventory.cash);
		}

		[Fact]
		public void UpgradesRaiseTheirLevelUpToTheCapAndChangeWhatTheyGovern()
		{
			EnterMeteor(",\"cash\":10000000");
			int size = Player.backpack.currBackpackSize;
			float o2 = Player.o2Tank.currO2TankSize;
			int strength = Player.strength.currStrength;
			string screen = Screen("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.ClickUpgradeTab", "tap UIManager_Shop.BuyUpgradeBackpack",
				"tap UIManager_Shop.BuyUpgradeO2Tank", "tap UIManager_Shop.BuyUpgradeStrength");
			Assert.True(Player.backpack.currBackpackSize > size);
			Assert.True(Player.o2Tank.currO2TankSize > o2);
			Assert.True(Player.strength.currStrength > strength);
			Assert.Contains("shopWindow/BackpackPip1", screen);
			Assert.DoesNotContain("shopWindow/BackpackPip2", screen);

			Run("tap UIManager_Shop.BuyMiningLaser", "tap UIManager_Shop.BuyMiningLaserCharge");
			Assert.True(Player.inventory.Own(InventoryItem_Enum.MiningLaserCharge));

			for (int i = 0; i < 12; i++) Run("tap UIManager_Shop.BuyUpgradeBackpack");
			Assert.Equal(BackpackLevel_ENUM._MaxLevel, Player.backpack.currBackpackLevel);
			Assert.Contains("BackpackUpgradePriceText: MAX", Run("screen"));
		}

		[Fact]
		public void InGameMessagesQueueAndHideTheControlsWhileTheyShow()
		{
			EnterMeteor();
			string first = Screen("tap UIManager_PopUp.AddToMessageQueue one", "tap UIManager_PopUp.AddToMessageQueue two");
			Assert.Contains("popUpText: one", first);
			Assert.DoesNotContain("controls: ", first);
			Assert.Contains("popUpText: two", Screen("tap UIManager_PopUp.HidePopUp"));
			string done = Screen("tap UIManager_PopUp.HidePopUp");
			Assert.DoesNotContain("popUpWindow", done);
			Assert.Contains("controls: ", done);
		}

		[Fact]
		public void InfoButtonsShowTheirTextInTheInfoPopUp()
		{
			EnterMeteor();
			string info = Screen("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.ShowShopInfo_Equip_Ladder");
			Assert.Contains("infoPopUpText: " + I2.Loc.ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[0]), info);
			Assert.DoesNotContain("infoPopUpWindow", Screen("tap UIManager_PopUp.HideInfoPopUp"));
		}

		[Fact]
		public void SellingSawsReturnsCreditsOnlyForAFullSaw()
		{
			EnterMeteor(",\"NumSaw\":3");
			Run("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.SellSaw");
			Assert.Equal(100, Player.inventory.cash);
			Assert.Equal(1, Player.inventory.GetItemCount(InventoryItem_Enum.Saw));
		}

		[Fact]
		public void StatsWindowShowsThePlayerStatistics()
		{
			EnterMeteor();
			Player.playerStats.totalTilesMined = 42;
			string stats = Screen("tap UIManager_Stats.ShowStatsWindow");
			Assert.Contains("UIManager_Stats/statsWindow/tilesMinedStat: 42", stats);
			Assert.DoesNotContain("statsWindow", Screen("tap UIManager_Stats.HideStatsWindow"));
		}
	}
}
