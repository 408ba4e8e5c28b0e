/*
 * Runs the player character in the mine: it loads saved progress into its sibling components,
 * tracks depth and mined-tile totals each frame, and toggles the tool, parachute, skin and laser
 * visuals. Awake wires up the inventory, upgrade, backpack, tank, flashlight, precision and
 * strength components and places the character at the mine start. Start then either sets up the
 * tutorial, loads a save slot from ES2 for a normal level, or skips loading for a challenge level.
 * The pickaxe and mining laser methods keep one tool in hand and remember which kind was last
 * used, so EnablePreviousTool can bring it back.
 */
using UnityEngine;
using System.Collections;
using Rotorz.Tile;
using I2.Loc;
using CloudOnce;
using Thinksquirrel.Utilities;

public class PlayerManager : Singleton<PlayerManager> {

	public GameObject pickaxeLeftGO;
	public GameObject[] pickaxeLeftUpgrade;
	public GameObject pickaxeLeftExplosiveTipParticle;
	public GameObject pickaxeRightGO;
	public GameObject[] pickaxeRightUpgrade;
	public GameObject pickaxeRightExplosiveTipParticle;
	public GameObject pickaxeBackGO;
	public GameObject[] pickaxeBackUpgrade;
	public GameObject backpackGO;
	public GameObject helmetSpikeGO;
	public GameObject parachuteGO;
	public SkinnedMeshRenderer characterMesh;
	public MeshRenderer backpackMesh;
	public Material[] characterSkins;
	public Material[] characterSkinsBackpack;
	public GameObject[] characterSkinAccessories;
	public GameObject mineLaserLeftGO;
	public GameObject mineLaserRightGO;
	private bool parachuteOpen = false;
	private Animation parachuteAnim;
	
	private bool pickaxeLeftVisible;
	private bool pickaxeRightVisible;
	private bool mineLaserLeftVisible;
	private bool mineLaserRightVisible;

	public ETCButton JumpButton;
	public ETCButton JetpackButton;
	public ETCButton MiningLaserButton;

	public ScoreFlash scoreFlash;
	public GameObject characterGO;
	public GameObject characterModelGO;
	public ScoreFlashFollow3D playerScoreFlashFollow;
	/// <summary>
	/// Replaced in Start by the saved statistics when the slot has a stats entry; otherwise this
	/// fresh instance counts from zero.
	/// </summary>
	public PlayerStatistics playerStats = new PlayerStatistics();

	/// <summary>
	/// Tile rows below the mine's start row, recomputed in every Update from the model's tile
	/// index.
	/// </summary>
	public int playerDepth;


	public GameObject normalBulletPrefab;
	public GameObject largeBulletPrefab;
	public GameObject largeBulletParticlePrefab;
	public ParticleSystem largeBulletChargeParticleLeft;
	public ParticleSystem largeBulletChargeParticleRight;
	/// <summary>
	/// Set by ChargeBulletStart and cleared by ChargeBulletStop; it blocks a second charge from
	/// starting and gates ChargeBulletFullyCharged.
	/// </summary>
	private bool laserCharging;
	private AudioSource laserChargeSound;

	public float bulletSpeed = 5.0f;
	public float bulletChargedSpeed = 20.0f;

	/// <summary>
	/// Total tiles mined at the last leaderboard submission; Update compares the live total against
	/// it to submit once per 50 tiles.
	/// </summary>
	private int tempTilesMined;

	public PlayerInventory inventory { get; private set; }
	public PlayerUpgrades upgrades { get; private set; }
	public PlayerBackpack backpack { get; private set; }
	public PlayerO2Tank o2Tank { get; private set; }
	public PlayerFuelTank fuelTank { get; private set; }
	public PlayerFlashlight flashlight { get; private set; }
	public PlayerPrecision precision { get; private set; }
	public PlayerStrength strength { get; private set; }
	public RaycastCharacterController controller { get; private set; }
	public bool playerDead { get; private set; }
	public bool godModeActive { get; private set; }
	public bool infFuelActive { get; private set; }

	private CharacterSkin_ENUM currentSkin;
	private bool prevRunningShoeState;
	/// <summary>
	/// True when the last tool equipped was a pickaxe, false when it was a mining laser; only the
	/// Enable*Pickaxe and Enable*MiningLaser methods change it.
	/// </summary>
	private bool pickaxeActiveprev = true;
	/// <summary>
	/// Tile the model stood on in the previous frame; Update runs the fog and flashlight work only
	/// when the new index differs from it.
	/// </summary>
	private TileIndex currentTileIndex;
	private TileIndex newTileIndex;

	/// <summary>
	/// Fetches each sibling component and logs an error for any that is missing or any visual
	/// reference that is unassigned, but keeps running, so later calls on a missing one will fail
	/// at use.
	/// </summary>
	void Awake() {
		this.inventory = GetComponent<PlayerInventory>();
		if (this.inventory == null) {
			Debug.LogError("Missing PlayerInventory component on PlayerManager");
		}
		this.upgrades = GetComponent<PlayerUpgrades>();
		if (this.upgrades == null) {
			Debug.LogError("Missing PlayerUpgrades component on PlayerManager");
		}
		this.backpack = GetComponent<PlayerBackpack>();
		if (this.backpack == null) {
			Debug.LogError("Missing PlayerBackpack component on PlayerManager");
		}
		this.o2Tank = GetComponent<PlayerO2Tank>();
		if (this.o2Tank == null) {
			Debug.LogError("Missing PlayerO2Tank component on PlayerManager");
		}
		this.fuelTank = GetComponent<PlayerFuelTank>();
		if (this.fuelTank == null) {
			Debug.LogError("Missing PlayerFuelTank component on PlayerManager");
		}
		this.flashlight = GetComponent<PlayerFlashlight>();
		if (this.flashlight == null) {
			Debug.LogError("Missing PlayerFlashlight component on PlayerManager");
		}
		this.precision = GetComponent<PlayerPrecision>();
		if (this.precision == null) {
			Debug.LogError("Missing PlayerPrecision component on PlayerManager");
		}
		this.strength = GetComponent<PlayerStrength>();
		if (this.strength == null) {
			Debug.LogError("Missing PlayerStrength component on PlayerManager");
		}
		this.controller = this.characterGO.GetComponent<RaycastCharacterController>();
		if (this.controller == null) {
			Debug.LogError("Missing RaycastCharacterController component on PlayerManager");
		}
		if (this.pickaxeLeftGO == null) {
			Debug.LogError("Missing left pickaxe component on PlayerManager");
		}
		if (this.pickaxeRightGO == null) {
			Debug.LogError("Missing right pickaxe component on PlayerManager");
		}
		if (this.backpackGO == null) {
			Debug.LogError("Missing backpack component on PlayerManager");
		}
		if (this.helmetSpikeGO == null) {
			Debug.LogError("Missing helmet spike component on PlayerManager");
		}
		if (this.parachuteGO == null) {
			Debug.LogError("Missing parachute component on PlayerManager");
		}
		// Open and Close play faster than authored, and DoParachuteCloseAnimation divides the clip
		// length by this speed to know when to hide the parachute.
		parachuteAnim = parachuteGO.GetComponent<Animation>();
		{
			parachuteAnim["Open"].speed = 3.0f;
			parachuteAnim["Close"].speed = 2.0f;
			StartCoroutine(DoParachuteStartAnimation());
		}
		playerDead = false;
		
		Vector3 miningStartPos = MineManager.Instance.startPoint;
		// Puts the character a quarter unit below the mine start point, on the z = 0 plane where
		// the tile systems are read.
		this.characterGO.transform.position = new Vector3(miningStartPos.x, miningStartPos.y-0.25f, 0);

		godModeActive = false;
		infFuelActive = false;
	}
	// Use this for initialization
	void Start () {

		Singleton<UIManager_HUD>.Instance.HideLaunchButton();
		Singleton<UIManager_HUD>.Instance.HideSaveButton();
		Singleton<UIManager_HUD>.Instance.HideRewardButton();
		Singleton<UIManager_HUD>.Instance.HideOpenButton();
		Singleton<UIManager_Shop>.Instance.HideShopButton();

		// The tutorial gives high tank and flashlight levels and loads nothing from disk, so no
		// save slot is read or changed.
		if (LevelManager.Instance.tutorialLevel)
		{
			Singleton<PlayerManager>.Instance.o2Tank.SetO2TankUpgradeLevel(O2TankLevel_ENUM.Level5);
			Singleton<PlayerManager>.Instance.fuelTank.SetFuelTankUpgradeLevel(FuelTankLevel_ENUM.Level5);
			Singleton<PlayerManager>.Instance.flashlight.SetFlashlightUpgradeLevel(FlashlightLevel_ENUM.Level9);
			Singleton<UIManager_Tutorial>.Instance.ShowTutorialControlsPopup();

		}
		else if (!LevelManager.Instance.challengeLevel)
		{
			// A per-level save file is named from the slot and the level's enum value, e.g. slot 1
			// and level value 3 give "SG1L3.dat"; it is loaded only if the mine map is also
			// loaded.
			if (ES2.Exists("SG" + LevelManager.Instance.saveSlot + "L" + (int)LevelManager.Instance.currentLevel + ".dat")  && Singleton<MineManager>.Instance.MapLoaded)
			{
				Singleton<MineManager>.Instance.LoadGame();
				Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
			}
			else
			{
				// The tagged entry marks that this save slot has already shown the welcome text,
				// so it is queued once per slot.
				if (!ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=startMessage"))
				{
					ES2.Save(true, "SG" + LevelManager.Instance.saveSlot + ".dat?tag=startMessage");
					Singleton<UIManager_PopUp>.Instance.AddToMessageQueue(ScriptLocalization.Get("Game/WELCOME MESSAGE"));
				}

				// Each listed level queues its own intro message and pushes the mining totals to
				// the leaderboard and achievements; a level not listed gets neither.
				switch (LevelManager.Instance.currentLevel)
				{
					case Level_Enum.Meteor:
					{
						Singleton<UIManager_PopUp>.Instance.AddToMessageQueue(ScriptLocalization.Get("Game/METEOR MESSAGE"));
						Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
						break;
					}
					case Level_Enum.Moon:
					{
						Singleton<UIManager_PopUp>.Instance.AddToMessageQueue(ScriptLocalization.Get("Game/MOON MESSAGE"));
						Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
						break;
					}
					case Level_Enum.Star:
					{
						Singleton<UIManager_PopUp>.Instance.AddToMessageQueue(ScriptLocalization.Get("Game/STAR MESSAGE"));
						Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
						break;
					}
					case Level_Enum.Ice:
					{
						Singleton<UIManager_PopUp>.Instance.AddToMessageQueue(ScriptLocalization.Get("Game/ICE MESSAGE"));
						Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
						break;
					}
					case Level_Enum.Cheese:
					{
						Singleton<UIManager_PopUp>.Instance.AddToMessageQueue(ScriptLocalization.Get("Game/CHEESE MESSAGE"));
						Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
						break;
					}
					case Level_Enum.Mars:
					{
						Singleton<UIManager_PopUp>.Instance.AddToMessageQueue(ScriptLocalization.Get("Game/MARS MESSAGE"));
						Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
						break;
					}
				}
			}
			
			// These loads run whether or not a level save was found, so the slot's inventory,
			// upgrades and backpack always come back.
			this.inventory.LoadInventory();
			this.upgrades.LoadUpgrades();
			this.backpack.LoadBackpack();
			
			// load player statistics
			if( ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=stats"))
			{
				this.playerStats = ES2.Load<PlayerStatistics>("SG" + LevelManager.Instance.saveSlot + ".dat?tag=stats");
			}
			

			// load skin
			if( ES2.Exists("global.dat?tag=skin"))
			{
				SetCharacterSkin(ES2.Load<CharacterSkin_ENUM>("global.dat?tag=skin"));
			}
			
			// check to see if you own another item from previous sessions
			if( ES2.Exists("global.dat?tag=OwnCreditDoubler"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnCreditDoubler"))
				{
					this.inventory.Buy(InventoryItem_Enum.CreditDoubler, false);
				}
			}
			
			if( ES2.Exists("global.dat?tag=OwnGodMode"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnGodMode") == true && !this.inventory.Own(InventoryItem_Enum.GodMode))
				{
					this.inventory.Buy(InventoryItem_Enum.GodMode, false);
				}
			}
			if( ES2.Exists("global.dat?tag=OwnInfiniteFuel"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnInfiniteFuel"))
				{
					this.inventory.Buy(InventoryItem_Enum.InfiniteFuel, false);
				}
			}
			if( ES2.Exists("global.dat?tag=OwnInfiniteCredits"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnInfiniteCredits"))
				{
					this.inventory.Buy(InventoryItem_Enum.InfiniteCredits, false);
				}
			}
			if( ES2.Exists("global.dat?tag=OwnRobotSkin"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnRobotSkin"))
				{
					this.inventory.Buy(InventoryItem_Enum.RobotSkin, false);
				}
			}
			if( ES2.Exists("global.dat?tag=OwnPirateSkin"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnPirateSkin"))
				{
					this.inventory.Buy(InventoryItem_Enum.PirateSkin, false);
				}
			}
			if( ES2.Exists("global.dat?tag=OwnNinjaSkin"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnNinjaSkin"))
				{
					this.inventory.Buy(InventoryItem_Enum.NinjaSkin, false);
				}
			}
			if( ES2.Exists("global.dat?tag=OwnZombieSkin"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnZombieSkin"))
				{
					this.inventory.Buy(InventoryItem_Enum.ZombieSkin, false);
				}
			}
			if( ES2.Exists("global.dat?tag=OwnAlienSkin"))
			{
				if (ES2.Load<bool>("global.dat?tag=OwnAlienSkin"))
				{
					this.inventory.Buy(InventoryItem_Enum.AlienSkin, false);
				}
			}
			
			// Starts the 50-tile submission count from the loaded total, so loading an old save
			// does not trigger an immediate submission.
			tempTilesMined = playerStats.totalTilesMined;
			
			// add temp credits if there was a failure
			if (ES2.Exists("global.dat?tag=batchCreditsIncoming"))
			{
				inventory.AddCredits(ES2.Load<int>("global.dat?tag=batchCreditsIncoming"));
			}
			
			// Saving is switched on only after all loading above has finished.
			Singleton<MineManager>.Instance.savingEnabled = true;
		}

		Singleton<UIManager_Shop>.Instance.UpdateSpecialLabels();

		// Hands the player's score flash to the MineManager; PlayerScoreFlash reads it from there
		// and does nothing while it is null.
		MineManager.Instance.scoreFlash = scoreFlash;
	}
	
	// Update is called once per frame
	void Update () {
		newTileIndex = GetPlayerModelTileIndex();
		// Depth is the model's row minus the start row, e.g. row 12 with a start row of 2 gives
		// depth 10; the record only ever rises, through Mathf.Max.
		playerDepth = newTileIndex.row-MineManager.Instance.startLevel;
		playerStats.deepestLevelMined = Mathf.Max(playerDepth,playerStats.deepestLevelMined);

		// submit updates to game center every 50 tiles
		if (playerStats.totalTilesMined-tempTilesMined >= 50)
		{
			tempTilesMined = playerStats.totalTilesMined;
			SubmitGameCenterUpdatesForMining();
		}

		if( currentTileIndex != newTileIndex )
		{
			// In map mode the fog and flashlight are left as they are, yet currentTileIndex still
			// advances, so the tile walked on in map mode is not processed afterwards unless the
			// player moves again.
			if (!Singleton<CameraFollow2D>.Instance.mapMode) {
					TileData td = Singleton<TileSystemManager>.Instance.BackgroundTileSystem.GetTile(newTileIndex);
				// A background tile with no user flags set counts as open mine, so fog is cleared
				// around it at the flashlight's fog radius and the light fades on over 0.25; a
				// flagged or missing tile turns the light off.
				if( td != null && td.UserFlags == 0)
				{
						Singleton<MineManager>.Instance.RevealFogAtPosition(Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(newTileIndex), this.flashlight.currFlashlightFogRadius);
						this.flashlight.FlashlightSetActive(true, 0.25f);
				}
				else
				{
					this.flashlight.FlashlightSetActive(false, 0.25f);
				}
			}
			
			currentTileIndex = newTileIndex;
			
		}
	}

	/// <summary>
	/// Repeats Update's flashlight test for the model's current tile without revealing fog, and
	/// regardless of whether the tile changed or map mode is on.
	/// </summary>
	public void EnforceFlashlightActivity()
	{
		TileData td = Singleton<TileSystemManager>.Instance.BackgroundTileSystem.GetTile(GetPlayerModelTileIndex());
		if (td != null && td.UserFlags == 0)
		{
			this.flashlight.FlashlightSetActive(true, 0.25f);
		}
		else
		{
			this.flashlight.FlashlightSetActive(false, 0.25f);
		}

	}

	/// <summary>
	/// Submits the mined-tile total to the TopMiners board and unlocks each miner achievement whose
	/// threshold is met and that is not yet unlocked, e.g. 1200 tiles unlocks the 50 and 1000
	/// achievements but not the 5000 one.
	/// </summary>
	public void SubmitGameCenterUpdatesForMining()
	{
		Leaderboards.TopMiners.SubmitScore(Singleton<PlayerManager>.Instance.playerStats.totalTilesMined);
		
		if (!Achievements.NewbieMiner.IsUnlocked && playerStats.totalTilesMined >= 50)
		{
			Achievements.NewbieMiner.Unlock();
		}
		if (!Achievements.SkilledMiner.IsUnlocked && playerStats.totalTilesMined >= 1000)
		{
			Achievements.SkilledMiner.Unlock();
		}
		if (!Achievements.ProMiner.IsUnlocked && playerStats.totalTilesMined >= 5000)
		{
			Achievements.ProMiner.Unlock();
		}
		if (!Achievements.MasterMiner.IsUnlocked && playerStats.totalTilesMined >= 10000)
		{
			Achievements.MasterMiner.Unlock();
		}
	}

	/// <summary>
	/// Shows a message through the score flash stored on the MineManager, which Start sets; before
	/// then the call is dropped.
	/// </summary>
	public void PlayerScoreFlash(object message)
	{
		if (MineManager.Instance.scoreFlash != null)
		{
			MineManager.Instance.scoreFlash.PushLocal(message);
		}
	}
	
	/// <summary>
	/// Sells the backpack contents, doubles the value with the credit doubler, and adds positive
	/// results to credits and lifetime earnings, e.g. 150 becomes 300 credits; a value of zero or
	/// less changes nothing.
	/// </summary>
	public void SellBackpack()
	{
		int backpackValue = backpack.SellBackpack();
		if (inventory.Own(InventoryItem_Enum.CreditDoubler))
		{
			backpackValue *= 2;
		}
		if (backpackValue > 0)
		{
			inventory.AddCredits(backpackValue);
			playerStats.totalCashEarned += backpackValue;
			
			Leaderboards.TopEarners.SubmitScore(Singleton<PlayerManager>.Instance.playerStats.totalCashEarned);
			
			Debug.Log("Sold Backpack for " + backpackValue);
		}
	}
	
	/// <summary>
	/// Reads the tile of the character object, measured 0.2 units above its origin, so a character
	/// resting on a tile edge resolves to the tile it stands in.
	/// </summary>
	public TileIndex GetPlayerTileIndex()
	{
		Vector3 pos;

		pos = characterGO.transform.position;
		pos.y+=0.2f;

		return Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(pos);

	}

	/// <summary>
	/// Uses the visual model's position rather than the character object, so it can differ from
	/// GetPlayerTileIndex; Update and EnforceFlashlightActivity both use this one.
	/// </summary>
	public TileIndex GetPlayerModelTileIndex()
	{
		return Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(characterModelGO.transform.position);
	}
	
	public Vector3 GetPlayerTileIndexWorldPosition()
	{
		return Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(this.GetPlayerTileIndex());
	}

	/// <summary>
	/// Shifts the probe a quarter unit toward the facing direction, e.g. facing -1 moves x by
	/// -0.25, so the tile picked leans the way the player faces.
	/// </summary>
	public TileIndex GetPlayerTileIndex_MineDown()
	{
		Vector3 pos;

		pos = characterGO.transform.position;
		pos.x+=(controller.CurrentDirection*0.25f);
		
		return Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(pos);
	}

	public Vector3 GetPlayerWorldPos()
	{
		return characterGO.transform.position;

	}
	
	/// <summary>
	/// True only when the mine tile at the index exists and its user flags mark a mountain edge; an
	/// empty tile gives false.
	/// </summary>
	public bool PlayerIsOnMtnEdge(TileIndex index)
	{
		bool returnValue = false;
		TileData td = Singleton<TileSystemManager>.Instance.MineTileSystem.GetTile(index);
		if (td != null && TileFlags.TileIsMtnEdge(td.UserFlags))
		{
			returnValue = true;
		}

		return returnValue;
	}

	/// <summary>
	/// Tests the background layer at the character's tile: a tile that exists and is not flagged as
	/// an edge counts as inside the mine, while a missing tile counts as outside.
	/// </summary>
	public bool PlayerIsInMine()
	{
		bool returnValue = false;
		TileData td = Singleton<TileSystemManager>.Instance.BackgroundTileSystem.GetTile(GetPlayerTileIndex());
		if (td != null && !TileFlags.BackgroundTileIsEdge(td.UserFlags))
		{
			returnValue = true;
		}

		return returnValue;
	}

	/// <summary>
	/// The playerDead guard makes repeat calls do nothing; the first call empties the backpack,
	/// closes the parachute and hides the HUD and shop controls.
	/// </summary>
	public void KillPlayer()
	{
		if (!playerDead)
		{
			playerDead = true;

			backpack.DropBackpack();
			backpack.ClearBackpack();

			CloseParachute();

			Singleton<UIManager_HUD>.Instance.ForceJetpackOff();
			Singleton<UIManager_HUD>.Instance.HideTeleportSurfaceButton();
			Singleton<UIManager_HUD>.Instance.HideLaunchButton();
			Singleton<UIManager_HUD>.Instance.HideTeleportNodeButton();
			Singleton<UIManager_HUD>.Instance.HideElevatorButton();
			Singleton<UIManager_Shop>.Instance.HideShopMenu();
			Singleton<UIManager_Shop>.Instance.HideShopButton();
			Singleton<UIManager_HUD>.Instance.HideSaveButton();
			Singleton<UIManager_HUD>.Instance.HideOpenButton();
			Singleton<UIManager_HUD>.Instance.ShowTapButton(false);


		}
	}

	/// <summary>
	/// Has no dead check, so every call refills both tanks and adds one clone, e.g. cloneCount 2
	/// becomes 3 and the flash reads the localized clone text followed by 3.
	/// </summary>
	public void Respawn()
	{
		o2Tank.RefillO2Tank();
		fuelTank.RefillFuelTank();
		EnableBackpack();
		playerDead = false;
		playerStats.cloneCount+=1;
		this.controller.ForceSetCharacterState(CharacterState.IDLE);
		this.controller.ForceSetCharacterMineState(CharacterMineState.IDLE);
		
		Singleton<UIManager_HUD>.Instance.ShowTapButton(true);
		Singleton<UIManager_HUD>.Instance.HideOpenButton();
		Singleton<UIManager_HUD>.Instance.HideSaveButton();
		Singleton<UIManager_Shop>.Instance.HideShopButton();
		Singleton<PlayerManager>.Instance.PlayerScoreFlash(ScriptLocalization.Get("Game/CLONE")+" "+playerStats.cloneCount);

	}

	/// <summary>
	/// Flips god mode and announces the new state; SetGodMode sets it directly without a message.
	/// </summary>
	public void ActivateGodMode()
	{
		if (godModeActive == false)
		{
			godModeActive = true;
			Singleton<PlayerManager>.Instance.PlayerScoreFlash(ScriptLocalization.Get("Store/GOD MODE")+" "+ScriptLocalization.Get("Game/ON"));
			Debug.Log("God Mode ON");
		}
		else
		{
			godModeActive = false;
			Singleton<PlayerManager>.Instance.PlayerScoreFlash(ScriptLocalization.Get("Store/GOD MODE")+" "+ScriptLocalization.Get("Game/OFF"));
			Debug.Log("God Mode OFF");
		}
	}

	public void SetGodMode(bool active)
	{
		godModeActive = active;
	}

	/// <summary>
	/// Flips infinite fuel and announces the new state; SetInfFuelMode sets it without a message.
	/// </summary>
	public void ActivateInfFuel()
	{
		if (infFuelActive == false)
		{
			infFuelActive = true;
			Singleton<PlayerManager>.Instance.PlayerScoreFlash(ScriptLocalization.Get("Store/INFINITE FUEL")+" "+ScriptLocalization.Get("Game/ON"));
			Debug.Log("Inf Fuel ON");
		}
		else
		{
			infFuelActive = false;
			Singleton<PlayerManager>.Instance.PlayerScoreFlash(ScriptLocalization.Get("Store/INFINITE FUEL")+" "+ScriptLocalization.Get("Game/OFF"));
			Debug.Log("Inf Fuel OFF");
		}
	}

	public void SetInfFuelMode(bool active)
	{
		infFuelActive = active;
	}

	public void ActivateDoubleJump()
	{
		controller.jump.canDoubleJump = true;
		Debug.Log("Double Jump ENABLED");
	}

	/// <summary>
	/// While a popup is showing, the button is left hidden and inactive; only the log line runs.
	/// </summary>
	public void ActivateJump()
	{
		if (!Singleton<UIManager_PopUp>.Instance.popupShowing)
		{
			JumpButton.activated = true;
			JumpButton.visible = true;
		}
		Debug.Log("Jump ENABLED");
	}

	public void ActivateJetpack()
	{
		if (!Singleton<UIManager_PopUp>.Instance.popupShowing)
		{
			JetpackButton.activated = true;
			JetpackButton.visible = true;
		}
		Debug.Log("Jetpack ENABLED");
	}

	public void ActivateMiningLaser()
	{
		if (!Singleton<UIManager_PopUp>.Instance.popupShowing)
		{
			MiningLaserButton.activated = true;
			MiningLaserButton.visible = true;
		}
		Debug.Log("Jetpack ENABLED");
	}

	/// <summary>
	/// Flips the controller's always-run flag and shows the new state as a score flash.
	/// </summary>
	public void ActivateRunningShoes()
	{
		if (!controller.movement.alwaysRun)
		{
			controller.movement.alwaysRun = true;
			Singleton<PlayerManager>.Instance.PlayerScoreFlash(ScriptLocalization.Get("Store/RUNNING SHOES")+" "+ScriptLocalization.Get("Game/ON"));
			Debug.Log("Running Shoes ON");
		}
		else
		{
			controller.movement.alwaysRun = false;
			Singleton<PlayerManager>.Instance.PlayerScoreFlash(ScriptLocalization.Get("Store/RUNNING SHOES")+" "+ScriptLocalization.Get("Game/OFF"));
			Debug.Log("Running Shoes OFF");
		}
	}

	/// <summary>
	/// Stores the current always-run flag so DeactivateRunningShoesForced can restore it; calling
	/// this twice before deactivating stores true the second time, so running stays on afterwards.
	/// </summary>
	public void ActivateRunningShoesForced()
	{
		prevRunningShoeState = controller.movement.alwaysRun;
		controller.movement.alwaysRun = true;
	}

	public void DeactivateRunningShoesForced()
	{
		controller.movement.alwaysRun = prevRunningShoeState;
	}

	public bool RunningShoesActive()
	{
		return controller.movement.alwaysRun;
	}

	/// <summary>
	/// Puts the pickaxe in the left hand and hides the other pickaxe copies and both lasers,
	/// recording that a pickaxe was the last tool; nothing changes while the player is dead.
	/// </summary>
	public void EnableLeftPickaxe()
	{
		if (!playerDead)
		{		
			pickaxeLeftGO.SetActive(true);
			pickaxeRightGO.SetActive(false);
			pickaxeBackGO.SetActive(false);
			
			mineLaserLeftGO.SetActive(false);
			mineLaserRightGO.SetActive(false);
			pickaxeActiveprev = true;
		}
	}
	
	public void EnableRightPickaxe()
	{
		if (!playerDead)
		{
			pickaxeLeftGO.SetActive(false);
			pickaxeRightGO.SetActive(true);
			pickaxeBackGO.SetActive(false);
			
			mineLaserLeftGO.SetActive(false);
			mineLaserRightGO.SetActive(false);
			pickaxeActiveprev = true;
		}
	}
	
	/// <summary>
	/// Moves the pickaxe to the back without touching the lasers or the last-tool record.
	/// </summary>
	public void DisablePickaxe()
	{
		if (!playerDead)
		{
			pickaxeLeftGO.SetActive(false);
			pickaxeRightGO.SetActive(false);
			pickaxeBackGO.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shows only the left laser and stows the pickaxe on the back, recording that a laser was the
	/// last tool.
	/// </summary>
	public void EnableLeftMiningLaser()
	{
		if (!playerDead)
		{		
			mineLaserLeftGO.SetActive(true);
			mineLaserRightGO.SetActive(false);
			
			pickaxeLeftGO.SetActive(false);
			pickaxeRightGO.SetActive(false);
			pickaxeBackGO.SetActive(true);
			pickaxeActiveprev = false;
		}
	}
	
	public void EnableRightMiningLaser()
	{
		if (!playerDead)
		{		
			mineLaserLeftGO.SetActive(false);
			mineLaserRightGO.SetActive(true);
			
			pickaxeLeftGO.SetActive(false);
			pickaxeRightGO.SetActive(false);
			pickaxeBackGO.SetActive(true);
			pickaxeActiveprev = false;
		}
	}
	
	/// <summary>
	/// Hides both lasers but leaves the back pickaxe and the last-tool record as they are.
	/// </summary>
	public void DisableMiningLasers()
	{
		if (!playerDead)
		{		
			mineLaserLeftGO.SetActive(false);
			mineLaserRightGO.SetActive(false);
		}
	}
	
	/// <summary>
	/// Brings back the last kind of tool, always in the right-side variant; for a laser the pickaxe
	/// stays on the back.
	/// </summary>
	public void EnablePreviousTool()
	{
		if (!playerDead)
		{
			if (pickaxeActiveprev)
			{
				pickaxeRightGO.SetActive(true);
				pickaxeBackGO.SetActive(false);
			}
			else
			{
				mineLaserRightGO.SetActive(true);
				pickaxeBackGO.SetActive(true);
			}
			mineLaserLeftGO.SetActive(false);
			pickaxeLeftGO.SetActive(false);
		}
	}
		
	/// <summary>
	/// Uses whichever laser is active, checking left before right, and falls back to this object's
	/// position when neither is.
	/// </summary>
	public Vector3 GetMiningLaserPosition()
	{
		if (mineLaserLeftGO.activeSelf)
			return mineLaserLeftGO.transform.position;
		else if (mineLaserRightGO.activeSelf)
			return mineLaserRightGO.transform.position;
		else
			return this.transform.position;
	}
	
	public void EnableBackpack()
	{
		backpackGO.SetActive(true);
	}
	
	public void DisableBackpack()
	{
		backpackGO.SetActive(false);
	}
	
	public void EnableHelmetSpike()
	{
		helmetSpikeGO.SetActive(true);
	}
	
	public void DisableHelmetSpike()
	{
		helmetSpikeGO.SetActive(false);
	}

	/// <summary>
	/// Switches the explosive-tip particles on both hand pickaxes together, whatever pickaxe is in
	/// hand.
	/// </summary>
	public void SetExplosiveTipActive(bool enabled)
	{
		pickaxeLeftExplosiveTipParticle.SetActive(enabled);
		pickaxeRightExplosiveTipParticle.SetActive(enabled);
	}
	
	/// <summary>
	/// Each opening shows a used-parachute message; the parachuteOpen flag stops a second open from
	/// repeating it.
	/// </summary>
	public void OpenParachute()
	{
		if (!parachuteOpen)
		{
			parachuteGO.SetActive(true);
			parachuteOpen = true;
			parachuteAnim.CrossFade("Open");
			Singleton<PlayerManager>.Instance.PlayerScoreFlash("-1 "+ScriptLocalization.Get("Store/PARACHUTE"));
		}
	}
	
	public void CloseParachute()
	{
		if (parachuteOpen)
		{
			parachuteOpen = false;
			StartCoroutine(DoParachuteCloseAnimation());
		}
	}
	
	/// <summary>
	/// Waits the clip length divided by its speed, e.g. a 1 second clip at speed 2 waits 0.5
	/// seconds, then sets visibility from the flag, so reopening during the close keeps the
	/// parachute shown.
	/// </summary>
	IEnumerator DoParachuteCloseAnimation()
	{
		parachuteAnim.CrossFade("Close");
		yield return new WaitForSeconds(parachuteAnim["Close"].length/parachuteAnim["Close"].speed);
		parachuteGO.SetActive(parachuteOpen);
	}

	/// <summary>
	/// Plays the Start clip once from Awake and then hides the parachute; the wait uses the raw
	/// clip length without dividing by a speed.
	/// </summary>
	IEnumerator DoParachuteStartAnimation()
	{
		parachuteAnim.CrossFade("Start");
		yield return new WaitForSeconds(parachuteAnim["Start"].length);
		parachuteGO.SetActive(false);
	}

	/// <summary>
	/// Hiding stores which hand tools were active before turning them off; showing restores that
	/// snapshot, so a show with no earlier hide leaves all four tools off.
	/// </summary>
	public void SetCharacterVisibility(bool visible)
	{
		if (!visible)
		{
			pickaxeLeftVisible = pickaxeLeftGO.activeSelf;
			pickaxeRightVisible = pickaxeRightGO.activeSelf;
			mineLaserLeftVisible = mineLaserLeftGO.activeSelf;
			mineLaserRightVisible = mineLaserRightGO.activeSelf;
			pickaxeLeftGO.SetActive(false);
			pickaxeRightGO.SetActive(false);
			mineLaserLeftGO.SetActive(false);
			mineLaserRightGO.SetActive(false);
			helmetSpikeGO.SetActive(false);
			DisableBackpack();
		}
		else
		{
			pickaxeLeftGO.SetActive(pickaxeLeftVisible);
			pickaxeRightGO.SetActive(pickaxeRightVisible);
			mineLaserLeftGO.SetActive(mineLaserLeftVisible);
			mineLaserRightGO.SetActive(mineLaserRightVisible);

			// The spike comes back only if it is owned, while the backpack is always shown again.
			if (this.inventory.Own(InventoryItem_Enum.HelmetSpike))
			{
				EnableHelmetSpike();
			}
			EnableBackpack();
		}
		characterMesh.enabled = visible;
	}

	/// <summary>
	/// The skin enum value indexes the body, backpack and accessory arrays, which must all have an
	/// entry for it; null accessory entries are skipped.
	/// </summary>
	public void SetCharacterSkin(CharacterSkin_ENUM skin)
	{
		// Before any skin is set, currentSkin holds the enum's default, so that index's accessory
		// is the one switched off.
		if (characterSkinAccessories[(int)currentSkin] != null)
		{
			characterSkinAccessories[(int)currentSkin].SetActive(false);
		}

		currentSkin = skin;
		characterMesh.material = characterSkins[(int)skin];
		backpackMesh.material = characterSkinsBackpack[(int)skin];
		// Each change is saved straight to global.dat, including the call Start makes when loading
		// the saved skin.
		ES2.Save(skin, "global.dat?tag=skin");

		if (characterSkinAccessories[(int)skin] != null)
		{
			characterSkinAccessories[(int)skin].SetActive(true);
		}
	}

	public CharacterSkin_ENUM GetCharacterSkin()
	{
		return currentSkin;
	}

	/// <summary>
	/// Each upgrade array needs at least three entries; a Zirconia pickaxe wins over Stone when
	/// both are owned, and owning neither shows entry 0.
	/// </summary>
	public void SetPickaxeMesh()
	{
		if (inventory.Own(InventoryItem_Enum.ZirconiaPickaxe))
		{
			pickaxeLeftUpgrade[0].SetActive(false);
			pickaxeLeftUpgrade[1].SetActive(false);
			pickaxeLeftUpgrade[2].SetActive(true);

			pickaxeRightUpgrade[0].SetActive(false);
			pickaxeRightUpgrade[1].SetActive(false);
			pickaxeRightUpgrade[2].SetActive(true);

			pickaxeBackUpgrade[0].SetActive(false);
			pickaxeBackUpgrade[1].SetActive(false);
			pickaxeBackUpgrade[2].SetActive(true);
		}
		else if (inventory.Own(InventoryItem_Enum.StonePickaxe))
		{
			pickaxeLeftUpgrade[0].SetActive(false);
			pickaxeLeftUpgrade[1].SetActive(true);
			pickaxeLeftUpgrade[2].SetActive(false);
			
			pickaxeRightUpgrade[0].SetActive(false);
			pickaxeRightUpgrade[1].SetActive(true);
			pickaxeRightUpgrade[2].SetActive(false);

			pickaxeBackUpgrade[0].SetActive(false);
			pickaxeBackUpgrade[1].SetActive(true);
			pickaxeBackUpgrade[2].SetActive(false);
		}
		else
		{
			pickaxeLeftUpgrade[0].SetActive(true);
			pickaxeLeftUpgrade[1].SetActive(false);
			pickaxeLeftUpgrade[2].SetActive(false);

			pickaxeRightUpgrade[0].SetActive(true);
			pickaxeRightUpgrade[1].SetActive(false);
			pickaxeRightUpgrade[2].SetActive(false);

			pickaxeBackUpgrade[0].SetActive(true);
			pickaxeBackUpgrade[1].SetActive(false);
			pickaxeBackUpgrade[2].SetActive(false);
		}
	}

	/// <summary>
	/// Fires one normal bullet only when alive and facing a direction; the player's velocity along
	/// the firing axis is added, e.g. bulletSpeed 5, facing -1, velocity x -2 gives x velocity -7.
	/// </summary>
	public void FireBullet()
	{
		if (!playerDead)
		{
			Vector3 position = GetMiningLaserPosition();
			
			if (this.controller.CurrentDirection != 0)
			{
				if (this.controller.MineState == CharacterMineState.MINELASERUP)
				{
					position.y += 0.1f;
					Rigidbody bullet;
					
					bullet = ((GameObject)Instantiate(normalBulletPrefab, position, Quaternion.identity)).GetComponent<Rigidbody>();
					
					bullet.velocity = bulletSpeed * Vector3.up + new Vector3(0,this.controller.Velocity.y,0);
					
					SoundManager.PlaySFX(SoundManager.LoadFromGroup("MiningLaserFire"), false, 0, float.MaxValue, float.MaxValue, Vector3.zero);
				}
				else if (this.controller.MineState == CharacterMineState.MINELASERDOWN)
				{
					position.y -= 0.1f;
					Rigidbody bullet;
					
					bullet = ((GameObject)Instantiate(normalBulletPrefab, position, Quaternion.identity)).GetComponent<Rigidbody>();
					
					bullet.velocity = bulletSpeed * Vector3.down + new Vector3(0,this.controller.Velocity.y,0);
					
					SoundManager.PlaySFX(SoundManager.LoadFromGroup("MiningLaserFire"), false, 0, float.MaxValue, float.MaxValue, Vector3.zero);
				}
				else
				{
					position.x += this.controller.CurrentDirection*(0.25f);
					Rigidbody bullet;
					
					bullet = ((GameObject)Instantiate(normalBulletPrefab, position, normalBulletPrefab.transform.rotation)).GetComponent<Rigidbody>();
					
					bullet.velocity = this.controller.CurrentDirection * Vector3.right * bulletSpeed + new Vector3(this.controller.Velocity.x,0,0);

					SoundManager.PlaySFX(SoundManager.LoadFromGroup("MiningLaserFire"), false, 0, float.MaxValue, float.MaxValue, Vector3.zero);
				}

			}
			
		}
	}
	
	/// <summary>
	/// The percentage scales the projectile's size, its speed and the camera shake, e.g. 0.5 with
	/// bulletChargedSpeed 20 gives speed 10 and half scale.
	/// </summary>
	public void FireChargedBullet(float percentCharged)
	{
		if (!playerDead)
		{
			Vector3 position = GetMiningLaserPosition();
			
			// The muzzle particle comes from the spawn system; it is placed at the offset position
			// and parented to this object only when facing a direction.
			GameObject pgo = CFX_SpawnSystem.GetNextObject(largeBulletParticlePrefab);
			Vector3 miningLaserPosition = Singleton<PlayerManager>.Instance.GetMiningLaserPosition();
			
			
			if (this.controller.CurrentDirection != 0)
			{
				if (this.controller.MineState == CharacterMineState.MINELASERUP)
				{
					position.y += 0.25f;
					
					pgo.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
					
					// The projectile spawns at the laser itself; the offset position is used only
					// for the muzzle particle.
					GameObject projectile = (GameObject)Instantiate(largeBulletPrefab, miningLaserPosition, Quaternion.identity);
					
					projectile.GetComponent<MiningLaserChargedBullet>().bulletChargedPercentage = percentCharged;
					projectile.transform.localScale *= percentCharged;
					Rigidbody bullet = projectile.GetComponent<Rigidbody>();
					bullet.velocity = Vector3.up * bulletChargedSpeed * percentCharged + new Vector3(0,this.controller.Velocity.y,0);
				}
				else if (this.controller.MineState == CharacterMineState.MINELASERDOWN)
				{
					position.y -= 0.25f;
					pgo.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					
					GameObject projectile = (GameObject)Instantiate(largeBulletPrefab, miningLaserPosition, Quaternion.identity);
					projectile.GetComponent<MiningLaserChargedBullet>().bulletChargedPercentage = percentCharged;
					
					projectile.transform.localScale *= percentCharged;
					Rigidbody bullet = projectile.GetComponent<Rigidbody>();
					bullet.velocity = Vector3.down * bulletChargedSpeed * percentCharged + new Vector3(0,this.controller.Velocity.y,0);
				}
				else
				{
					position.x += this.controller.CurrentDirection * 0.1f;
					// The sideways particle is turned by -90 degrees times the facing, so facing
					// right gives -90 and facing left gives 90.
					pgo.transform.localRotation = Quaternion.Euler(new Vector3(0,0,this.controller.CurrentDirection * -90));
					
					GameObject projectile = (GameObject)Instantiate(largeBulletPrefab, miningLaserPosition, largeBulletPrefab.transform.rotation);

					projectile.GetComponent<MiningLaserChargedBullet>().bulletChargedPercentage = percentCharged;
					projectile.transform.localScale *= percentCharged;
					Rigidbody bullet = projectile.GetComponent<Rigidbody>();
					bullet.velocity = this.controller.CurrentDirection * Vector3.right * bulletChargedSpeed * percentCharged + new Vector3(this.controller.Velocity.x,0,0);
				}
				SoundManager.PlaySFX(SoundManager.LoadFromGroup("BigMiningLaserFire"), false, 0, float.MaxValue, float.MaxValue, Vector3.zero);
				
				// Shake strength grows with the charge, e.g. a full charge gives 0.25 and half a
				// charge 0.125.
				CameraShake.ShakeAll(CameraShake.ShakeType.CameraMatrix, 3, Vector3.one, Vector3.one, 0.25f*percentCharged, 50, 0.6f, 1f, true);
				
				pgo.transform.position = position;
				pgo.transform.SetParent(this.transform);
			}
		}
	}

	/// <summary>
	/// Starts charging only when alive, not already charging, the charge upgrade is owned and the
	/// player faces a direction; the result tells the caller whether charging began.
	/// </summary>
	public bool ChargeBulletStart()
	{
		if (!playerDead && !laserCharging && this.inventory.Own(InventoryItem_Enum.MiningLaserCharge) && this.controller.CurrentDirection!= 0)
		{
			largeBulletChargeParticleLeft.Play(true);
			largeBulletChargeParticleRight.Play(true);
			laserCharging = true;
			laserChargeSound = SoundManager.PlaySFX(SoundManager.LoadFromGroup("BigMiningLaserCharge"), false, 0, float.MaxValue, float.MaxValue, Vector3.zero);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Resets the charge state even if no charge was started, and stops the charge sound only when
	/// it exists and is still playing.
	/// </summary>
	public void ChargeBulletStop()
	{
		largeBulletChargeParticleLeft.Stop(true);
		largeBulletChargeParticleRight.Stop(true);
		laserCharging = false;
		
		if (laserChargeSound != null && laserChargeSound.isPlaying)
		{
			laserChargeSound.Stop();
		}
	}
	
	/// <summary>
	/// Marks a full charge with a hit particle 0.5 units nearer the camera on z and a ding, under
	/// the same owned-upgrade and facing checks as a start and only while charging.
	/// </summary>
	public void ChargeBulletFullyCharged()
	{
		if (!playerDead && laserCharging && this.inventory.Own(InventoryItem_Enum.MiningLaserCharge) && this.controller.CurrentDirection != 0)
		{
			Vector3 position = GetMiningLaserPosition();
			
			GameObject pgo;
			
			position.z -= 0.5f;
			pgo = CFX_SpawnSystem.GetNextObject(Singleton<MineManager>.Instance.mineLaserHitParticlePrefab);
			pgo.transform.position = position;
			
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("Ding"), false, 0, float.MaxValue, float.MaxValue, Vector3.zero);
		}
	}
}
