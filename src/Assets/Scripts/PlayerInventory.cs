/*
 * Tracks the player's credits and a fixed array of item counts, indexed by casting
 * InventoryItem_Enum to int, and applies the gameplay effects that follow from owning or using
 * those items. The store calls Buy and Sell, gameplay calls Use, and pickups call AddItem,
 * AddItemWithCount and AddRandomItem; each of these changes counts and the cash balance directly.
 * Bridge, elevator and saw use is split across two calls: Use only switches a placement mode flag,
 * and a later UseBridge*, UseElevator* or UseSaw* call places the item and takes the count.
 * SaveInventory and LoadInventory write and read cash, counts and armed flags under per-save-slot
 * keys, and the teleporter node under a slot-and-level key. After loading, owned abilities are
 * pushed back onto PlayerManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rotorz.Tile;

public class PlayerInventory : MonoBehaviour {
	
	/// <summary>
	/// The stored balance, readable from outside but written only inside this class; every change
	/// to credits in the class goes through this property, and cash only forwards to it.
	/// </summary>
	public int _cash {get; private set;}
	public int cash
	{
		get { return _cash; }
		private set { _cash = value; }
	}

	/// <summary>
	/// Set by Use when an explosive tip is armed, saved per slot, and pushed to PlayerManager again
	/// when loading.
	/// </summary>
	public bool ExplosiveTipArmed = false;

	/// <summary>
	/// While the drink is active, energyDrinkStrength holds energyDrinkStrengthAdder (100).
	/// WaitThenDeactivateEnergyDrink resets it to 0 after energyDrinkTime (15 seconds).
	/// </summary>
	public bool EnergyDrinkActive = false;
	private const int energyDrinkStrengthAdder = 100;
	private const float energyDrinkTime = 15;
	public int energyDrinkStrength = 0;

	/// <summary>
	/// bridgeActive, elevatorActive and sawActive form one placement mode. Use turns one on and
	/// clears the other two, so at most one of them is true after Use. The directional Use methods
	/// clear the bridge and elevator flags after placing.
	/// </summary>
	public bool bridgeActive = false;
	
	public bool elevatorActive = false;

	/// <summary>
	/// Passed as the size argument to every PlaceElevatorAtIndex call in this class.
	/// </summary>
	public const int ELEVATOR_SIZE = 12;

	public bool sawActive = false;

	/// <summary>
	/// Set true the first time a teleporter is placed. SaveInventory reads it to decide whether to
	/// write or delete the stored node position; teleportNodeIndex holds the most recent placement.
	/// </summary>
	public bool teleportActive = false;
	public TileIndex teleportNodeIndex;
	public GameObject surfaceTeleporter;
	
	/// <summary>
	/// Every lookup indexes this array with (int)InventoryItem_Enum, so entries must stay in the
	/// enum's order. Each entry's saveString is its save tag and its nameString is the suffix of
	/// its "Store/" localization key.
	/// </summary>
	private InventoryItem[] inventory = new InventoryItem[] {				  
		new InventoryItem("LADDER", 10,10,ItemType_Enum.Equipment, 	"NumLadders"),
		new InventoryItem("SUPPORT", 5,10,ItemType_Enum.Equipment, 	"NumSupports"),
		new InventoryItem("BRIDGE", 3,10,ItemType_Enum.Equipment, 	"NumBridges"),
		
		new InventoryItem("ELEVATOR",0, 2000, ItemType_Enum.Equipment, "NumElevators"),
		new InventoryItem("EXPLOSIVE TIP",0, 100, ItemType_Enum.Equipment, "NumExplosiveTips"),
		new InventoryItem("PROSPECTOR BOT",0, 200, ItemType_Enum.Equipment, "NumPBots"),
		new InventoryItem("DYNAMITE", 0, 500, ItemType_Enum.Equipment, "NumDynamite"),
		new InventoryItem("TELEPORTER", 0, 10000, ItemType_Enum.Equipment, "NumTeleporters"),
		new InventoryItem("PARACHUTE", 0, 700, ItemType_Enum.Equipment, "NumParachutes"),
		new InventoryItem("HELMET SPIKE", 0, 700, ItemType_Enum.Equipment, "NumHelmetSpikes"),
		new InventoryItem("O2 REFILL", 0, 1000, ItemType_Enum.Equipment, "NumO2Refills"),
		new InventoryItem("FUEL REFILL", 0, 1000, ItemType_Enum.Equipment, "NumFuelRefills"),
		new InventoryItem("O2 STATION", 0, 50000, ItemType_Enum.Equipment, "NumO2Stations"),
		new InventoryItem("FUEL STATION", 0, 50000, ItemType_Enum.Equipment, "NumFuelStations"),
		new InventoryItem("STORE", 0, 100000, ItemType_Enum.Equipment, "NumStores"),
		new InventoryItem("ENERGY DRINK", 0, 1000, ItemType_Enum.Equipment, "NumEnergyDrinks"),
		new InventoryItem("PLACEHOLDER0", 1, 0, ItemType_Enum.Equipment, "NumPlaceholder0"),
		new InventoryItem("SAW",0,500,ItemType_Enum.Equipment, "NumSaw"),
		
		new InventoryItem("RUNNING SHOES", 0, 25000, ItemType_Enum.OneTimeBuy, "OwnRunningShoes"),
		new InventoryItem("JET PACK", 0, 20000, ItemType_Enum.OneTimeBuy, "OwnJetPack"),
		new InventoryItem("STONE PICKAXE", 0, 50000, ItemType_Enum.OneTimeBuy, "OwnStonePickaxe"),
		new InventoryItem("ZIRCONIA PICKAXE", 0, 100000, ItemType_Enum.OneTimeBuy, "OwnZirconiaPickaxe"),

		new InventoryItem("ARTIFACT RADAR",0, 75000, ItemType_Enum.Equipment, "NumArtifactRadar"),
		new InventoryItem("FLOPPY DISK",0, 50000, ItemType_Enum.OneTimeBuy, "OwnFloppyDisk"),
		new InventoryItem("JUMP",0, 25000, ItemType_Enum.OneTimeBuy, "OwnJump"),
		new InventoryItem("DOUBLE JUMP",0, 50000, ItemType_Enum.OneTimeBuy, "OwnDoubleJump"),
		new InventoryItem("MINING LASER",0, 500000, ItemType_Enum.OneTimeBuy, "OwnMiningLaser"),
		new InventoryItem("MINING LASER CHARGE",0, 100000, ItemType_Enum.OneTimeBuy, "OwnMiningLaserCharge"),
		new InventoryItem("CREDIT DOUBLER",0, 0, ItemType_Enum.OneTimeBuy, "OwnCreditDoubler"),
		new InventoryItem("GOD MODE", 0, 0, ItemType_Enum.OneTimeBuy, "OwnGodMode"),
		new InventoryItem("INFINITE FUEL", 0, 0, ItemType_Enum.OneTimeBuy, "OwnInfiniteFuel"),

		new InventoryItem("ROBOT SKIN", 0, 0, ItemType_Enum.OneTimeBuy, "OwnRobotSkin"),
		new InventoryItem("PIRATE SKIN", 0, 0, ItemType_Enum.OneTimeBuy, "OwnPirateSkin"),
		new InventoryItem("NINJA SKIN", 0, 0, ItemType_Enum.OneTimeBuy, "OwnNinjaSkin"),
		new InventoryItem("ZOMBIE SKIN", 0, 0, ItemType_Enum.OneTimeBuy, "OwnZombieSkin"),
		new InventoryItem("ALIEN SKIN", 0, 0, ItemType_Enum.OneTimeBuy, "OwnAlienSkin"),

		new InventoryItem("INFINITE CREDITS",0, 0, ItemType_Enum.OneTimeBuy, "OwnInfiniteCredits")

	};

	/// <summary>
	/// Saw counts are stored as individual uses rather than saws. One bought saw adds MAX_SAW_USE
	/// uses, selling takes MAX_SAW_USE, and GetItemCount converts the stored uses back into saws.
	/// </summary>
	private const int MAX_SAW_USE = 5;

	/// Unity methods
		void Start(){

		// Tutorial levels start with 100 credits and 10 each of ladders, supports and bridges,
		// replacing whatever counts were set before.
		if (LevelManager.Instance.tutorialLevel) {

			this.cash = 100;

			inventory[(int)InventoryItem_Enum.Ladder].num = 10;
			inventory[(int)InventoryItem_Enum.Support].num = 10;
			inventory[(int)InventoryItem_Enum.Bridge].num = 10;
		}

				// The helmet spike is explicitly enabled or disabled. The other abilities are only
				// ever activated here, never turned off.
				if (Own (InventoryItem_Enum.HelmetSpike))
						PlayerManager.Instance.EnableHelmetSpike ();
				else
						PlayerManager.Instance.DisableHelmetSpike ();
				if (Own (InventoryItem_Enum.DoubleJump))
						PlayerManager.Instance.ActivateDoubleJump ();
				if (Own (InventoryItem_Enum.Jump))
						PlayerManager.Instance.ActivateJump ();
				if (Own (InventoryItem_Enum.JetPack))
						PlayerManager.Instance.ActivateJetpack ();
				if (Own (InventoryItem_Enum.MiningLaser))
						PlayerManager.Instance.ActivateMiningLaser ();

				// Places the surface teleporter four columns beyond the respawn point, toward the
				// nearer edge of the map. For example, with 40 columns a respawn at column 25 is
				// at least 20, so the teleporter goes to column 29; a respawn at column 10 puts it
				// at column 6.
				TileIndex respawn = MineManager.Instance.respawnPoint;

				if (respawn.column >= TileSystemManager.Instance.MineTileSystem.ColumnCount * .5f)
				{
						respawn.column = respawn.column + 4;
						surfaceTeleporter.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex(respawn, true);
				}
				else
				{
						respawn.column = respawn.column - 4;
						surfaceTeleporter.transform.position = TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex(respawn, true);
				}
		}

		void Update(){
		
		}


		public void SaveInventory ()
		{
				// The teleporter node is stored under a key built from both slot and level, so
				// each level keeps its own node. All other values use only the slot.
				string saveLevel = "SG" + LevelManager.Instance.saveSlot + "L" + (int)LevelManager.Instance.currentLevel;

				// Keys follow the form "SG<slot>.dat?tag=<name>", and LoadInventory must build
				// exactly the same strings to read them back.
				ES2.Save (_cash, "SG" + LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "cash");

				//save inventory		
				foreach (InventoryItem i in inventory) {
						// One key is written per item, named by its saveString, with the raw
						// stored count; for the saw this count is uses, not saws.
						ES2.Save (i.num, "SG" + LevelManager.Instance.saveSlot + ".dat?tag=" + i.saveString);
				}

				// When no teleporter is active the keys are deleted, so that LoadInventory's check
				// for both keys fails and no node is restored.
				if (teleportActive) {
						ES2.Save (teleportNodeIndex.row, saveLevel + ".dat" + "?tag=" + "tp_row");
						ES2.Save (teleportNodeIndex.column, saveLevel + ".dat" + "?tag=" + "tp_col");
						Debug.Log ("Teleport Node Pos:  row = " + teleportNodeIndex.row + " col: " + teleportNodeIndex.column);
						
				} else {
						ES2.Delete (saveLevel + ".dat" + "?tag=" + "tp_row");
						ES2.Delete (saveLevel + ".dat" + "?tag=" + "tp_col");
				}

				ES2.Save (ExplosiveTipArmed, "SG" + LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "explosiveTipArmed");

				// Once per-item counts have been written, the OwnArtifactRadar and OwnSaw keys are
				// removed. On later loads the NumArtifactRadar and NumSaw keys exist, so
				// LoadInventory never reaches its fallback branches.
				if (ES2.Exists ("SG" + LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "OwnArtifactRadar")) {
						ES2.Delete ("SG" + LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "OwnArtifactRadar");
				}
				if (ES2.Exists ("SG" + LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "OwnSaw")) {
						ES2.Delete ("SG" + LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "OwnSaw");
				}
		}

		/// <summary>
		/// Restores cash and counts for the current slot, then reapplies every owned effect to
		/// PlayerManager. An item with no stored key keeps the count it already has in the array.
		/// </summary>
		public void LoadInventory(){
				string saveLevel = "SG" + LevelManager.Instance.saveSlot + "L" + (int)LevelManager.Instance.currentLevel;

				if(ES2.Exists("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "cash"))
				{
			this._cash = ES2.Load<int> ("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "cash") ;
				}
				else
				{
						// A slot with no stored cash starts at 100 credits.
						this._cash = 100;
				}
				foreach(InventoryItem i in inventory)
				{
			if(ES2.Exists("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + i.saveString))
			{
				i.num = ES2.Load<int>("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + i.saveString);
			}
			else if(i.nameString.Equals("ARTIFACT RADAR"))
			{
				// The radar fallback runs only when no NumArtifactRadar key exists. A stored
				// OwnArtifactRadar value above zero becomes a count of 2, and any other value
				// becomes 0.
				if (ES2.Exists("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "OwnArtifactRadar"))
				{
					if(ES2.Load<int>("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "OwnArtifactRadar") > 0)
					{
						i.num = 2;
					}
					else{
					    i.num = 0;
					}
				}
			}
			else if (i.nameString.Equals("SAW"))
			{
				if(ES2.Exists("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "OwnSaw"))
				{
					if(ES2.Load<int>("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "OwnSaw") > 0)
					{
						// An OwnSaw value above zero becomes 10 uses, which GetItemCount reports
						// as 2 saws (10 / MAX_SAW_USE).
						i.num = 10;
					}
					else
					{
					    i.num = 0;
					}
				}
			}
		}
	// Must run after the count loop, because Own reads the counts that were just loaded.
	if (Own (InventoryItem_Enum.HelmetSpike))
					PlayerManager.Instance.EnableHelmetSpike ();
			else
					PlayerManager.Instance.DisableHelmetSpike ();
		if (Own(InventoryItem_Enum.DoubleJump))
			PlayerManager.Instance.ActivateDoubleJump();
		if (Own(InventoryItem_Enum.Jump))
			PlayerManager.Instance.ActivateJump();
		if (Own(InventoryItem_Enum.JetPack))
			PlayerManager.Instance.ActivateJetpack();
		if (Own(InventoryItem_Enum.MiningLaser))
			PlayerManager.Instance.ActivateMiningLaser();
		// CreditDoubler ownership only shows the multiplier GUI here; Buy makes the same call
		// after a purchase.
		if (Own(InventoryItem_Enum.CreditDoubler))
			MoneyMulitplier.Instance.ShowMultiplierGUI();
		// When god mode is owned but its active flag was never stored, the mode defaults to on.
		// Infinite fuel follows the same rule below.
		if (Own(InventoryItem_Enum.GodMode))
		{
			if(ES2.Exists("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "godModeActive"))
			{
				PlayerManager.Instance.SetGodMode(ES2.Load<bool>("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "godModeActive"));
			}
			else
			{
				PlayerManager.Instance.SetGodMode(true);
			}
		}
		// Running shoes are forced on or off only when their flag was stored; otherwise
		// PlayerManager is left untouched.
		if (Own(InventoryItem_Enum.RunningShoes))
		{
			if(ES2.Exists("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "runningShoesActive"))
			{
				if(ES2.Load<bool>("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "runningShoesActive"))
				{
					PlayerManager.Instance.ActivateRunningShoesForced();

				}
				else
					PlayerManager.Instance.DeactivateRunningShoesForced();
				
			}
			
		}
		if (Own(InventoryItem_Enum.InfiniteFuel))
		{
			if(ES2.Exists("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "infFuelActive"))
			{
				PlayerManager.Instance.SetInfFuelMode(ES2.Load<bool>("SG"+LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "infFuelActive"));
			}
			else
			{
				PlayerManager.Instance.SetInfFuelMode(true);
			}
		}

		// Both row and column keys must exist before a teleporter node is recreated.
		// PlaceTeleporterAtIndex then activates the surface teleporter and sets teleportActive
		// again.
		if (ES2.Exists (saveLevel + ".dat" + "?tag=" + "tp_row") && ES2.Exists (saveLevel + ".dat" + "?tag=" + "tp_col")) {
			Debug.Log ("Teleport Node Pos:  row = " + ES2.Load<int> (saveLevel + ".dat" + "?tag=" + "tp_row") + " col: " + ES2.Load<int> (saveLevel + ".dat" + "?tag=" + "tp_col"));
						PlaceTeleporterAtIndex (new TileIndex (ES2.Load<int> (saveLevel + ".dat" + "?tag=" + "tp_row"), ES2.Load<int> (saveLevel + ".dat" + "?tag=" + "tp_col")));
				}
				// Called after the counts are loaded so that the mesh reflects any owned pickaxe.
				PlayerManager.Instance.SetPickaxeMesh ();

				// When no stored flag exists, the current ExplosiveTipArmed value is kept and is
				// still pushed to PlayerManager.
				if (ES2.Exists ("SG" + LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "explosiveTipArmed")) {
						this.ExplosiveTipArmed = ES2.Load<bool> ("SG" + LevelManager.Instance.saveSlot + ".dat" + "?tag=" + "explosiveTipArmed");
				}

				PlayerManager.Instance.SetExplosiveTipActive (this.ExplosiveTipArmed);


		}

		public void AddCredits(int amount)
		{
			// No range check is made, so a negative amount lowers the balance; the sell sound and
			// a "+ $" flash play in every case.
			this._cash += amount;

		SoundManager.PlaySFX(SoundManager.LoadFromGroup ("StoreSell"));
			PlayerManager.Instance.PlayerScoreFlash ("+ $" + amount.ToString ());
             
		}

		public bool RemoveCredits(int amount)
		{
		// Owning infinite credits makes every removal succeed without changing the balance.
		// Otherwise the balance must cover the full amount; for example, 50 credits against 60
		// returns false and nothing is deducted.
		if(this._cash >= amount || Own(InventoryItem_Enum.InfiniteCredits))
		{
			if(!Own(InventoryItem_Enum.InfiniteCredits))
				this._cash -= amount;
			return true;
		}
		return false;
		}

	// Use enum list values to get Buy requests
		public bool Buy(InventoryItem_Enum item, bool playSound = true)
		{
		// Returns true only when the item was added. Failures play the negative sound unless
		// playSound is false.
		bool retVal = false;


		InventoryItem invItem = inventory[(int)item];

		if(invItem != null)
		{
			// A one-time item can be bought only while its count is 0, while equipment can be
			// bought repeatedly. A second purchase of an owned one-time item falls through to the
			// failure branch.
			if ( (invItem.itemType == ItemType_Enum.OneTimeBuy && invItem.num == 0) || invItem.itemType == ItemType_Enum.Equipment)
			{
				if(this._cash >= invItem.price || Own(InventoryItem_Enum.InfiniteCredits))
				{
					if(!Own(InventoryItem_Enum.InfiniteCredits))
						this._cash -= invItem.price;
					// The full price is added to totalCashSpent even when infinite credits skipped
					// the deduction.
					PlayerManager.Instance.playerStats.totalCashSpent += invItem.price;
					invItem.num = invItem.num + 1;
					retVal = true;
					if(playSound)
						SoundManager.PlaySFX(SoundManager.LoadFromGroup ("StoreBuy"));
						

					Debug.Log("Bought "+item.ToString() + ", " + invItem.num.ToString()  + " Remaining.");

					switch(item)
					{
						
					case InventoryItem_Enum.Saw:
						
						// One increment is added above, so a saw purchase adds 1 + (5 - 1) = 5
						// uses in total; for example, 3 stored uses become 8.
						invItem.num += MAX_SAW_USE - 1;			
						break;
						
					case InventoryItem_Enum.RunningShoes:

						break;

					case InventoryItem_Enum.JetPack:

						break;
						
					case InventoryItem_Enum.StonePickaxe:
						
						PlayerManager.Instance.SetPickaxeMesh();		
						break;
						
					case InventoryItem_Enum.ZirconiaPickaxe:
						
						PlayerManager.Instance.SetPickaxeMesh();
						break;
						
					case InventoryItem_Enum.ArtifactRadar:

						break;

					case InventoryItem_Enum.HelmetSpike:

					{
						// After the increment the count is always at least 1 here, so this check
						// and the similar ones below always pass.
						if(invItem.num >= 1)
							PlayerManager.Instance.EnableHelmetSpike();
					}
						break;

					case InventoryItem_Enum.FloppyDisk:

						break;

					case InventoryItem_Enum.Jump:

						break;
						
					case InventoryItem_Enum.DoubleJump:
						
						if(invItem.num >= 1)
							PlayerManager.Instance.ActivateDoubleJump();						
						break;
					case InventoryItem_Enum.MiningLaser:
						
						break;
						
					case InventoryItem_Enum.MiningLaserCharge:
						
						break;

					case InventoryItem_Enum.CreditDoubler:

						if(invItem.num >= 1)
							MoneyMulitplier.Instance.ShowMultiplierGUI();
		                break;						

						
					case InventoryItem_Enum.GodMode:
						
						if(invItem.num >= 1)
							PlayerManager.Instance.ActivateGodMode();
						break;
					case InventoryItem_Enum.InfiniteFuel:
						
						if(invItem.num >= 1)
							PlayerManager.Instance.ActivateInfFuel();
						break;
					default:

							break;
					}

				}
					
				}
				// Reached both when the item was not purchasable and when credits were short.
				if(!retVal){
					retVal = false;

					if(playSound)
						SoundManager.PlaySFX(SoundManager.LoadFromGroup ("Negative"));


					Debug.Log("Cannot Buy "+item.ToString());
					// The analytics event and credits pop-up appear only when the shortfall is in
					// credits. An owned one-time item with enough cash only plays the negative
					// sound.
					if(this._cash < invItem.price  && !Own(InventoryItem_Enum.InfiniteCredits))
					{
				String eventName = "AccessCredits_IAP_Menu";
				Dictionary<string, object> eventValues = new Dictionary<string, object>();
				eventValues.Add("level", LevelManager.Instance.currentLevel.ToString());
				eventValues.Add("creditsInInventory", this._cash);
				eventValues.Add("creditsEarnedTotal", PlayerManager.Instance.playerStats.totalCashEarned);
				UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventValues);
						UIManager_PopUp.Instance.ShowCreditsPopUp();
					}

				}
				
				
				
			}
			
		
		return retVal;
		}

	/// <summary>
	/// Selling requires equipment with a count above zero. One-time items can never be sold.
	/// </summary>
	public bool Sell(InventoryItem_Enum item, bool playSound = true)
	{
		
		
		bool retVal = false;

		InventoryItem invItem;
		invItem = inventory[(int)item];

		if(invItem !=null && invItem.itemType != ItemType_Enum.OneTimeBuy && invItem.num > 0)
		{
			switch(item)
			{
			case InventoryItem_Enum.Saw:
				
				// A saw sells only when at least one full saw's worth of uses remains. For
				// example, 7 uses become 2, while 3 uses sell nothing and retVal stays false.
				if(invItem.num >=MAX_SAW_USE)
				{
					invItem.num -= MAX_SAW_USE;
					retVal = true;
				}
				
				break;
				
			default:
				
				invItem.num = invItem.num - 1;
				retVal = true;
				break;
				
			}
			// The refund is half the price rounded down: a ladder priced 10 returns 5, and a saw
			// returns 250 for its 5 uses. Nothing is refunded while infinite credits are owned.
			if(retVal && !Own(InventoryItem_Enum.InfiniteCredits))
				this._cash += Mathf.FloorToInt(invItem.price * .5f);
			
			if(playSound)
				SoundManager.PlaySFX(SoundManager.LoadFromGroup ("StoreSell"));

Debug.Log("Sold "+item.ToString() + ", " + invItem.num.ToString()  + " Remaining.");

			switch(item)
			{
				
			case InventoryItem_Enum.HelmetSpike:

			{
					// Selling the last helmet spike removes the spike from the player.
					if(invItem.num <= 0)
							PlayerManager.Instance.DisableHelmetSpike();
			}
				break;
			default:
				break;
			}

		
		}
		else{
			// When the item cannot be sold, the credits pop-up appears only if cash is below the
			// item's price.
			retVal = false;
			if(playSound)
				SoundManager.PlaySFX(SoundManager.LoadFromGroup ("Negative"));

			Debug.Log("Cannot Buy "+item.ToString());	

			if(this._cash < invItem.price  && !Own(InventoryItem_Enum.InfiniteCredits))
			{
				String eventName = "AccessCredits_IAP_Menu";
				Dictionary<string, object> eventValues = new Dictionary<string, object>();
				eventValues.Add("level", LevelManager.Instance.currentLevel.ToString());
				eventValues.Add("creditsInInventory", this._cash);
				eventValues.Add("creditsEarnedTotal", PlayerManager.Instance.playerStats.totalCashEarned);
				UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventValues);
			
				UIManager_PopUp.Instance.ShowCreditsPopUp();
			}
			
		}
		
		return retVal;
		
	}

	//Use item in this context is intended to mean the player decided to place it in the game
	public bool Use(InventoryItem_Enum item, TileIndex index)
	{
		// Returns true when the item took effect. For equipment, a true result also uses up one
		// count, except for the saw.
		bool retVal = false;

		InventoryItem invItem;
		invItem = inventory[(int)item];

		// Requires a positive count and a living player; otherwise nothing happens and false is
		// returned.
		if(invItem != null && invItem.num > 0 && !PlayerManager.Instance.playerDead)
		{
			switch(item)
			{
			case InventoryItem_Enum.Ladder:
			{
				retVal = MineManager.Instance.PlaceLadderAtIndex(index);
			}
			break;
			case InventoryItem_Enum.Support:
			{
				retVal = MineManager.Instance.PlaceSupportAtIndex(index);

				if (retVal)
				{
					SoundManager.PlaySFX(SoundManager.LoadFromGroup("Build"));
				}
			}
			break;
			case InventoryItem_Enum.Bridge:
			{
				// Pressing the bridge a second time cancels the mode. retVal stays false either
				// way, so no bridge is consumed until UseBridgeLeft, UseBridgeCenter or
				// UseBridgeRight runs; elevators follow the same pattern.
				if (bridgeActive)
					bridgeActive = false;
				else
				{
					bridgeActive = true;
					elevatorActive = false;
					sawActive = false;
				}
			}
			break;

			case InventoryItem_Enum.Elevator:
			{
							if (elevatorActive)
									elevatorActive = false;
							else {
									elevatorActive = true;
									bridgeActive = false;
									sawActive = false;							
							}
			}
			break;
			case InventoryItem_Enum.ProspectorBot:
			{
				retVal = MineManager.Instance.PlaceProspectorBotAtIndex(index);
			}
			break;
			case InventoryItem_Enum.Dynamite:
			{
				retVal = MineManager.Instance.DropDynamiteAtPlayerPosition();
			}
			break;

			// The saw returns true but is excluded from the count decrement below. Uses are taken
			// one at a time by the UseSaw* methods instead.
			case InventoryItem_Enum.Saw:
			{
				if (sawActive == true)
				{
					sawActive = false;
					//player will then choose left, right, up, or down to use the saw
				}
				else
				{
					sawActive = true;
					bridgeActive = false;
					elevatorActive = false;
				}
				retVal = true;
			}
				break;

			case InventoryItem_Enum.ExplosiveTip:
			{
				// Using an explosive tip while one is already armed returns false, so no tip is
				// consumed.
				if (ExplosiveTipArmed == false)
				{
					PlayerManager.Instance.PlayerScoreFlash(I2.Loc.ScriptLocalization.Get("Game/EXPLOSIVE TIP ARMED"));

					retVal = true;	
					ExplosiveTipArmed = true;
					PlayerManager.Instance.SetExplosiveTipActive(ExplosiveTipArmed);
				}
			}
			break;


			case InventoryItem_Enum.EnergyDrink:
			{
					// A second drink while one is active is refused and not consumed, so the
					// 15-second timer is never stacked.
					if (EnergyDrinkActive == false)
					{
				SoundManager.PlaySFX(SoundManager.LoadFromGroup ("EnergyDrinkUse"));

				retVal = true;	
					EnergyDrinkActive = true;
					energyDrinkStrength = energyDrinkStrengthAdder;
					PlayerManager.Instance.ActivateRunningShoesForced();

					Thinksquirrel.Utilities.CameraShake.ShakeAll (Thinksquirrel.Utilities.CameraShake.ShakeType.CameraMatrix,23,new Vector3 (0, 0, 2f),
					                      Vector3.zero,0.03f,10f,0f,1f,true);
					
					EnergyDrinkEffect.Instance.StartPulse();
					StartCoroutine(WaitThenDeactivateEnergyDrink());

					}
			}
			break;

			case InventoryItem_Enum.O2Refill:
			{
				retVal = true;
				PlayerManager.Instance.PlayerScoreFlash(I2.Loc.ScriptLocalization.Get("Game/O2 REFILLED"));

				SoundManager.PlaySFX(SoundManager.LoadFromGroup ("O2Refill"));

				PlayerManager.Instance.o2Tank.RefillO2Tank();
			}
			break;
			case InventoryItem_Enum.FuelRefill:
			{
				retVal = true;
				PlayerManager.Instance.PlayerScoreFlash(I2.Loc.ScriptLocalization.Get("Game/FUEL REFILLED"));

				SoundManager.PlaySFX(SoundManager.LoadFromGroup ("FuelRefill"));
				
				PlayerManager.Instance.fuelTank.RefillFuelTank();
			}
			break;
			case InventoryItem_Enum.Teleporter:
			{
				retVal = PlaceTeleporterAtIndex(index);
			}
			break;
			case InventoryItem_Enum.HelmetSpike:
			{
				retVal = MineManager.Instance.UseHelmetSpikeAtIndex(index);
			}
			break;

			case InventoryItem_Enum.O2Station:
			{
				retVal = MineManager.Instance.PlaceO2StationAtIndex(index);
			}
			break;

			case InventoryItem_Enum.Store:
			{
				retVal = MineManager.Instance.PlaceStoreAtIndex(index);
			}
			break;
			case InventoryItem_Enum.FuelStation:
			{
				retVal = MineManager.Instance.PlaceFuelStationAtIndex(index);
				
			}
			break;
			case InventoryItem_Enum.GodMode:
			{
				retVal = true;
				PlayerManager.Instance.ActivateGodMode();
			}
			break;

			case InventoryItem_Enum.InfiniteFuel:
			{
				retVal = true;
				PlayerManager.Instance.ActivateInfFuel();
			}
			break;

			case InventoryItem_Enum.RunningShoes:
			{
				retVal = true;
				PlayerManager.Instance.ActivateRunningShoes();
			}
			break;

			case InventoryItem_Enum.Parachute:
			{
				// A parachute does nothing here beyond returning true, so using one only removes
				// one from the count.
				retVal = true;
			}
			break;

			case InventoryItem_Enum.ArtifactRadar:
			{
				retVal = true;
				MineManager.Instance.UseArtifactRadar();
			}
			break;
			case InventoryItem_Enum.FloppyDisk:
			{
				retVal = true;
				// The floppy disk reports success whether or not saving is enabled. Being a
				// one-time item, it is never consumed.
				if (MineManager.Instance.savingEnabled)
				{

					MineManager.Instance.SaveGame();

					PlayerManager.Instance.PlayerScoreFlash(I2.Loc.ScriptLocalization.Get("Game/GAME SAVED"));

					PlayerManager.Instance.SubmitGameCenterUpdatesForMining();
				}


			}
			break;
			default:
			{
				retVal = false;
			}
			break;
			}

			
		}
		else
		{
			retVal = false;
			Debug.Log("Cannot Use: "+item.ToString() + ", " + invItem.num.ToString()  + " Remaining.");
		}
		
		// Only equipment is decremented. One-time items such as god mode or running shoes return
		// true but keep their count.
		if (retVal && invItem.itemType == ItemType_Enum.Equipment)
		{
			switch(item)
			{
			case InventoryItem_Enum.Saw:
			{
				break;
			}
			default:
			{
				invItem.num = invItem.num - 1;
				Debug.Log("Used "+item.ToString() + ", " + invItem.num.ToString() + " Remaining.");
				PlayerManager.Instance.playerStats.IncrementItem(item);
				UIManager_Inventory.Instance.UpdateUI();
				break;
			}
			}

			switch(item)
			{
			case InventoryItem_Enum.HelmetSpike:
			{
				PlayerManager.Instance.PlayerScoreFlash("-1 " + I2.Loc.ScriptLocalization.Get("Store/HELMET SPIKE"));
				// Using the last helmet spike removes the spike from the player.
				if (invItem.num <= 0)
				{
					PlayerManager.Instance.DisableHelmetSpike();
				}
				break;
			}
			
			default:
			break;
			}

		}

		return retVal;
	}

	public bool Own(InventoryItem_Enum item)
	{
		bool retVal = false;
		InventoryItem invItem = inventory[(int)item];

		// Ownership means a count above zero; this is true for equipment holdings as well as
		// one-time purchases.
		if(invItem.num > 0)
			retVal = true;

		return retVal;
	}

	/// <summary>
	/// Adds one of the item, then re-syncs the helmet spike and every movement ability with the new
	/// counts.
	/// </summary>
	public void AddItem(InventoryItem_Enum item)
	{
		InventoryItem invItem = inventory[(int)item];
		if (invItem != null)
		{
				invItem.num = invItem.num + 1;

			Debug.Log("Reclaimed "+item.ToString() + ", " + invItem.num.ToString()  + " Remaining.");
		}
		if (Own(InventoryItem_Enum.HelmetSpike))
			PlayerManager.Instance.EnableHelmetSpike();
		else
			PlayerManager.Instance.DisableHelmetSpike();
		if (Own(InventoryItem_Enum.DoubleJump))
			PlayerManager.Instance.ActivateDoubleJump();
		if (Own(InventoryItem_Enum.Jump))
			PlayerManager.Instance.ActivateJump();
		if (Own(InventoryItem_Enum.JetPack))
			PlayerManager.Instance.ActivateJetpack();
		if (Own(InventoryItem_Enum.MiningLaser))
			PlayerManager.Instance.ActivateMiningLaser();
	}

	public void SubtractItem(InventoryItem_Enum item)
	{
		InventoryItem invItem = inventory[(int)item];
		if (invItem != null)
		{
			// No lower bound is applied, and abilities are not re-synced here.
			invItem.num = invItem.num - 1;
			Debug.Log("Used "+item.ToString() + ", " + invItem.num.ToString()  + " Remaining.");
		}

		
	}

	/// <summary>
	/// Adds count directly to the stored value, with no UI update or ability re-sync; callers
	/// handle those.
	/// </summary>
	public void AddItemWithCount(InventoryItem_Enum item, int count)
	{
		InventoryItem invItem = inventory[(int)item];
			if (invItem != null)
			{
					invItem.num += count;
			}
	}

	public int GetItemCount(InventoryItem_Enum item)
	{
		InventoryItem invItem = inventory[(int)item];
		if (invItem != null)
		{
			switch(item)
			{
			// Converts saw uses to saws, rounding up. For example, 10 uses gives 2, 7 uses gives 7
			// / 5 + 1 = 2, and 0 gives 0.
			case InventoryItem_Enum.Saw:
			{
				if (invItem.num == 0)
				{
					return 0;
				}
				else if (invItem.num % MAX_SAW_USE == 0)
				{
					return invItem.num/MAX_SAW_USE;
				}
				else
				{
					return (invItem.num/MAX_SAW_USE)+1;
				}
			}
			default:
			{
				return invItem.num;
			}
			}

		}
		else
			return 0;

	}
	
	/// <summary>
	/// Started by Use when an energy drink is taken. After 15 seconds it clears the drink state,
	/// ends the forced running shoes and stops the pulse effect.
	/// </summary>
	IEnumerator WaitThenDeactivateEnergyDrink()
	{
		yield return new WaitForSeconds(energyDrinkTime);
		EnergyDrinkActive = false;
		energyDrinkStrength = 0;
		PlayerManager.Instance.DeactivateRunningShoesForced();
		UIManager_Inventory.Instance.UpdateUI();
		EnergyDrinkEffect.Instance.StopPulse();
	}


	public void AddRandomItem()
	{

		SoundManager.PlaySFX(SoundManager.LoadFromGroup ("PickupOre"));

		// The int overload of Random.Range excludes its upper bound, so the index is 0 to 14 (the
		// first fifteen array entries, ladder through store) and the amount is 1 to 3.
		InventoryItem_Enum randItem = (InventoryItem_Enum)UnityEngine.Random.Range (0, 15);
		int randCount = UnityEngine.Random.Range (1, 4);

		AddItemWithCount (randItem, randCount);

		// Only the spike is enabled here, because AddItemWithCount does not re-sync abilities.
		if (randItem == InventoryItem_Enum.HelmetSpike)
		{
				PlayerManager.Instance.EnableHelmetSpike();
		}
		
		UIManager_Inventory.Instance.UpdateUI();
		UIManager_Shop.Instance.UpdateItemLabels();
		PlayerManager.Instance.PlayerScoreFlash("+" + randCount.ToString() + " " + I2.Loc.ScriptLocalization.Get("Store/" + inventory[(int)randItem].nameString));
		Debug.Log ("Added " + randCount.ToString() + " " + randItem.ToString());
		
	}
	
	////Tile Logic


	public bool PlaceTeleporterAtIndex(TileIndex index)
	{
		// Succeeds when the tile is empty, or holds an item other than an elevator. A tile with
		// data but no valid item type is refused.
		bool retVal = false;
		
		TileData data;
		TileItem_ENUM itemType = TileItem_ENUM._Invalid;
		data = TileSystemManager.Instance.MineTileSystem.GetTile(index);
		if (data != null)
		{
			itemType = TileFlags.GetTileItemType(data.UserFlags);
		}

		if (data == null || itemType != TileItem_ENUM._Invalid)
		{
			if (itemType != TileItem_ENUM.Elevator)
			{	SoundManager.PlaySFX(SoundManager.LoadFromGroup ("TeleportOpen"));
				
				retVal = true;

					// The first success activates the surface teleporter. Every success moves
					// teleportNodeIndex to the new tile and adds a node at that tile's world
					// position.
					if (!surfaceTeleporter.activeSelf)
					{
						surfaceTeleporter.SetActive(true);
						teleportActive = true;
					}
					teleportNodeIndex = index;
					Debug.Log("Teleport Node Pos:  row = "+ teleportNodeIndex.row+ " col: " + teleportNodeIndex.column); 
					surfaceTeleporter.GetComponent<TeleportSurface>().AddNode(TileSystemManager.Instance.MineTileSystem.WorldPositionFromTileIndex(index, true)); 
				
			}
		}
		
		return retVal;
	}


	public void UseSawLeft()
	{
		// Cuts the tile left of the player and takes one use only if the cut succeeds. The
		// inventory UI refreshes either way.
		if(MineManager.Instance.UseSawAtIndex(new TileIndex(PlayerManager.Instance.GetPlayerTileIndex().row, PlayerManager.Instance.GetPlayerTileIndex().column - 1)))
		{
			inventory[(int)InventoryItem_Enum.Saw].num -= 1;

			// The break feedback plays when the remaining uses reach a multiple of 5, meaning one
			// whole saw is used up. For example, going from 6 to 5 flashes "-1", while going from
			// 9 to 8 does not.
			if (inventory[(int)InventoryItem_Enum.Saw].num % MAX_SAW_USE == 0)
			{
					PlayerManager.Instance.PlayerScoreFlash("-1 " + I2.Loc.ScriptLocalization.Get("Store/SAW"));
					SoundManager.PlaySFX (SoundManager.LoadFromGroup ("ItemBreak"));
			}
		}
		UIManager_Inventory.Instance.UpdateUI();
	}
	public void UseSawRight()
	{
		// Same steps as UseSawLeft, on the tile to the player's right.
		if(MineManager.Instance.UseSawAtIndex(new TileIndex(PlayerManager.Instance.GetPlayerTileIndex().row, PlayerManager.Instance.GetPlayerTileIndex().column + 1)))
		{
						inventory[(int)InventoryItem_Enum.Saw].num -= 1;

						if (inventory[(int)InventoryItem_Enum.Saw].num % MAX_SAW_USE == 0)
						{
								PlayerManager.Instance.PlayerScoreFlash ("-1 " + I2.Loc.ScriptLocalization.Get ("Store/SAW"));
								SoundManager.PlaySFX (SoundManager.LoadFromGroup ("ItemBreak"));
						}
		}
		UIManager_Inventory.Instance.UpdateUI();
	}
	public void UseSawUp()
	{
		// Same steps as UseSawLeft, on the tile one row up.
		if(MineManager.Instance.UseSawAtIndex(new TileIndex(PlayerManager.Instance.GetPlayerTileIndex().row - 1, PlayerManager.Instance.GetPlayerTileIndex().column)))
		{
						inventory[(int)InventoryItem_Enum.Saw].num -= 1;

						if (inventory[(int)InventoryItem_Enum.Saw].num % MAX_SAW_USE == 0)
						{
								PlayerManager.Instance.PlayerScoreFlash ("-1 " + I2.Loc.ScriptLocalization.Get ("Store/SAW"));
								SoundManager.PlaySFX (SoundManager.LoadFromGroup ("ItemBreak"));
						}
		}
		UIManager_Inventory.Instance.UpdateUI();
	}
	public void UseSawDown()
	{
		// Same steps as UseSawLeft, on the tile one row down.
		if(MineManager.Instance.UseSawAtIndex(new TileIndex(PlayerManager.Instance.GetPlayerTileIndex().row + 1, PlayerManager.Instance.GetPlayerTileIndex().column)))
		{
						inventory[(int)InventoryItem_Enum.Saw].num -= 1;

						if (inventory[(int)InventoryItem_Enum.Saw].num % MAX_SAW_USE == 0)
						{
								PlayerManager.Instance.PlayerScoreFlash ("-1 " + I2.Loc.ScriptLocalization.Get ("Store/SAW"));
								SoundManager.PlaySFX (SoundManager.LoadFromGroup ("ItemBreak"));
						}
		}
		UIManager_Inventory.Instance.UpdateUI();
	}
	public void UseSawCenter()
	{
		// Same steps as UseSawLeft, on the player's own tile.
		if(MineManager.Instance.UseSawAtIndex(PlayerManager.Instance.GetPlayerTileIndex()))
		{
						inventory[(int)InventoryItem_Enum.Saw].num -= 1;

						if (inventory[(int)InventoryItem_Enum.Saw].num % MAX_SAW_USE == 0)
						{
								PlayerManager.Instance.PlayerScoreFlash ("-1 " + I2.Loc.ScriptLocalization.Get ("Store/SAW"));
								SoundManager.PlaySFX (SoundManager.LoadFromGroup ("ItemBreak"));
						}
		}
		UIManager_Inventory.Instance.UpdateUI();
	}

	public void UseBridgeLeft()
	{
		// Use only switched the mode, so this call takes the bridge from the count, ends bridge
		// mode and records the use. The placement's return value is not checked.
		MineManager.Instance.PlaceBridgeAtIndex(new TileIndex(PlayerManager.Instance.GetPlayerTileIndex().row, PlayerManager.Instance.GetPlayerTileIndex().column - 1));
		inventory[(int)InventoryItem_Enum.Bridge].num -= 1;
		bridgeActive = false;
		UIManager_Inventory.Instance.UpdateUI();
		PlayerManager.Instance.playerStats.IncrementItem(InventoryItem_Enum.Bridge);
	}
	public void UseBridgeCenter()
	{
		// Same steps as UseBridgeLeft, on the player's own tile.
		MineManager.Instance.PlaceBridgeAtIndex(new TileIndex(PlayerManager.Instance.GetPlayerTileIndex().row, PlayerManager.Instance.GetPlayerTileIndex().column));
		inventory[(int)InventoryItem_Enum.Bridge].num -= 1;
		bridgeActive = false;
		UIManager_Inventory.Instance.UpdateUI();
		PlayerManager.Instance.playerStats.IncrementItem(InventoryItem_Enum.Bridge);
	}

	public void UseBridgeRight()
	{
		// Same steps as UseBridgeLeft, on the tile to the player's right.
		MineManager.Instance.PlaceBridgeAtIndex(new TileIndex(PlayerManager.Instance.GetPlayerTileIndex().row, PlayerManager.Instance.GetPlayerTileIndex().column + 1));
		inventory[(int)InventoryItem_Enum.Bridge].num -= 1;
		bridgeActive = false;
		UIManager_Inventory.Instance.UpdateUI();
		PlayerManager.Instance.playerStats.IncrementItem(InventoryItem_Enum.Bridge);

	}

		public void UseElevatorLeft ()
		{
				// Places an elevator of ELEVATOR_SIZE one column left, then takes one from the
				// count, ends elevator mode and records the use.
				MineManager.Instance.PlaceElevatorAtIndex (
			new TileIndex (PlayerManager.Instance.GetPlayerTileIndex ().row, PlayerManager.Instance.GetPlayerTileIndex ().column - 1), ELEVATOR_SIZE);
		inventory[(int)InventoryItem_Enum.Elevator].num -= 1;
		elevatorActive = false;
		UIManager_Inventory.Instance.UpdateUI();
		PlayerManager.Instance.playerStats.IncrementItem(InventoryItem_Enum.Elevator);
		}

		public void UseElevatorRight ()
		{
				// Same steps as UseElevatorLeft, one column to the right.
				MineManager.Instance.PlaceElevatorAtIndex (
			new TileIndex (PlayerManager.Instance.GetPlayerTileIndex ().row, PlayerManager.Instance.GetPlayerTileIndex ().column + 1), ELEVATOR_SIZE);
		inventory[(int)InventoryItem_Enum.Elevator].num -= 1;
		elevatorActive = false;
		UIManager_Inventory.Instance.UpdateUI();
		PlayerManager.Instance.playerStats.IncrementItem(InventoryItem_Enum.Elevator);
	}

		public void UseElevatorCenter ()
		{
				// Same steps as UseElevatorLeft, on the player's own tile.
				MineManager.Instance.PlaceElevatorAtIndex (
			PlayerManager.Instance.GetPlayerTileIndex (), ELEVATOR_SIZE);
		inventory[(int)InventoryItem_Enum.Elevator].num -= 1;
		elevatorActive = false;
		UIManager_Inventory.Instance.UpdateUI();
		PlayerManager.Instance.playerStats.IncrementItem(InventoryItem_Enum.Elevator);
		}

}
