using System.IO;
using System.Linq;
using Rotorz.Tile;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace MarsMiner.Tests
{
	public class PurchaseTests : MineRun
	{

		string Global { get { return ReadSave("global.dat"); } }

		[Fact]
		public void TheStoreStartsWithTheLevelAndFillsThePriceLabels()
		{
			EnterMeteor();
			string shop = Screen("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.ClickSpecialTab");
			Assert.Contains("Credit1PriceText: USD $0.99", shop);
			Assert.Contains("NinjaSkinPriceText: USD $0.99", shop);
		}

		[Fact]
		public void UnpaidPurchasesGrantNothingAndCanBeStartedAgain()
		{
			EnterMeteor();
			SoundManager.Played.Clear();
			Run("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.BuySpecialCredits1", "tap UIManager_Shop.BuySpecialGodMode",
				"tap UIManager_Shop.BuySpecialSkinNinja", "tap UIManager_Shop.BuySpecialUnlock", "tap UIManager_Shop.BuySpecialCredits1");
			Assert.Equal(5, SoundManager.Played.Count(s => s == "Negative"));
			Assert.Equal(100, Player.inventory.cash);
			Assert.False(Player.inventory.Own(InventoryItem_Enum.GodMode) || Player.inventory.Own(InventoryItem_Enum.NinjaSkin));
			Assert.DoesNotContain("Own", Global);
			Assert.DoesNotContain("unlocked", Global);
		}

		[Fact]
		public void ApprovedPurchasesAreGrantedSavedAndRestoredInANewSlot()
		{
			EnterMeteor();
			Assert.True(UnityPurchasing.ApproveForTest("Credits1"));
			Assert.True(UnityPurchasing.ApproveForTest("CreditDoubler"));
			Assert.True(UnityPurchasing.ApproveForTest("NinjaSkin"));
			Assert.Equal(100 + 10000, Player.inventory.cash);
			Assert.Contains("\"cash\":10100", ReadSave("SG1.dat"));
			Assert.True(Player.inventory.Own(InventoryItem_Enum.CreditDoubler));
			Assert.Equal(CharacterSkin_ENUM.Ninja, Player.GetCharacterSkin());
			Assert.Contains("\"OwnCreditDoubler\":true", Global);
			Assert.Contains("\"OwnNinjaSkin\":true", Global);

			Restart();
			EnterMeteor("", 2);
			Assert.Equal(100, Player.inventory.cash);
			Assert.True(Player.inventory.Own(InventoryItem_Enum.CreditDoubler));
			Assert.True(Player.inventory.Own(InventoryItem_Enum.NinjaSkin));
			Player.SetCharacterSkin(CharacterSkin_ENUM.Default);
			Run("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.BuySpecialSkinNinja");
			Assert.Equal(CharacterSkin_ENUM.Ninja, Player.GetCharacterSkin());
			Assert.Equal(100, Player.inventory.cash);
		}

		[Fact]
		public void AnOwnedInfiniteCreditsPerkComesBackAsInfiniteCredits()
		{
			WriteSave("global.dat", "{\"OwnInfiniteCredits\":true}");
			EnterMeteor();
			Assert.True(Player.inventory.Own(InventoryItem_Enum.InfiniteCredits));
			Assert.False(Player.inventory.Own(InventoryItem_Enum.InfiniteFuel));
			int strength = Player.strength.currStrength;
			Run("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.ClickUpgradeTab", "tap UIManager_Shop.BuyUpgradeStrength");
			Assert.True(Player.strength.currStrength > strength);
			Assert.Equal(100, Player.inventory.cash);
		}

		[Fact]
		public void RestoringWithNothingToRestoreChangesNothing()
		{
			EnterMeteor();
			Run("tap UIManager_Shop.ShowShopMenu", "tap UIManager_Shop.ClickSpecialTab", "tap Purchaser.RestorePurchases");
			Assert.Equal(100, Player.inventory.cash);
			Assert.False(File.Exists(Path.Combine(SaveFolder, "global.dat")) && Global.Contains("Own"));
			SoundManager.Played.Clear();
			Run("tap UIManager_Shop.BuySpecialCredits2");
			Assert.Contains("Negative", SoundManager.Played);
		}

		[Fact]
		public void TheTrialWallHoldsUntilTheUnlockIsPaid()
		{
			EnterMeteor();
			TileIndex start = Player.GetPlayerTileIndex();
			int column = start.column + 12;
			for (int row = start.row; row < 60; row++) Tiles.EraseTile(row, column);
			Player.characterGO.transform.position = Tiles.WorldPositionFromTileIndex(new TileIndex(59, column)) - new Vector3(0, 0.5f, 0);
			string popUp = Screen("wait 0.5", "stick 0 -1", "wait 6", "stick 0 0");
			Assert.Contains("UIManager_PopUp/unlockPopUpWindow", popUp);
			Assert.Contains("Unlock the full game for $0.99 and mine every planet.", popUp);
			Assert.Equal(59, Player.GetPlayerTileIndex().row);

			SoundManager.Played.Clear();
			Run("tap UIManager_PopUp.OnClick_Unlock");
			Assert.Contains("Negative", SoundManager.Played);
			Assert.NotNull(TileSystemManager.Instance.BridgeTileSystem.GetTile(60, column));

			Assert.True(UnityPurchasing.ApproveForTest("Unlock"));
			Assert.Null(TileSystemManager.Instance.BridgeTileSystem.GetTile(60, column));
			Assert.Contains("\"unlocked\":true", Global);
			Assert.DoesNotContain("unlockPopUpWindow", Run("screen"));
		}

		[Fact]
		public void TapsReachOnlyWhatTheButtonsCallSoTheTrialWallAndTheShopHold()
		{
			EnterMeteor();
			string output = Run("tap MineManager.UnlockMap", "tap PlayerInventory.AddItem JetPack", "tap TileMapSerializer.SaveTileSystems 1 0");
			Assert.Equal(3, output.Split("is no button's handler").Length - 1);
			Assert.NotNull(TileSystemManager.Instance.BridgeTileSystem.GetTile(60, Player.GetPlayerTileIndex().column));
			Assert.False(Player.inventory.Own(InventoryItem_Enum.JetPack));
			Assert.False(File.Exists(Path.Combine(SaveFolder, "SG1L0.dat")));
		}

		[Fact]
		public void TheRewardedAdDropsABoxAndCountsTowardsTheLimit()
		{
			EnterMeteor();
			Assert.Contains("HUD/rewardButton", Screen("wait 30"));
			Assert.Contains("HUD/rewardPopup", Screen("tap UIManager_HUD.OnClickRewardsButton"));
			Run("tap UIManager_HUD.OnClickRewardsPopupYes", "wait 0.5");
			Assert.Contains(Object.FindObjectsOfType<Ore>(), o => o.type == TileOre_ENUM.Box);
			Assert.Contains("\"RewardCount\":1", Global);
			Assert.Contains("RewardTime", Global);
			Assert.False(UIManager_HUD.Instance.RewardAvailable());
		}

		[Fact]
		public void SixRewardsInTwelveHoursAreTheLimit()
		{
			long hourAgo = System.DateTime.Now.AddHours(-1).ToBinary();
			WriteSave("global.dat", "{\"RewardTime\":" + hourAgo + ",\"RewardCountTime\":" + hourAgo + ",\"RewardCount\":6}");
			EnterMeteor();
			Assert.False(UIManager_HUD.Instance.RewardAvailable());
			WriteSave("global.dat", "{\"RewardTime\":" + hourAgo + ",\"RewardCountTime\":" + hourAgo + ",\"RewardCount\":5}");
			Assert.True(UIManager_HUD.Instance.RewardAvailable());
		}

		[Fact]
		public void FreeCreditsComeOnceFromFacebookThenFromAnAdEveryFiveMinutes()
		{
			EnterMeteor();
			Assert.DoesNotContain("freeCreditsPopUp", Screen("tap UIManager_Shop.ShowShopMenu"));
			Assert.Contains("freeCreditsPopUpFacebook", Screen("tap UIManager_Shop.OnClick_FreeCredits"));
			Run("tap UIManager_Shop.OnClick_FreeCreditsFacebook_OK");
			Assert.Equal(350, Player.inventory.cash);
			Assert.Contains("freeCreditsPopUpAd", Screen("tap UIManager_Shop.OnClick_FreeCredits"));
			Run("tap UIManager_Shop.OnClick_FreeCreditsAd_OK");
			Assert.Equal(450, Player.inventory.cash);
			Assert.Contains("freeCreditTime", Global);
			Assert.DoesNotContain("freeCreditsButton", Screen("tap UIManager_Shop.HideShopMenu", "tap UIManager_Shop.ShowShopMenu"));
		}

		[Fact]
		public void AchievementsLeaderboardsAndAnalyticsReachTheirServices()
		{
			EnterMeteor();
			Player.playerStats.totalTilesMined = 60;
			Player.SubmitGameCenterUpdatesForMining();
			Assert.True(CloudOnce.Achievements.NewbieMiner.IsUnlocked);
			Assert.True(CloudOnce.Leaderboards.TopMiners.HighScore >= 60);
			MineManager.Instance.artifactLocationList.Clear();
			MineManager.Instance.CheckArtifactsCollected();
			Assert.True(CloudOnce.Achievements.AsteroidMiner.IsUnlocked);
			Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, e => e.name == "LevelSceneLoaded" && (string)e.data["newOrLoad"] == "new");
		}
	}
}
