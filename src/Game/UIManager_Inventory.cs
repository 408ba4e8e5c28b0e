/*
 * Drives the in-game inventory panel: it slides the panel between two positions, fills its labels
 * from the PlayerManager singleton's inventory and flags, and turns button presses into inventory
 * Use calls. Each Use handler asks the inventory to use one item at a tile taken from
 * PlayerManager, plays a sound that depends on the outcome, and then calls UpdateUI so the labels
 * match the new counts. The shop pairs HideInventoryFromShop with ShowInventoryFromShop, and the
 * two share inventoryShown and inventoryShowPrev so the panel comes back only if it was open
 * before. UseSuicide kills the player through SimpleHealth and picks the airborne variant from the
 * controller state.
 */
using UnityEngine;
using Rotorz.Tile;
using UnityEngine.UI;

using I2.Loc; //Added for translation of terms

/// <summary>
/// Other code reaches this through Singleton&lt;UIManager_Inventory&gt;. All 22 Text fields below
/// must be assigned in the scene, because UpdateUI writes to each of them without a null check.
/// </summary>
public class UIManager_Inventory : Singleton<UIManager_Inventory> {
	/* --init variables-- */
	public RectTransform inventoryBkg;
	public Text ladderCountText;
	public Text supportCountText;
	public Text bridgeCountText;
	public Text elevatorCountText;
	public Text explosiveTipCountText;
	public Text pBotCountText;
	public Text dynamiteCountText;
	public Text teleporterCountText;
    public Text runningShoeActiveText;
    /// <summary>
    /// Despite the Active name, UpdateUI writes the ArtifactRadar item count here, and it does the
    /// same for sawActiveText.
    /// </summary>
    public Text artifactRadarActiveText;
	public Text o2RefillCountText;
	public Text fuelRefillCountText;
	public Text o2StationCountText;
	public Text fuelStationCountText;
	public Text storeCountText;
	public Text helmetSpikeCountText;
	public Text parachuteCountText;
	public Text floppyDiskActiveText;
	public Text sawActiveText;
	public Text energyDrinkCountText;
	public Text godModeActiveText;
	public Text infFuelActiveText;

	/* --boolean state values-- */
	private bool inventoryShown = true;
	/// <summary>
	/// HideInventoryFromShop saves the shown state here, and ShowInventoryFromShop reads it to
	/// decide whether to bring the panel back.
	/// </summary>
	private bool inventoryShowPrev = true;

	/* --binding-- */
	void Start () {
		inventoryShowPrev = true;
		// Fills every label at scene start, so PlayerManager and its inventory must already exist
		// when this Start runs.
		UpdateUI();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/* --hide or show the inventory-- */
	public void ShowHideInventory(){
		// Each call flips the panel because y becomes 6 minus y. A panel at y = -50 moves to 56,
		// and the next call brings it back to -50. Both branches move it the same way and differ
		// only in the flag they set.
		if(inventoryShown){ //hide
			inventoryBkg.anchoredPosition = new Vector2(0, -inventoryBkg.anchoredPosition.y + 6);
			inventoryShown = false;
		}
		else{ //show
			inventoryBkg.anchoredPosition = new Vector2(0, -inventoryBkg.anchoredPosition.y + 6);
			inventoryShown = true;
		}
	}

	public void HideInventoryFromShop(){
		// Saved before hiding so that ShowInventoryFromShop knows whether the panel was open when
		// the shop appeared.
		inventoryShowPrev = inventoryShown;
		// Moves the panel only when it is shown, because the same move on a hidden panel would
		// flip it back into view.
		if(inventoryShown){ //hide inventory if shown
			inventoryBkg.anchoredPosition = new Vector2(0, -inventoryBkg.anchoredPosition.y + 6);
			inventoryShown = false;
		}
	}

	public void ShowInventoryFromShop(){
		// This is the same flip as hiding, so it lands on the shown position only when
		// HideInventoryFromShop hid the panel and no other toggle moved it in between.
		if(inventoryShowPrev){ //show inventory if it was shown before
			inventoryBkg.anchoredPosition = new Vector2(0, -inventoryBkg.anchoredPosition.y + 6);
			inventoryShown = true;
		}
	}

	//clear the selected UI element
	void LateUpdate () {
		// Runs after every Update each frame and clears whatever UI object the EventSystem has
		// selected, so no button keeps its selection beyond the frame it was clicked in. It throws
		// if no EventSystem is current.
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>
	/// Rewrites every label from current state. The Use handlers call it after each attempt,
	/// whether the attempt succeeded or failed, so the counts shown follow the inventory.
	/// </summary>
	public void UpdateUI(){
		// Counts are written as plain integer strings; for example, 3 ladders shows "3".
		ladderCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Ladder).ToString();
		supportCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Support).ToString();
		bridgeCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Bridge).ToString();
		elevatorCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Elevator).ToString();
		explosiveTipCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.ExplosiveTip).ToString();
		pBotCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.ProspectorBot).ToString();
		dynamiteCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Dynamite).ToString();
		teleporterCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Teleporter).ToString();
		o2RefillCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.O2Refill).ToString();
		fuelRefillCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.FuelRefill).ToString();
		o2StationCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.O2Station).ToString();
		fuelStationCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.FuelStation).ToString();
		storeCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Store).ToString();
		parachuteCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Parachute).ToString();
		helmetSpikeCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.HelmetSpike).ToString();
		energyDrinkCountText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.EnergyDrink).ToString();
		// The radar and saw labels show item counts like the lines above, not localized on/off
		// text.
		artifactRadarActiveText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.ArtifactRadar).ToString();
		sawActiveText.text = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Saw).ToString();
        //active items
        if(Singleton<PlayerManager>.Instance.RunningShoesActive()){
            // Flag-style labels use localized I2 terms. Running shoes, god mode and infinite fuel
            // show ON or OFF.
            runningShoeActiveText.text = ScriptLocalization.Get("Game/ON");
        }
        else{
            runningShoeActiveText.text = ScriptLocalization.Get("Game/OFF");
        }
		// For the floppy disk, ownership rather than a count decides between YES and NO.
		if(Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.FloppyDisk)){
			floppyDiskActiveText.text = ScriptLocalization.Get("Game/YES");
		}
		else{
			floppyDiskActiveText.text = ScriptLocalization.Get("Game/NO");
		}
		// These read the godModeActive and infFuelActive fields directly, so any change to those
		// flags shows up on the next UpdateUI call.
		if(Singleton<PlayerManager>.Instance.godModeActive){
			godModeActiveText.text = ScriptLocalization.Get("Game/ON");
		}
		else{
			godModeActiveText.text = ScriptLocalization.Get("Game/OFF");
		}
		if(Singleton<PlayerManager>.Instance.infFuelActive){
			infFuelActiveText.text = ScriptLocalization.Get("Game/ON");
		}
		else{
			infFuelActiveText.text = ScriptLocalization.Get("Game/OFF");
		}
	}


	/*---buttons---*/
	public void UseLadder(){
		// Use returns false when the item could not be used. Only that case plays the Negative
		// sound, and success stays silent here.
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.Ladder, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		// Called whatever the outcome, so the label shows the count after the attempt.
		UpdateUI();
	}

	public void UseSupport(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.Support, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseBridge(){
		// Targets the tile beside the player by shifting the column by CurrentDirection. For
		// example, with CurrentDirection at -1, column 10 becomes column 9.
		TileIndex temp = Singleton<PlayerManager>.Instance.GetPlayerTileIndex();
		temp.column = temp.column + Singleton<PlayerManager>.Instance.controller.directionChecker.CurrentDirection;
		// The return value of Use is not checked here.
		Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.Bridge, temp);
		// Plays the fail sound whenever no Bridge is owned after the attempt, whatever Use
		// returned.
		if(!Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.Bridge)){
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseElevator(){
		// Same rule as UseBridge, except the elevator goes on the player's own tile.
		Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.Elevator, Singleton<PlayerManager>.Instance.GetPlayerTileIndex());
		if(!Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.Elevator)){
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}		
		UpdateUI();
	}

	public void UseExplosiveTip(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.ExplosiveTip, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseProspectorBot(){
		// Like UseLadder, this passes the player's tile to Use and plays a sound only on failure.
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.ProspectorBot, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseDynamite(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.Dynamite, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseTeleporter(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.Teleporter, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}


	public void UseRunningShoes(){
		// Whether the shoes count as active is read from PlayerManager.RunningShoesActive in
		// UpdateUI, not from the result here.
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.RunningShoes, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	//use artifact radar
	public void UseArtifactRadar(){
		// A successful use plays the Radar sound, and a failed one plays the Negative sound.
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.ArtifactRadar, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
			//sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Radar"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseO2Refill(){
		// The refills ignore the result of Use and play no sound either way; only the labels are
		// refreshed.
		Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.O2Refill, Singleton<PlayerManager>.Instance.GetPlayerTileIndex());
		UpdateUI();
	}

	public void UseFuelRefill(){
		Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.FuelRefill, Singleton<PlayerManager>.Instance.GetPlayerTileIndex());
		UpdateUI();
	}

	public void UseO2Station(){
		// Placed items play the Build sound on success. UseFuelStation and UseStore follow the
		// same pattern.
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.O2Station, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
			//sound
			SoundManager.PlaySFX(
			SoundManager.LoadFromGroup("Build"),
			false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
			SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		else{
			//sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseFuelStation(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.FuelStation, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
			//sound
			SoundManager.PlaySFX(
			SoundManager.LoadFromGroup("Build"),
			false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
			SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		else{
			//sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseStore(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.Store, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
			//sound
			SoundManager.PlaySFX(
			SoundManager.LoadFromGroup("Build"),
			false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
			SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		else{
			//sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseFloppyDisk(){
		// Success plays the Unlock sound, and the UpdateUI call below refreshes the YES or NO
		// label.
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.FloppyDisk, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
			//sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Unlock"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseSaw(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.Saw, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	public void UseEnergyDrink(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.EnergyDrink, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

	//cheats
	public void UseGodMode(){
		// The cheat items go through the same inventory Use path, and UpdateUI then shows the two
		// cheat flags as ON or OFF.
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.GodMode, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}
	public void UseInfFuel(){
		if(Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.InfiniteFuel, Singleton<PlayerManager>.Instance.GetPlayerTileIndex())){
		}
		else{
			//fail sound
			SoundManager.PlaySFX(
				SoundManager.LoadFromGroup("Negative"),
				false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
				SoundDuckingSetting.DoNotDuck, 0, 1);
		}
		UpdateUI();
	}

    // Commit suicide, but only if alive and not in god mode
    public void UseSuicide(){
        if(!Singleton<PlayerManager>.Instance.playerDead && !Singleton<PlayerManager>.Instance.godModeActive){
            Debug.Log("Player killed by suicide!");
			// The stat is counted before Die is called, once for each request that passes the
			// guard.
			Singleton<PlayerManager>.Instance.playerStats.totalSuicideDeaths += 1;
            SoundManager.PlaySFX(
                SoundManager.LoadFromGroup("SuicideDeath"),
                false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, 
                SoundDuckingSetting.DoNotDuck, 0, 1);
			// Any of these four states picks Die(true). Every other controller state picks
			// Die(false).
			if(Singleton<PlayerManager>.Instance.controller.State == CharacterState.FALLING ||
			   Singleton<PlayerManager>.Instance.controller.State == CharacterState.FALLING_PARACHUTE ||
			   Singleton<PlayerManager>.Instance.controller.State == CharacterState.AIRBORNE ||
			   Singleton<PlayerManager>.Instance.controller.State == CharacterState.JETPACK){
				Singleton<PlayerManager>.Instance.controller.GetComponent<SimpleHealth>().Die(true); //true if airborne
			}
			else{
				Singleton<PlayerManager>.Instance.controller.GetComponent<SimpleHealth>().Die(false); //true if airborne
			}
        }
    }

}
