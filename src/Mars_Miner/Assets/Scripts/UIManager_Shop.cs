/*
 * Drives the in-game shop window: it fills price, owned-count and upgrade-progress labels from the
 * shared PriceSheet and the PlayerManager singleton, and routes each button press to a purchase or
 * sale. Item and upgrade buys spend in-game cash through the player's inventory or upgrades object
 * and then redraw the labels. Most special items either grant the item directly when a saved flag
 * shows it was already paid for, or hand off to the Purchaser for a real-money purchase. A
 * free-credits flow gives a one-time link reward, then rewarded video ads limited by a saved
 * timestamp and a five-minute wait. Showing and hiding the window also hides and restores the HUD
 * and inventory, with a private flag stopping either step from running twice in a row.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;

/// <summary>
/// Reached by other scripts as Singleton&lt;UIManager_Shop&gt;.Instance, like the other managers it
/// calls. Nearly every public method is a parameterless button handler, and each one that changes
/// cash or ownership redraws the labels it affects before returning.
/// </summary>
public class UIManager_Shop : Singleton<UIManager_Shop>
{
	// ----------------------------

	private enum ShopTab_Enum
	{
		ItemsTab, 
		UpgradesTab, 
		SpecialTab, 
		
		/// <summary>
		/// NUM_SHOP_TABS gets the value 3, which equals the number of tab entries declared above
		/// it.
		/// </summary>
		NUM_SHOP_TABS
	}
	
	// ------------------------
	
	public Purchaser IAP_Manager;
	
	/// <summary>
	/// The shop window and creditShopWindow are switched in opposite directions by ClickMoneyIAP
	/// and HideMoneyIAPMenu, so only one of the two is open at a time when they are used.
	/// </summary>
	public GameObject shopWindow;
	public GameObject shopButton;
	public GameObject creditShopWindow;

	/// <summary>
	/// The button of the tab being viewed is made non-interactable and the other two are enabled,
	/// so the current tab cannot be clicked again.
	/// </summary>
	public Button itemTabButton;
	public Button upgradeTabButton;
	public Button specialTabButton;

	/// <summary>
	/// Each tab click turns on exactly one of these three scroll views and turns off the other two.
	/// </summary>
	public GameObject itemsScrollView;
	public GameObject upgradesScrollView;
	public GameObject specialScrollView;		
		
	/// <summary>
	/// Shows the raw inventory.cash value with no currency prefix, unlike the price labels below.
	/// </summary>
	public Text shopMoneyText;
	
	/// <summary>
	/// Each price label is written as "$ " followed by the matching PriceSheet value, for example
	/// "$ 150" if PriceSheet.Ladder were 150.
	/// </summary>
	public Text ladderPriceText;
	public Text supportPriceText;
	public Text bridgePriceText;
	public Text elevatorPriceText;
	public Text dynamitePriceText;
	public Text explosiveTipPriceText;
	public Text prospectorBotPriceText;
	public Text teleporterPriceText;
	public Text parachutePriceText;
	public Text jetpackPriceText;
	public Text runningShoesPriceText;	
	public Text o2RefillPriceText;
	public Text fuelRefillPriceText;
	public Text helmetSpikePriceText;
	public Text floppyDiskPriceText;
	public Text sawPriceText;
	public Text o2StationPriceText;
	public Text fuelStationPriceText;
	public Text storePriceText;
	public Text artifactRadarPriceText;
	public Text energyDrinkPriceText;
	public Text miningLaserPriceText;
	
	/// <summary>
	/// Stackable items show a numeric count. Jetpack, running shoes, floppy disk and mining laser
	/// show a localized yes or no instead, because they are read with Own rather than GetItemCount.
	/// </summary>
	public Text ladderOwnedText;
	public Text supportOwnedText;
	public Text bridgeOwnedText;
	public Text elevatorOwnedText;
	public Text dynamiteOwnedText;
	public Text explosiveTipOwnedText;
	public Text prospectorBotOwnedText;
	public Text teleporterOwnedText;
	public Text parachuteOwnedText;
	public Text jetpackOwnedText;
	public Text runningShoesOwnedText;
	public Text o2RefillOwnedText;
	public Text fuelRefillOwnedText;
	public Text helmetSpikeOwnedText;
	public Text floppyDiskOwnedText;
	public Text sawOwnedText;
	public Text o2StationOwnedText;
	public Text fuelStationOwnedText;
	public Text storeOwnedText;
	public Text artifactRadarOwnedText;
	public Text energyDrinkOwnedText;
	public Text miningLaserOwnedText;

	// ----------------------
	

	public GameObject ladderSellButton;
	/// <summary>
	/// A sell button is active only while its item's count is above zero, so the UI never offers a
	/// sale of an item the player has none of. The four yes/no items have no sell button.
	/// </summary>
	public GameObject supportSellButton;
	public GameObject bridgeSellButton;
	public GameObject elevatorSellButton;
	public GameObject dynamiteSellButton;
	public GameObject explosiveTipSellButton;
	public GameObject prospectorBotSellButton;
	public GameObject teleporterSellButton;
	public GameObject parachuteSellButton;
	public GameObject o2RefillSellButton;
	public GameObject fuelRefillSellButton;
	public GameObject helmetSpikeSellButton;
	public GameObject o2StationSellButton;
	public GameObject fuelStationSellButton;
	public GameObject storeSellButton;
	public GameObject energyDrinkSellButton;
	public GameObject artifactRadarSellButton;
	public GameObject sawSellButton;
	
	// ----------------------

	public Text BackpackUpgradePriceText;
	
	/// <summary>
	/// UpdateUpgradeLabels turns on entries 0 through the current backpack level, so the array must
	/// have at least one more entry than the highest level index that can be reached.
	/// </summary>
	public GameObject[] BackpackUpgradeProgress;

	public Text FlashlightUpgradePriceText;

	/// <summary>
	/// Same rule as the backpack pips: entries 0 through currFlashlightLevel are turned on, so the
	/// length must cover the top level.
	/// </summary>
	public GameObject[] FlashlightUpgradeProgress;
	
	public Text O2TankUpgradePriceText;
	
	/// <summary>
	/// Entries 0 through currO2TankLevel are turned on; the length must cover the top level.
	/// </summary>
	public GameObject[] O2TankUpgradeProgress;
	
	public Text FuelTankUpgradePriceText;
	
	/// <summary>
	/// Entries 0 through currFuelTankLevel are turned on; the length must cover the top level.
	/// </summary>
	public GameObject[] FuelTankUpgradeProgress;
	
	public Text StrengthUpgradePriceText;
	
	/// <summary>
	/// Entries 0 through currStrengthLevel are turned on; the length must cover the top level.
	/// </summary>
	public GameObject[] StrengthUpgradeProgress;
	
	public Text PrecisionUpgradePriceText;
	
	/// <summary>
	/// Entries 0 through currPrecisionLevel are turned on; the length must cover the top level.
	/// </summary>
	public GameObject[] PrecisionUpgradeProgress;
	
	public Text JumpUpgradePriceText;
	
	/// <summary>
	/// Only indices 0 and 1 are used: none, Jump owned, or DoubleJump owned. The array therefore
	/// needs at least two entries.
	/// </summary>
	public GameObject[] JumpUpgradeProgress;
	
	public Text PickaxeUpgradePriceText;
	
	/// <summary>
	/// Only indices 0 and 1 are used, for the stone and zirconia pickaxe tiers, so at least two
	/// entries are needed.
	/// </summary>
	public GameObject[] PickaxeUpgradeProgress;

	public Text MineLaserUpgradePriceText;
	
	/// <summary>
	/// Only index 0 is used; it is on when MiningLaserCharge is owned.
	/// </summary>
	public GameObject[] MineLaserUpgradeProgress;

	// ----------------------
	
	public Text godModeOwnedText;
	/// <summary>
	/// Filled by UpdateSpecialLabels from inventory ownership. unlockOwnedText is the exception: it
	/// reads a saved flag instead of the inventory.
	/// </summary>
	public Text creditDoublerOwnedText;
	public Text infiniteFuelOwnedText;
	public Text infiniteCreditsOwnedText;
	public Text robotSkinOwnedText;
	public Text pirateSkinOwnedText;
	public Text ninjaSkinOwnedText;
	public Text zombieSkinOwnedText;
	public Text alienSkinOwnedText;
	public Text unlockOwnedText;

	// ---------------------
	
	public GameObject freeCreditsButton;
	/// <summary>
	/// The ad popup and the link popup below are opened by OnClick_FreeCredits and closed by their
	/// OK or Cancel handlers. HideShopMenu also closes both, so neither is left open the next time
	/// the shop appears.
	/// </summary>
	public GameObject freeCreditsPopUpAd;
	public GameObject freeCreditsPopUpFacebook;

	// --------------------

	private bool shopMenuShown = false;
	
	// -----------------------

	private void OnEnable()
	{
		// Every label group is refreshed before the tab is chosen, so all three tabs are current
		// whichever one the player opens first. ClickItemsTab then makes the items tab the one
		// shown on each enable.
		UpdateItemLabels();
		UpdateMoneyLabels();
		UpdateSpecialLabels();
		UpdateUpgradeLabels();

		ClickItemsTab();
	}

	private void Start()
	{
		// The shop button starts hidden; ShowShopButton turns it on later when the player is alive
		// and the HUD is visible.
		UpdateItemLabels();
		UpdateMoneyLabels();
		HideShopButton();
	}


	//---------------------------------------------------------
	//---------------------------------------------------------

	public void ShowShopMenu()
	{
		// The shopMenuShown guard makes a second ShowShopMenu call while the window is already
		// open do nothing, so the sound and the HUD and inventory hiding do not run twice.
		if (shopMenuShown == false)
		{
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));
			
			// Cash and counts may have changed during play since the last refresh, so both are
			// redrawn before the window appears.
			UpdateItemLabels();
			UpdateMoneyLabels();
			
			shopWindow.SetActive(true);
			// The inventory and HUD controls are hidden while the shop is up. HideShopMenu
			// restores them in the matching order.
			Singleton<UIManager_Inventory>.Instance.HideInventoryFromShop();
			Singleton<UIManager_HUD>.Instance.HideUIControls(true);
			// Clears the saw, bridge and elevator active flags on the inventory, so none of them
			// is still switched on when play resumes after the shop.
			Singleton<PlayerManager>.Instance.inventory.sawActive = false;
			Singleton<PlayerManager>.Instance.inventory.bridgeActive = false;
			Singleton<PlayerManager>.Instance.inventory.elevatorActive = false;

			// Availability depends on the level type, saved flags, elapsed time and ad readiness,
			// so it is worked out again each time the window opens.
			freeCreditsButton.SetActive(FreeCreditsAvailable());
			
			shopMenuShown = true;
		}
	}

	public void HideShopMenu()
	{
		// Mirrors ShowShopMenu. UpdateUI runs before ShowInventoryFromShop so the inventory
		// reappears already showing counts changed by purchases or sales.
		if (shopMenuShown == true)
		{
			Singleton<UIManager_HUD>.Instance.ShowUIControls();
			Singleton<UIManager_Inventory>.Instance.UpdateUI();
			Singleton<UIManager_Inventory>.Instance.ShowInventoryFromShop();
			// Closes any item description still open from an info button, since it would otherwise
			// stay on screen over the game.
			Singleton<UIManager_PopUp>.Instance.HideInfoPopUp();

			freeCreditsPopUpAd.SetActive(false);
			freeCreditsPopUpFacebook.SetActive(false);
			
			shopWindow.SetActive(false);

			shopMenuShown = false;
		}
	}

	/// <summary>
	/// Never available in tutorial or challenge levels. Elsewhere it returns true if the one-time
	/// link reward has not been claimed, or if a rewarded video is ready and either no reward
	/// timestamp exists or at least five minutes have passed since it was saved.
	/// </summary>
	private bool FreeCreditsAvailable()
	{
		bool result = false;
		
		if (!Singleton<LevelManager>.Instance.tutorialLevel && !Singleton<LevelManager>.Instance.challengeLevel)
		{
			// The saved link-reward flag is written by OnClick_FreeCreditsFacebook_OK; until it
			// exists this branch alone makes the button available, whatever the ad state.
			if (!ES2.Exists("global.dat?tag=freeCreditFacebook"))
			{
				result = true;
			}

			if (ES2.Exists("global.dat?tag=freeCreditTime"))
			{
				// The timestamp is the DateTime.ToBinary value saved by HandleShowResult after a
				// finished ad, and DateTime.Now is local device time. Example: a reward stamped at
				// 10:00 gives 3 minutes at 10:03, so no ad offer; at 10:06 it is 6 minutes and, if
				// the ad is ready, the button shows.
				var lastTime = System.DateTime.FromBinary(ES2.Load<long>("global.dat?tag=freeCreditTime"));
				var elapsedTime = System.DateTime.Now.Subtract(lastTime).TotalMinutes;

				if (elapsedTime >= 5.0 && Advertisement.IsReady("rewardedVideo"))
				{
					result = true;
				}
			}
			else if (Advertisement.IsReady("rewardedVideo"))
			{
				result = true;
			}
		}
		
		return result;
	}

	public void ShowShopButton()
	{
		// The button stays hidden while the player is dead or the HUD is hidden, so the shop
		// cannot be opened then through this method.
		if (!Singleton<PlayerManager>.Instance.playerDead && !Singleton<UIManager_HUD>.Instance.UIHidden)
		{
			shopButton.SetActive(true);
		}
	}
	
	public void HideShopButton()
	{
		shopButton.SetActive(false);
	}

	//---------------------------------------------------------
	//---------------------------------------------------------


	public void UpdateItemLabels()
	{
		// Prices come straight from PriceSheet on each call, so a change to PriceSheet shows the
		// next time this runs.
		ladderPriceText.text = "$ " + PriceSheet.Ladder;
		supportPriceText.text = "$ " + PriceSheet.Support;
		bridgePriceText.text = "$ " + PriceSheet.Bridge;
		elevatorPriceText.text = "$ " + PriceSheet.Elevator;
		dynamitePriceText.text = "$ " + PriceSheet.Dynamite;
		explosiveTipPriceText.text = "$ " + PriceSheet.ExplosiveTip;
		prospectorBotPriceText.text = "$ " + PriceSheet.ProspectorBot;
		teleporterPriceText.text = "$ " + PriceSheet.Teleporter;
		parachutePriceText.text = "$ " + PriceSheet.Parachute;
		jetpackPriceText.text = "$ " + PriceSheet.JetPack;
		runningShoesPriceText.text = "$ " + PriceSheet.RunningShoes;
		o2RefillPriceText.text = "$ " + PriceSheet.O2Refill;
		fuelRefillPriceText.text = "$ " + PriceSheet.FuelRefill;
		helmetSpikePriceText.text = "$ " + PriceSheet.HelmetSpike;
		floppyDiskPriceText.text = "$ " + PriceSheet.FloppyDisk;
		sawPriceText.text = "$ " + PriceSheet.Saw;
		o2StationPriceText.text = "$ " + PriceSheet.O2Station;
		fuelStationPriceText.text = "$ " + PriceSheet.FuelStation;
		storePriceText.text = "$ " + PriceSheet.Store;
		artifactRadarPriceText.text = "$ " + PriceSheet.ArtifactRadar;
		energyDrinkPriceText.text = "$ " + PriceSheet.EnergyDrink;
		miningLaserPriceText.text = "$ " + PriceSheet.MiningLaser;

		// The same pattern repeats for every stackable item: read the count, write the localized
		// "owned" text with the number, and show the sell button only when the count is above
		// zero. Example: a count of 3 gives the owned label followed by ": 3" and an active sell
		// button, while 0 hides the button.
		int numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Ladder); 
		// The label word comes from the localization key Game/OWNED, so its text follows the
		// current language.
		ladderOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			ladderSellButton.SetActive(true);
		else
			ladderSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Support); 
		supportOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			supportSellButton.SetActive(true);
		else
			supportSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Bridge); 
		bridgeOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			bridgeSellButton.SetActive(true);
		else
			bridgeSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Elevator); 
		elevatorOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			elevatorSellButton.SetActive(true);
		else
			elevatorSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Dynamite); 
		dynamiteOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			dynamiteSellButton.SetActive(true);
		else
			dynamiteSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.ExplosiveTip); 
		explosiveTipOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			explosiveTipSellButton.SetActive(true);
		else
			explosiveTipSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.ProspectorBot); 
		prospectorBotOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			prospectorBotSellButton.SetActive(true);
		else
			prospectorBotSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Teleporter); 
		teleporterOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			teleporterSellButton.SetActive(true);
		else
			teleporterSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Parachute); 
		parachuteOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			parachuteSellButton.SetActive(true);
		else
			parachuteSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.O2Refill); 
		o2RefillOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			o2RefillSellButton.SetActive(true);
		else
			o2RefillSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.FuelRefill); 
		fuelRefillOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			fuelRefillSellButton.SetActive(true);
		else
			fuelRefillSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.HelmetSpike); 
		helmetSpikeOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			helmetSpikeSellButton.SetActive(true);
		else
			helmetSpikeSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.O2Station); 
		o2StationOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			o2StationSellButton.SetActive(true);
		else
			o2StationSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.FuelStation); 
		fuelStationOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			fuelStationSellButton.SetActive(true);
		else
			fuelStationSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Store); 
		storeOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			storeSellButton.SetActive(true);
		else
			storeSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.EnergyDrink);
		energyDrinkOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			energyDrinkSellButton.SetActive(true);
		else
			energyDrinkSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.ArtifactRadar);
		artifactRadarOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			artifactRadarSellButton.SetActive(true);
		else
			artifactRadarSellButton.SetActive(false);
		
		numOwned = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Saw);
		sawOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + numOwned;
		if (numOwned > 0)
			sawSellButton.SetActive(true);
		else
			sawSellButton.SetActive(false);
		
		// These four items are tracked as owned or not, so Owned turns the boolean into a
		// localized yes or no instead of a count.
		jetpackOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.JetPack));
		runningShoesOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.RunningShoes));
		floppyDiskOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.FloppyDisk)); 
		miningLaserOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.MiningLaser)); 
	}

	/// <summary>
	/// Maps true to the Game/YES key and false to Game/NO, looked up in the current language.
	/// </summary>
	private string Owned(bool own)
	{
		return own ? ScriptLocalization.Get("Game/YES") : ScriptLocalization.Get("Game/NO");
	}
	
	//---------------------------------------------------------
	//---------------------------------------------------------

	
	public void UpdateUpgradeLabels()
	{
		//---------------

		if (Singleton<PlayerManager>.Instance.backpack.currBackpackLevel == BackpackLevel_ENUM._MaxLevel)
		{
			// At the top level no further price exists, so the localized Game/MAX text replaces
			// the price.
			BackpackUpgradePriceText.text = ScriptLocalization.Get("Game/MAX");
		} else
		{
			// The level's integer value indexes the price array, so entry N is the price shown at
			// level N, the cost of moving past it. Example: at level 0 the label reads "$ " plus
			// BackPackUpgrade[0]. The array needs an entry for every level below _MaxLevel.
			BackpackUpgradePriceText.text = "$ " + PriceSheet.BackPackUpgrade[(int) Singleton<PlayerManager>.Instance.backpack.currBackpackLevel];
		}

		// Turns on level + 1 pips, for example three pips (indices 0, 1, 2) at level 2. Pips above
		// the current level are not turned off here, so the display relies on their earlier state.
		for (int i = 0; i < ((int) Singleton<PlayerManager>.Instance.backpack.currBackpackLevel + 1); i++)
		{
			BackpackUpgradeProgress[i].SetActive(true);
		}

		//------------------

		if (Singleton<PlayerManager>.Instance.flashlight.currFlashlightLevel == FlashlightLevel_ENUM._MaxLevel)
		{
			// Same MAX-or-price rule as the backpack, indexed by the flashlight level.
			FlashlightUpgradePriceText.text = ScriptLocalization.Get("Game/MAX");
		} else
		{
			// FlashlightUpgrade is indexed by the current flashlight level in the same way as the
			// backpack prices.
			FlashlightUpgradePriceText.text = "$ " + PriceSheet.FlashlightUpgrade[(int) Singleton<PlayerManager>.Instance.flashlight.currFlashlightLevel];
		}

		for (int i = 0; i < ((int) Singleton<PlayerManager>.Instance.flashlight.currFlashlightLevel + 1); i++)
		{
			FlashlightUpgradeProgress[i].SetActive(true);
		}

		//------------------

		if (Singleton<PlayerManager>.Instance.o2Tank.currO2TankLevel == O2TankLevel_ENUM._MaxLevel)
		{
			// Same MAX-or-price rule for the O2 tank.
			O2TankUpgradePriceText.text = ScriptLocalization.Get("Game/MAX");
		} else
		{
			O2TankUpgradePriceText.text = "$ " + PriceSheet.O2TankUpgrade[(int) Singleton<PlayerManager>.Instance.o2Tank.currO2TankLevel];
		}

		for (int i = 0; i < ((int) Singleton<PlayerManager>.Instance.o2Tank.currO2TankLevel + 1); i++)
		{
			O2TankUpgradeProgress[i].SetActive(true);
		}

		//-------------------

		if (Singleton<PlayerManager>.Instance.fuelTank.currFuelTankLevel == FuelTankLevel_ENUM._MaxLevel)
		{
			// Same MAX-or-price rule for the fuel tank.
			FuelTankUpgradePriceText.text = ScriptLocalization.Get("Game/MAX"); 
		} else
		{
			FuelTankUpgradePriceText.text = "$ " + PriceSheet.FuelTankUpgrade[(int) Singleton<PlayerManager>.Instance.fuelTank.currFuelTankLevel];
		}

		for (int i = 0; i < ((int) Singleton<PlayerManager>.Instance.fuelTank.currFuelTankLevel + 1); i++)
		{ 
			FuelTankUpgradeProgress[i].SetActive(true);
		}

		//------------------

		if (Singleton<PlayerManager>.Instance.strength.currStrengthLevel == StrengthLevel_ENUM._MaxLevel)
		{
			// Same MAX-or-price rule for strength.
			StrengthUpgradePriceText.text = ScriptLocalization.Get("Game/MAX");
		} else
		{
			StrengthUpgradePriceText.text = "$ " + PriceSheet.StrengthUpgrade[(int) Singleton<PlayerManager>.Instance.strength.currStrengthLevel];
		}

		for (int i = 0; i < ((int) Singleton<PlayerManager>.Instance.strength.currStrengthLevel + 1); i++)
		{
			StrengthUpgradeProgress[i].SetActive(true);
		}

		//-----------------

		if (Singleton<PlayerManager>.Instance.precision.currPrecisionLevel == PrecisionLevel_ENUM._MaxLevel)
		{
			// Same MAX-or-price rule for precision.
			PrecisionUpgradePriceText.text = ScriptLocalization.Get("Game/MAX");
		} else
		{
			PrecisionUpgradePriceText.text = "$ " + PriceSheet.PrecisionUpgrade[(int) Singleton<PlayerManager>.Instance.precision.currPrecisionLevel];
		}

		for (int i = 0; i < ((int) Singleton<PlayerManager>.Instance.precision.currPrecisionLevel + 1); i++)
		{
			PrecisionUpgradeProgress[i].SetActive(true);
		}

		//---------------

		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.DoubleJump))
		{
			// Jump is a two-step chain read from inventory ownership, not from a level enum.
			// DoubleJump owned means both pips and MAX, Jump only means one pip and the DoubleJump
			// price, and neither means no pips and the Jump price.
			JumpUpgradeProgress[0].SetActive(true);
			JumpUpgradeProgress[1].SetActive(true);

			// Unlike the level-based upgrades, both pips are set explicitly in every branch, so
			// the display is fully redrawn each time.
			JumpUpgradePriceText.text = ScriptLocalization.Get("Game/MAX");
		} else if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.Jump))
		{
			JumpUpgradeProgress[0].SetActive(true);
			JumpUpgradeProgress[1].SetActive(false);

			JumpUpgradePriceText.text = "$ " + PriceSheet.DoubleJump;
		} else
		{
			JumpUpgradeProgress[0].SetActive(false);
			JumpUpgradeProgress[1].SetActive(false);

			JumpUpgradePriceText.text = "$ " + PriceSheet.Jump;
		}

		//---------------------

		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.ZirconiaPickaxe))
		{
			// Same two-step chain for the pickaxe: zirconia owned is MAX, stone owned offers
			// zirconia, and neither offers stone.
			PickaxeUpgradeProgress[0].SetActive(true);
			PickaxeUpgradeProgress[1].SetActive(true);

			PickaxeUpgradePriceText.text = ScriptLocalization.Get("Game/MAX");
		} else if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.StonePickaxe))
		{
			PickaxeUpgradeProgress[0].SetActive(true);
			PickaxeUpgradeProgress[1].SetActive(false);

			PickaxeUpgradePriceText.text = "$ " + PriceSheet.ZirconiaPickaxe;
		} else
		{
			PickaxeUpgradeProgress[0].SetActive(false);
			PickaxeUpgradeProgress[1].SetActive(false);

			PickaxeUpgradePriceText.text = "$ " + PriceSheet.StonePickaxe;
		}

		//---------------------

		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.MiningLaserCharge))
		{
			// A single step: owning MiningLaserCharge means MAX, otherwise its price is shown.
			// This does not check whether the mining laser itself is owned.
			MineLaserUpgradeProgress[0].SetActive(true);

			MineLaserUpgradePriceText.text = ScriptLocalization.Get("Game/MAX");
		} else
		{
			MineLaserUpgradeProgress[0].SetActive(false);

			MineLaserUpgradePriceText.text = "$ " + PriceSheet.MiningLaserCharge;
		}
}
	
	/// <summary>
	/// Nine labels come from inventory ownership through Owned; the unlock label is handled
	/// separately below.
	/// </summary>
	public void UpdateSpecialLabels()
	{
		godModeOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.GodMode));
		creditDoublerOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.CreditDoubler));
		infiniteCreditsOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.InfiniteCredits));
		infiniteFuelOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.InfiniteFuel));
		robotSkinOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.RobotSkin));
		pirateSkinOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.PirateSkin));
		ninjaSkinOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.NinjaSkin));
		zombieSkinOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.ZombieSkin));
		alienSkinOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + Owned(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.AlienSkin));
		
		//----------------

		if (ES2.Exists("global.dat?tag=unlocked") && ES2.Load<bool>("global.dat?tag=unlocked")) {
			// Unlock ownership is read from the saved "unlocked" flag rather than the inventory,
			// so the flag must both exist and load as true to show yes.
			unlockOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + ScriptLocalization.Get("Game/YES");
		} else
		{
			unlockOwnedText.text = ScriptLocalization.Get("Game/OWNED") + ": " + ScriptLocalization.Get("Game/NO");
		}
			
	}
	
	//---------------------------------------------------------
	//---------------------------------------------------------


	public void UpdateMoneyLabels()
	{
		// Called after every buy, sell and credit grant, because none of those handlers update
		// this label by any other path.
		shopMoneyText.text = Singleton<PlayerManager>.Instance.inventory.cash.ToString();
	}


	/// <summary>
	/// Besides switching the view, it redraws the item labels, so counts changed from elsewhere
	/// show when the tab is opened.
	/// </summary>
	public void ClickItemsTab()
	{
		itemsScrollView.SetActive(true);
		upgradesScrollView.SetActive(false);
		specialScrollView.SetActive(false);
		
		itemTabButton.interactable = false;
		upgradeTabButton.interactable = true;
		specialTabButton.interactable = true;
	
		this.UpdateItemLabels();
	}


	/// <summary>
	/// Redraws the upgrade labels, including the pips and MAX states, when this tab opens.
	/// </summary>
	public void ClickUpgradeTab()
	{
		itemsScrollView.SetActive(false);
		upgradesScrollView.SetActive(true);
		specialScrollView.SetActive(false);
		
		itemTabButton.interactable = true;
		upgradeTabButton.interactable = false;
		specialTabButton.interactable = true;
		
		this.UpdateUpgradeLabels();
	}

	/// <summary>
	/// Redraws the special labels, which also reads the saved unlock flag.
	/// </summary>
	public void ClickSpecialTab()
	{
		itemsScrollView.SetActive(false);
		upgradesScrollView.SetActive(false);
		specialScrollView.SetActive(true);
		
		itemTabButton.interactable = true;
		upgradeTabButton.interactable = true;
		specialTabButton.interactable = false;

		this.UpdateSpecialLabels();
	}
	
	//---------------------------------------------------------
	//---------------------------------------------------------


	public void ClickMoneyIAP() {
		// Sends an analytics event with the current level as a string, cash in hand and lifetime
		// cash earned, before the credit shop opens.
		Analytics.CustomEvent("AccessCredits_IAP_Menu", new Dictionary<string, object>
		{
			{"level", Singleton<LevelManager>.Instance.currentLevel.ToString()},
			{"creditsInInventory", Singleton<PlayerManager>.Instance.inventory.cash},
			{"creditsEarnedTotal", Singleton<PlayerManager>.Instance.playerStats.totalCashEarned}
		});

		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));
		
		// The credit shop replaces the main shop window rather than stacking on top of it.
		// HideMoneyIAPMenu reverses the swap.
		creditShopWindow.SetActive(true);
		shopWindow.SetActive(false);
		
		// An item description opened in the main shop would otherwise stay over the credit shop.
		Singleton<UIManager_PopUp>.Instance.HideInfoPopUp();
	}

	/// <summary>
	/// Only switches the windows back; it does not redraw any labels.
	/// </summary>
	public void HideMoneyIAPMenu()
	{
		creditShopWindow.SetActive(false);
		shopWindow.SetActive(true);
	}
	
	//---------------------------------------------------------
	//---------------------------------------------------------


	public void BuyLadder()
	{
		// The inventory's Buy decides whether the purchase goes through. The labels are redrawn
		// either way, so they always show the inventory's state after the call.
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Ladder);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellLadder()
	{
		// The sell button is only active with at least one ladder owned, so this handler normally
		// runs with a positive count. The redraw hides the button again once the count drops to
		// zero.
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Ladder);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuySupport()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Support);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellSupport()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Support);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyBridge()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Bridge);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellBridge()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Bridge);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyElevator()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Elevator);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellElevator()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Elevator);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyDynamite()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Dynamite);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellDynamite()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Dynamite);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyExplosiveTip()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.ExplosiveTip);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellExplosiveTip()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.ExplosiveTip);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyProspectorBot()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.ProspectorBot);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}
	
	public void SellProspectorBot()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.ProspectorBot);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyTeleporter()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Teleporter);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellTeleporter()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Teleporter);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyParachute()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Parachute);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellParachute()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Parachute);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyHelmetSpike()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.HelmetSpike);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellHelmetSpike()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.HelmetSpike);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyO2Refill()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.O2Refill);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellO2Refill()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.O2Refill);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyFuelRefill()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.FuelRefill);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellFuelRefill()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.FuelRefill);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyO2Station()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.O2Station);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellO2Station()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.O2Station);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyFuelStation()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.FuelStation);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellFuelStation()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.FuelStation);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyStore()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Store);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void SellStore()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Store);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuySaw()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Saw);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}
	
	public void SellSaw()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.Saw);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyFloppyDisk()
	{
		// Floppy disk, running shoes, jetpack and mining laser have buy handlers only, in line
		// with their yes/no labels and missing sell buttons.
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.FloppyDisk);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyRunningShoes()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.RunningShoes);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyArtifactRadar()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.ArtifactRadar);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}
	
	public void SellArtifactRadar()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.ArtifactRadar);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyJetpack()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.JetPack);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyMiningLaser()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.MiningLaser);

		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	public void BuyMiningLaserCharge()
	{
		// A charge needs the mining laser already owned. Without it, only the Negative sound plays
		// and nothing is bought or redrawn.
		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.MiningLaser))
		{
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.MiningLaserCharge);

			UpdateItemLabels();
			UpdateMoneyLabels();
		} else
		{
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("Negative"));
		}
	}

	public void BuyEnergyDrink()
	{
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.EnergyDrink);
		
		UpdateItemLabels();
		UpdateMoneyLabels();
	}
	
	public void SellEnergyDrink()
	{
		Singleton<PlayerManager>.Instance.inventory.Sell(InventoryItem_Enum.EnergyDrink);
		
		UpdateItemLabels();
		UpdateMoneyLabels();
	}

	//------------------------
	

	public void BuyUpgradeBackpack()
	{
		// The six level-based upgrades go through the player's upgrades object, not the inventory,
		// and are followed by a redraw of the upgrade tab rather than the item tab.
		Singleton<PlayerManager>.Instance.upgrades.Buy(UpgradeableItem_Enum.Backpack);

		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}

	public void BuyUpgradeFlashlight()
	{
		Singleton<PlayerManager>.Instance.upgrades.Buy(UpgradeableItem_Enum.FlashLight);

		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}

	public void BuyUpgradeO2Tank()
	{
		Singleton<PlayerManager>.Instance.upgrades.Buy(UpgradeableItem_Enum.O2Tank);

		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}

	public void BuyUpgradeFuelTank()
	{
		Singleton<PlayerManager>.Instance.upgrades.Buy(UpgradeableItem_Enum.FuelTank);

		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}

	public void BuyUpgradePrecision()
	{
		Singleton<PlayerManager>.Instance.upgrades.Buy(UpgradeableItem_Enum.Precision);

		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}

	public void BuyUpgradeStrength()
	{
		Singleton<PlayerManager>.Instance.upgrades.Buy(UpgradeableItem_Enum.Strength);

		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}

	public void BuyUpgradeJump()
	{
		// Picks the next tier from what is owned: DoubleJump owned plays the Negative sound, Jump
		// owned buys DoubleJump, and otherwise Jump is bought. The labels are redrawn in all three
		// cases.
		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.DoubleJump))
		{
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("Negative"));
		} else if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.Jump))
		{
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.DoubleJump);
		} else
		{
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.Jump);
		}

		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}

	public void BuyUpgradePickaxe()
	{
		// Same tier choice as the jump: zirconia owned refuses with the Negative sound, stone
		// owned buys zirconia, and otherwise stone is bought.
		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.ZirconiaPickaxe))
		{
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("Negative"));
		} else if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.StonePickaxe))
		{
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.ZirconiaPickaxe);
		} else
		{
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.StonePickaxe);
		}

		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}
	
	public void BuyUpgradeMiningLaser()
	{
		// Same requirement as BuyMiningLaserCharge. The early return skips the label redraw
		// because nothing changed.
		if (!Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.MiningLaser))
		{
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("Negative"));
			return;
		}
		
		// Buys the same MiningLaserCharge item as BuyMiningLaserCharge, but redraws the upgrade
		// tab, where this charge's MAX state is shown.
		Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.MiningLaserCharge);
		
		UpdateUpgradeLabels();
		UpdateMoneyLabels();
	}

	//------------------------

	public void BuySpecialUnlock()
	{
		// If the saved unlock flag is already true, the map is unlocked directly through
		// MineManager with no purchase. Otherwise the Purchaser starts the real-money unlock.
		if (ES2.Exists("global.dat?tag=unlocked") && ES2.Load<bool>("global.dat?tag=unlocked"))
		{
			Singleton<MineManager>.Instance.UnlockMap();
		} else {
			 IAP_Manager.BuyUnlock();
		}
	}

	public void BuySpecialCreditDoubler()
	{
		if (ES2.Exists("global.dat?tag=OwnCreditDoubler") && ES2.Load<bool>("global.dat?tag=OwnCreditDoubler"))
		{
			// A saved flag marks this item as already paid for, so it is put into the inventory
			// through Buy with a second argument of false. Without the flag, the Purchaser handles
			// the purchase.
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.CreditDoubler, false);
		} else
		{
			IAP_Manager.BuyCreditDoubler();
		}
	}
	
	public void BuySpecialGodMode()
	{
		// Takes the direct path only when the saved flag is true and GodMode is not already in the
		// inventory. If the flag is set and the item is already held, the call goes to the
		// Purchaser instead.
		if (ES2.Exists("global.dat?tag=OwnGodMode") && ES2.Load<bool>("global.dat?tag=OwnGodMode") && !Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.GodMode))
		{
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.GodMode, false);
		} else
		{
			IAP_Manager.BuyGodMode();
		}
	}

	public void BuySpecialInfiniteFuel()
	{
		if (ES2.Exists("global.dat?tag=OwnInfiniteFuel") && ES2.Load<bool>("global.dat?tag=OwnInfiniteFuel"))
		{
			// Same saved-flag pattern as the credit doubler: a flag means a direct Buy with false,
			// otherwise the Purchaser.
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.InfiniteFuel, false);
		} else
		{
			IAP_Manager.BuyInfiniteFuel();
		}
	}

	public void BuySpecialInfiniteCredits()
	{
		if (ES2.Exists("global.dat?tag=OwnInfiniteCredits") && ES2.Load<bool>("global.dat?tag=OwnInfiniteCredits"))
		{
			// Same saved-flag pattern for infinite credits.
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.InfiniteCredits, false);
		} else
		{
			IAP_Manager.BuyInfiniteCredits();
		}
	}

	public void BuySpecialCredits1()
	{
		// Credit packs have no saved-flag check and always go straight to the Purchaser, one
		// method per pack.
		IAP_Manager.BuyCredits1();
	}
	
	public void BuySpecialCredits2()
	{
		IAP_Manager.BuyCredits2();
	}
	
	public void BuySpecialCredits3()
	{
		IAP_Manager.BuyCredits3();
	}
	
	public void BuySpecialCredits4()
	{
		IAP_Manager.BuyCredits4();
	}
	
	public void BuySpecialCredits5()
	{
		IAP_Manager.BuyCredits5();
	}

	public void BuySpecialSkinZombie()
	{
		if (ES2.Exists("global.dat?tag=OwnZombieSkin") && ES2.Load<bool>("global.dat?tag=OwnZombieSkin"))
		{
			// Unlike the other specials, a paid skin is bought with the one-argument Buy, then
			// worn at once through SetCharacterSkin, and plays the StoreBuy sound here. Without
			// the saved flag, the Purchaser handles it.
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.ZombieSkin);

			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Zombie);
			
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("StoreBuy"));
		} else
		{
			IAP_Manager.BuyZombieSkin();
		}
	}
	
	public void BuySpecialSkinPirate()
	{
		if (ES2.Exists("global.dat?tag=OwnPirateSkin") && ES2.Load<bool>("global.dat?tag=OwnPirateSkin"))
		{
			// Same skin pattern: saved flag, then Buy, wear the skin and play the sound; otherwise
			// the Purchaser.
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.PirateSkin);

			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Pirate);
			
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("StoreBuy"));
		} else
		{
			IAP_Manager.BuyPirateSkin();
		}
	}
	
	public void BuySpecialSkinNinja()
	{
		if (ES2.Exists("global.dat?tag=OwnNinjaSkin") && ES2.Load<bool>("global.dat?tag=OwnNinjaSkin"))
		{
			// Same skin pattern for the ninja skin.
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.NinjaSkin);

			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Ninja);
			
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("StoreBuy"));
		}
		else
		{
			IAP_Manager.BuyNinjaSkin();
		}
	}
	
	public void BuySpecialSkinRobot()
	{
		if (ES2.Exists("global.dat?tag=OwnRobotSkin") && ES2.Load<bool>("global.dat?tag=OwnRobotSkin"))
		{
			// Same skin pattern for the robot skin.
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.RobotSkin);

			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Robot);
			
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("StoreBuy"));
		} else
		{
			IAP_Manager.BuyRobotSkin();
		}
	}
	
	public void BuySpecialSkinAlien()
	{
		if (ES2.Exists("global.dat?tag=OwnAlienSkin") && ES2.Load<bool>("global.dat?tag=OwnAlienSkin"))
		{
			// Same skin pattern for the alien skin.
			Singleton<PlayerManager>.Instance.inventory.Buy(InventoryItem_Enum.AlienSkin);

			Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Alien);
			
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("StoreBuy"));
		} else
		{
			IAP_Manager.BuyAlienSkin();
		}
	}
	
	public void BuySpecialSkinDefault()
	{
		// The default skins have no ownership check or purchase; pressing the button only switches
		// the skin and plays the sound.
		Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.Default);
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("StoreBuy"));
	}

	public void BuySpecialSkinDefaultFemale()
	{
		Singleton<PlayerManager>.Instance.SetCharacterSkin(CharacterSkin_ENUM.DefaultFemale);
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("StoreBuy"));
	}
	
	public void BuySpecialRestore()
	{
		// Handed entirely to the Purchaser; no labels are redrawn here.
		IAP_Manager.RestorePurchases();
	}

	//-------------------------

		public void OnClick_FreeCredits()
	{
		// Sends the same three analytics fields as ClickMoneyIAP under a different event name.
		Analytics.CustomEvent("FreeCreditsClicked", new Dictionary<string, object>
		{
			{"level", Singleton<LevelManager>.Instance.currentLevel.ToString()},
			{"creditsInInventory", Singleton<PlayerManager>.Instance.inventory.cash},
			{"creditsEarnedTotal", Singleton<PlayerManager>.Instance.playerStats.totalCashEarned}
		});

		// The link popup is offered first, until its saved flag exists. After that, the ad popup
		// is offered instead.
		if (!ES2.Exists("global.dat?tag=freeCreditFacebook"))
		{
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));
			freeCreditsPopUpFacebook.SetActive(true);
		} else
		{
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));
			freeCreditsPopUpAd.SetActive(true);
		}
	}
	
	public void OnClick_FreeCreditsFacebook_OK()
	{
		freeCreditsPopUpFacebook.SetActive(false);
		
		// Grants 250 credits once. Saving the flag removes the link path from FreeCreditsAvailable
		// and routes later clicks to the ad popup. SaveInventory then stores the new cash total.
		Singleton<PlayerManager>.Instance.inventory.AddCredits(250);
		
		ES2.Save<bool>(true, "global.dat?tag=freeCreditFacebook");
		Singleton<PlayerManager>.Instance.inventory.SaveInventory();

		UpdateMoneyLabels();
		
		// The URL opens after the credits and the flag are saved, so the reward is already stored
		// whatever happens after the browser opens.
		Application.OpenURL("https://www.facebook.com/pages/Example-Game/000000000000000");
		
		// Recomputed because claiming the link reward may leave nothing available until an ad is
		// ready.
		freeCreditsButton.SetActive(FreeCreditsAvailable());
	}

	public void OnClick_FreeCreditsFacebook_Cancel()
	{
		freeCreditsPopUpFacebook.SetActive(false);
	}

	public void OnClick_FreeCreditsAd_OK()
	{
		// If no rewarded video is ready, nothing happens and the ad popup stays open. The outcome
		// arrives later through HandleShowResult.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions
			{
				resultCallback = HandleShowResult
			};
				
			Advertisement.Show("rewardedVideo", options);
		}
	}

	public void OnClick_FreeCreditsAd_Cancel()
	{
		freeCreditsPopUpAd.SetActive(false);
	}
	
	/// <summary>
	/// Only a finished ad grants 100 credits, saves the inventory and stores the current time,
	/// which starts the five-minute wait checked by FreeCreditsAvailable. Skipped or failed ads
	/// only log. In every case the button visibility is recomputed and the ad popup is closed.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				Singleton<PlayerManager>.Instance.inventory.AddCredits(100);
				Singleton<PlayerManager>.Instance.inventory.SaveInventory();
				UpdateMoneyLabels();
				ES2.Save<long>(System.DateTime.Now.ToBinary(), "global.dat?tag=freeCreditTime");
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}

		freeCreditsButton.SetActive(FreeCreditsAvailable());
		freeCreditsPopUpAd.SetActive(false);
	}
	
	//---------------------------------------------------------
	//---------------------------------------------------------

	public void ShowShopInfo_Equip_Ladder()
	{
		// Each info button builds the localization key "Store/" plus the ItemInfoStrings entry at
		// the item's ShopItem_Enum index. ItemInfoStrings must therefore follow the enum's order,
		// or a button shows the wrong description.
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Ladder]));
	}
	public void ShowShopInfo_Equip_Support()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Support]));
	}
	public void ShowShopInfo_Equip_Bridge()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Bridge]));
	}
	public void ShowShopInfo_Equip_Elevator()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Elevator]));
	}
	public void ShowShopInfo_Equip_Dynamite()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Dynamite]));
	}
	public void ShowShopInfo_Equip_ExplosiveTip()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.ExplosiveTip]));
	}
	public void ShowShopInfo_Equip_ProspectorBot()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.ProspectorBot]));
	}
	public void ShowShopInfo_Equip_Teleporter()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Teleporter]));
	}
	public void ShowShopInfo_Equip_Parachute()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Parachute]));
	}
	public void ShowShopInfo_Equip_EnergyDrink()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.EnergyDrink]));
	}
	public void ShowShopInfo_Equip_Jetpack()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.JetPack]));
	}
	public void ShowShopInfo_Equip_FloppyDisk()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.FloppyDisk]));
	}
	public void ShowShopInfo_Equip_MiningLaser()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.MiningLaser]));
	}
	public void ShowShopInfo_Equip_RunningShoes()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.RunningShoes]));
	}
	public void ShowShopInfo_Equip_ArtifactRadar()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.ArtifactRadar]));
	}
	public void ShowShopInfo_Equip_O2Refill()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.O2Refill]));
	}
	public void ShowShopInfo_Equip_FuelRefill()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.FuelRefill]));
	}
	public void ShowShopInfo_Equip_HelmetSpike()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.HelmetSpike]));
	}
	public void ShowShopInfo_Equip_Saw()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Saw]));
	}
	public void ShowShopInfo_Equip_O2Station()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.O2Station]));
	}
	public void ShowShopInfo_Equip_FuelStation()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.FuelStation]));
	}
	public void ShowShopInfo_Equip_Store()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Store]));
	}

	/// <summary>
	/// Upgrade descriptions use the same key scheme. Jump and Pickaxe each have one entry that
	/// covers both tiers.
	/// </summary>
	public void ShowShopInfo_Upgrade_Backpack()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Backpack]));
	}
	public void ShowShopInfo_Upgrade_Flashlight()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Flashlight]));
	}
	public void ShowShopInfo_Upgrade_O2Tank()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.O2Tank]));
	}
	public void ShowShopInfo_Upgrade_FuelTank()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.FuelTank]));
	}
	public void ShowShopInfo_Upgrade_Strength()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Strength]));
	}
	public void ShowShopInfo_Upgrade_Precision()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Precision]));
	}
	public void ShowShopInfo_Upgrade_Jump()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Jump]));
	}
	public void ShowShopInfo_Upgrade_Pickaxe()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Pickaxe]));
	}
	/// <summary>
	/// The mining laser upgrade button shows the MiningLaserCharge description, the same item that
	/// BuyUpgradeMiningLaser buys.
	/// </summary>
	public void ShowShopInfo_Upgrade_MineLaserUpgrade()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.MiningLaserCharge]));
	}
	
	/// <summary>
	/// Special items use the same key scheme. Credit packs have no info handler here.
	/// </summary>
	public void ShowShopInfo_Special_Unlock()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.Unlock]));
	}
	public void ShowShopInfo_Special_GodMode()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.GodMode]));
	}
	public void ShowShopInfo_Special_CreditDoubler()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.CreditDoubler]));
	}
	public void ShowShopInfo_Special_InfiniteFuel()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.InfiniteFuel]));
	}
	public void ShowShopInfo_Special_InfiniteCredits()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.InfiniteCredits]));
	}
	public void ShowShopInfo_Special_SkinRobot()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.RobotSkin]));
	}
	public void ShowShopInfo_Special_SkinPirate()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.PirateSkin]));
	}
	public void ShowShopInfo_Special_SkinNinja()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.NinjaSkin]));
	}
	public void ShowShopInfo_Special_SkinZombie()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.ZombieSkin]));
	}
	public void ShowShopInfo_Special_SkinAlien()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.AlienSkin]));
	}
	/// <summary>
	/// Both default-skin buy handlers exist, but this is the only default-skin description, read
	/// from the DefaultSkin entry.
	/// </summary>
	public void ShowShopInfo_Special_SkinDefault()
	{
		Singleton<UIManager_PopUp>.Instance.ShowInfo(ScriptLocalization.Get("Store/" + PriceSheet.ItemInfoStrings[(int)PriceSheet.ShopItem_Enum.DefaultSkin]));
	}
}
