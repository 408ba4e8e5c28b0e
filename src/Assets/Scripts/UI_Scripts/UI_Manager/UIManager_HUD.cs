/*
 * Drives the in-game HUD. Each frame, LateUpdate copies the player's backpack, cash, oxygen and
 * fuel into text and bars. Update places a world-space canvas on the player's tile and shows
 * placement buttons for the saw, bridge and elevator tools; when a tool has no valid target it
 * turns the tool off. HideUIControls saves the state of every control into the *Prev fields and
 * ShowUIControls restores it, so the two must be called in pairs; several other methods write the
 * *Prev fields so their change only appears on restore. A coroutine checks every 30 seconds
 * whether a rewarded video can be offered, using timestamps and a counter saved with ES2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Rotorz.Tile;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// Reaches other managers through Singleton&lt;T&gt;.Instance and keeps no state of its own about
/// the player: every value it shows is read from PlayerManager when shown.
/// </summary>
public class UIManager_HUD : Singleton<UIManager_HUD> {
	public GameObject backpackHUD;
	public GameObject moneyHUD;
	public GameObject o2HUD;
	public GameObject fuelHUD;

	public ETCJoystick MovementJoystick;
	public ETCButton MineButton;
	public GameObject AutoMineX;
	public GameObject JetpackOn;
	public ETCButton MapButton;
	public ETCButton JumpButton;
	public ETCButton JetpackButton;
	public ETCButton ElevatorUpButton;
	public ETCButton ElevatorDownButton;
	public ETCButton PauseButton;
	public ETCButton MiningLaserButton;
	public GameObject InventoryButton;
	public GameObject MapButtonText;
	public GameObject PauseButtonImg1;
	public GameObject PauseButtonImg2;
	public GameObject TeleportSurfaceButton;
	public GameObject TeleportNodeButton;
	public GameObject StoreButton;
	public GameObject SaveButton;
	public GameObject LaunchButton;
	public GameObject OpenButton;
	public GameObject WorldCanvas;
	public GameObject sawLeftButton;
	public GameObject sawRightButton;
	public GameObject sawUpButton;
	public GameObject sawDownButton;
	public GameObject sawCenterButton;
	public GameObject bridgeLeftButton;
	public GameObject bridgeCenterButton;
	public GameObject bridgeRightButton;
	public GameObject elevatorLeftButton;
	public GameObject elevatorRightButton;
	public GameObject elevatorCenterButton;

	public GameObject tapControlButton;

	public GameObject rewardButton;
	public GameObject rewardPopup;

	/// <summary>
	/// Chooses which movement control HideUIControls and ShowUIControls save and restore: the tap
	/// button when true, the joystick when false.
	/// </summary>
	public bool tapControls = false;
	public bool tapAutoMine = false;

	Text backpackText;
	Text moneyText;
	Scrollbar o2Bar;
	Scrollbar fuelBar;

	/// <summary>
	/// These *Prev fields hold a snapshot taken by HideUIControls and applied by ShowUIControls.
	/// ShowTapControls, ShowJoystickControls, ShowTapButton and the reward handlers also write some
	/// of them, so a change made while the UI is hidden or in map mode shows up on the next
	/// restore.
	/// </summary>
	bool mineBtnActivePrev;
	bool mineBtnVisiblePrev;
	bool mapBtnActivePrev;
	bool mapBtnVisiblePrev;

	bool joystickBtnActivePrev;
	bool joystickBtnVisiblePrev;
	bool tapControlBtnActivePrev;

	bool elevatorUpBtnActivePrev;
	bool elevatorUpBtnVisiblePrev;
	bool elevatorDnBtnActivePrev;
	bool elevatorDnBtnVisiblePrev;

	bool jetpackOnActivePrev;
	bool teleportSurfaceActivePrev;
	bool teleportNodeActivePrev;
	bool saveButtonActivePrev;
	bool launchButtonActivePrev;
	bool rewardButtonActivePrev;

	bool openButtonActivePrev;
	bool storeButtonActivePrev;

	/// <summary>
	/// The box the Open button acts on. ShowOpenButton sets it and HideOpenButton clears it to
	/// null, which makes OnClick_OpenButton do nothing.
	/// </summary>
	GameObject boxGO;

	/// <summary>
	/// While true, ShowElevatorButton and HideElevatorButton leave the buttons alone, and the
	/// reward coroutine skips its check.
	/// </summary>
	public bool UIHidden = false;

	Vector3 newCanvasPosition;

	/// <summary>
	/// Cache of the player's tile, plus the five indexes Update tests around it. They are
	/// recomputed only when the player's tile changes, not every frame.
	/// </summary>
	TileIndex prevPlayerTileIndex;
	TileIndex leftTileIndex;
	TileIndex rightTileIndex;
	TileIndex upTileIndex;
	TileIndex downTileIndex;
	TileIndex centerTileIndex;

	/// <summary>
	/// Handle to the elevator sound returned by SoundManager.PlaySFX. It is kept so the sound can
	/// be stopped from HideElevatorButton or OnDestroy.
	/// </summary>
	AudioSource elevatorMusic;
	bool elevatorMusicIsPlaying = false;

	void Start() {
		backpackText = backpackHUD.GetComponentInChildren<Text>();
		moneyText = moneyHUD.GetComponentInChildren<Text>();
		o2Bar = o2HUD.GetComponentInChildren<Scrollbar>();
		fuelBar = fuelHUD.GetComponentInChildren<Scrollbar>();

		StartCoroutine(CheckIfRewardIsAvailable());
	}

	void Update() {
		// All tile tests run only while at least one tool is active. The hide blocks at the end of
		// Update run on every frame.
		if (Singleton<PlayerManager>.Instance.inventory.sawActive || Singleton<PlayerManager>.Instance.inventory.bridgeActive || Singleton<PlayerManager>.Instance.inventory.elevatorActive) {
			bool anyOptionSelectable = false;

			// Check the players current tile position to see if it has changed
			if (prevPlayerTileIndex != Singleton<PlayerManager>.Instance.GetPlayerTileIndex()) { // Player moved to a different block
				// The canvas follows the player tile by tile, so the directional buttons always
				// sit around the player's current block. z is fixed whatever the tile.
				newCanvasPosition = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(Singleton<PlayerManager>.Instance.GetPlayerTileIndex(), true);
				newCanvasPosition.z = -1.2f;
				WorldCanvas.transform.position = newCanvasPosition;

				prevPlayerTileIndex = Singleton<PlayerManager>.Instance.GetPlayerTileIndex();

				leftTileIndex.row = Singleton<PlayerManager>.Instance.GetPlayerTileIndex().row;
				leftTileIndex.column = Singleton<PlayerManager>.Instance.GetPlayerTileIndex().column - 1;

				rightTileIndex.row = Singleton<PlayerManager>.Instance.GetPlayerTileIndex().row;
				rightTileIndex.column = Singleton<PlayerManager>.Instance.GetPlayerTileIndex().column + 1;

				// Rows grow downward, so up is row - 1. Example: a player at row 10, column 4
				// gives up (9,4), down (11,4), left (10,3), right (10,5) and center (10,4).
				upTileIndex.row = Singleton<PlayerManager>.Instance.GetPlayerTileIndex().row - 1;
				upTileIndex.column = Singleton<PlayerManager>.Instance.GetPlayerTileIndex().column;

				downTileIndex.row = Singleton<PlayerManager>.Instance.GetPlayerTileIndex().row + 1;
				downTileIndex.column = Singleton<PlayerManager>.Instance.GetPlayerTileIndex().column;

				centerTileIndex = Singleton<PlayerManager>.Instance.GetPlayerTileIndex();
			}

			if (Singleton<PlayerManager>.Instance.inventory.sawActive) {
				// A saw button appears only when MineManager allows the saw at that tile and at
				// least one Saw is in the inventory. anyOptionSelectable takes ownSaw, so with no
				// saws owned it stays false even beside valid tiles, and the tool switches off.
				bool ownSaw = Singleton<PlayerManager>.Instance.inventory.GetItemCount(InventoryItem_Enum.Saw) > 0;
				if (Singleton<MineManager>.Instance.CanUseSawAtIndex(leftTileIndex)) {
					anyOptionSelectable = ownSaw;
					sawLeftButton.SetActive(ownSaw);
				} else {
					sawLeftButton.SetActive(false);
				}

				if (Singleton<MineManager>.Instance.CanUseSawAtIndex(rightTileIndex)) {
					anyOptionSelectable = ownSaw;
					sawRightButton.SetActive(ownSaw);
				} else {
					sawRightButton.SetActive(false);
				}

				if (Singleton<MineManager>.Instance.CanUseSawAtIndex(upTileIndex)) {
					anyOptionSelectable = ownSaw;
					sawUpButton.SetActive(ownSaw);
				} else {
					sawUpButton.SetActive(false);
				}

				if (Singleton<MineManager>.Instance.CanUseSawAtIndex(downTileIndex)) {
					anyOptionSelectable = ownSaw;
					sawDownButton.SetActive(ownSaw);
				} else {
					sawDownButton.SetActive(false);
				}

				if (Singleton<MineManager>.Instance.CanUseSawAtIndex(centerTileIndex)) {
					anyOptionSelectable = ownSaw;
					sawCenterButton.SetActive(ownSaw);
				} else {
					sawCenterButton.SetActive(false);
				}

				// When the tool is switched off here, the saw hide block later in this same Update
				// clears the buttons on this frame.
				if (!anyOptionSelectable) { // No saw options are selectable, let player know and deactivate saw
					SoundManager.PlaySFX(SoundManager.LoadFromGroup("Negative"), false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
					Singleton<PlayerManager>.Instance.inventory.sawActive = false;
				}

				// Called every frame while the tool is active, so the inventory UI reflects the
				// tool being cancelled above.
				Singleton<UIManager_Inventory>.Instance.UpdateUI();
			}

			if (Singleton<PlayerManager>.Instance.inventory.bridgeActive) {
				// The bridge offers only left, right and center, with no up or down.
				if (Singleton<MineManager>.Instance.CanPlaceBridgeAtIndex(leftTileIndex)) {
					anyOptionSelectable = true;
					bridgeLeftButton.SetActive(true);
				} else {
					bridgeLeftButton.SetActive(false);
				}

				if (Singleton<MineManager>.Instance.CanPlaceBridgeAtIndex(rightTileIndex)) {
					anyOptionSelectable = true;
					bridgeRightButton.SetActive(true);
				} else {
					bridgeRightButton.SetActive(false);
				}

				if (Singleton<MineManager>.Instance.CanPlaceBridgeAtIndex(centerTileIndex)) {
					anyOptionSelectable = true;
					bridgeCenterButton.SetActive(true);
				} else {
					bridgeCenterButton.SetActive(false);
				}

				if (!anyOptionSelectable) { // No bridge options are selectable, let player know and deactivate bridge
					SoundManager.PlaySFX(SoundManager.LoadFromGroup("Negative"), false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
					Singleton<PlayerManager>.Instance.inventory.bridgeActive = false;
				}
				Singleton<UIManager_Inventory>.Instance.UpdateUI();
			}

			if (Singleton<PlayerManager>.Instance.inventory.elevatorActive) {
				// The elevator offers the same three positions as the bridge, tested with
				// CanPlaceElevatorAtIndex.
				if (Singleton<MineManager>.Instance.CanPlaceElevatorAtIndex(leftTileIndex)) {
					anyOptionSelectable = true;
					elevatorLeftButton.SetActive(true);
				} else {
					elevatorLeftButton.SetActive(false);
				}

				if (Singleton<MineManager>.Instance.CanPlaceElevatorAtIndex(rightTileIndex)) {
					anyOptionSelectable = true;
					elevatorRightButton.SetActive(true);
				} else {
					elevatorRightButton.SetActive(false);
				}

				if (Singleton<MineManager>.Instance.CanPlaceElevatorAtIndex(centerTileIndex)) {
					anyOptionSelectable = true;
					elevatorCenterButton.SetActive(true);
				} else {
					elevatorCenterButton.SetActive(false);
				}

				if (!anyOptionSelectable) { // No elevator options are selectable, let player know and deactivate elevator
					SoundManager.PlaySFX(SoundManager.LoadFromGroup("Negative"), false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
					Singleton<PlayerManager>.Instance.inventory.elevatorActive = false;
				}
				Singleton<UIManager_Inventory>.Instance.UpdateUI();
			}
		}

		// Hides the buttons of any inactive tool on every frame. This also covers a tool switched
		// off elsewhere while its buttons were still showing.
		if (!Singleton<PlayerManager>.Instance.inventory.sawActive) {
			sawLeftButton.SetActive(false);
			sawRightButton.SetActive(false);
			sawUpButton.SetActive(false);
			sawDownButton.SetActive(false);
			sawCenterButton.SetActive(false);
		}

		if (!Singleton<PlayerManager>.Instance.inventory.bridgeActive) {
			bridgeLeftButton.SetActive(false);
			bridgeRightButton.SetActive(false);
			bridgeCenterButton.SetActive(false);
		}

		if (!Singleton<PlayerManager>.Instance.inventory.elevatorActive) {
			elevatorLeftButton.SetActive(false);
			elevatorRightButton.SetActive(false);
			elevatorCenterButton.SetActive(false);
		}
	}

	/// <summary>
	/// Runs after every Update, so the HUD shows values changed this frame. The backpack reads
	/// "count/size", for example "7/20". Each bar's size is the remaining amount as a fraction of
	/// the current tank capacity, and Unity's Scrollbar clamps size to 0..1.
	/// </summary>
	void LateUpdate() {
		// Update backpack HUD
		backpackText.text = Singleton<PlayerManager>.Instance.backpack.backpackList.Count.ToString() + "/" + Singleton<PlayerManager>.Instance.backpack.currBackpackSize.ToString();

		// Update money HUD
		moneyText.text = Singleton<PlayerManager>.Instance.inventory.cash.ToString();

		// Update oxygen HUD
		o2Bar.size = Singleton<PlayerManager>.Instance.o2Tank.O2Remaining / Singleton<PlayerManager>.Instance.o2Tank.currO2TankSize;

		// Update fuel HUD
		fuelBar.size = Singleton<PlayerManager>.Instance.fuelTank.fuelRemaining / Singleton<PlayerManager>.Instance.fuelTank.currFuelTankSize;
	}

	public void ShowTapButton(bool show) {
		if (tapControls) {
			// In map mode the HUD controls are hidden, so only the restore value is recorded.
			if (Singleton<CameraFollow2D>.Instance.mapMode) {
				tapControlBtnActivePrev = show;
			}
			else {
				tapControlButton.SetActive(show);
			}
	
			// Hiding the button also releases the touch pointer, so a held tap does not keep
			// driving the character.
			if (!show) {
				Singleton<PlayerManager>.Instance.characterGO.GetComponent<CharacterTouchControls>().PointerUp();
			}
		}
	}

	public void ShowTapControls(bool autoMine, bool startup = false) {
		tapControls = true;
		tapAutoMine = autoMine;

		// At startup the controls are switched directly. Later calls only change the *Prev
		// snapshot, which ShowUIControls applies; they assume the UI is hidden while the option is
		// changed.
		if (startup) {
			MovementJoystick.activated = false;
			MovementJoystick.visible = false;
			tapControlButton.SetActive(true);
			AutoMineX.SetActive(tapAutoMine);
		}
		else {
			joystickBtnActivePrev = false;
			joystickBtnVisiblePrev = false;
			tapControlBtnActivePrev = true;
		}
	}

	public void ToggleAutoMine() {
		tapAutoMine = !tapAutoMine;
		// Saved in global.dat rather than a save slot, so the setting applies to every slot.
		ES2.Save(tapAutoMine, "global.dat?tag=tapControlsAutoMine");
		AutoMineX.SetActive(tapAutoMine);
	}

	public void ShowJoystickControls(bool startup = false) {
		tapControls = false;

		// Same split as ShowTapControls: direct at startup, otherwise written into the snapshot
		// for ShowUIControls.
		if (startup) {
			MovementJoystick.activated = true;
			MovementJoystick.visible = true;
			tapControlButton.SetActive(false);
			AutoMineX.SetActive(false);
		}
		else {
			joystickBtnActivePrev = true;
			joystickBtnVisiblePrev = true;
			tapControlBtnActivePrev = false;
		}
	}

	public void ShowOpenButton(GameObject box) {
		boxGO = box;
		OpenButton.SetActive(true);
	}

	public void HideOpenButton() {
		boxGO = null;
		OpenButton.SetActive(false);
	}

	public void OnClick_OpenButton() {
		if (boxGO != null) {
			// Needs an Ore component on the stored box object.
			boxGO.GetComponent<Ore>().OpenBox();
		}
	}

	public void ShowSaveButton() {
		SaveButton.SetActive(true);
	}

	public void HideSaveButton() {
		SaveButton.SetActive(false);
	}

	public void OnClick_SaveButton() {
		// When savingEnabled is false the click has no effect at all: no save, message or sound.
		if (Singleton<MineManager>.Instance.savingEnabled) {
			Singleton<MineManager>.Instance.SaveGame();
			Singleton<PlayerManager>.Instance.PlayerScoreFlash(ScriptLocalization.Get("Game/GAME SAVED"));
			Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("Unlock"), false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
		}
	}

	public void ShowLaunchButton() {
		LaunchButton.SetActive(true);
	}

	public void HideLaunchButton() {
		LaunchButton.SetActive(false);
	}

	public void OnClick_LaunchButton() {
		// The game is saved and the levelSelect flag is written before LoadScene, because loading
		// the scene ends this object.
		Singleton<MineManager>.Instance.SaveGame();
		Singleton<PlayerManager>.Instance.SubmitGameCenterUpdatesForMining();
		Singleton<LevelManager>.Instance.levelSelectScreen = true;
		// The key is built from the save slot; slot 2, for example, gives
		// "SG2.dat?tag=levelSelect".
		ES2.Save(Singleton<LevelManager>.Instance.levelSelectScreen, "SG" + Singleton<LevelManager>.Instance.saveSlot + ".dat" + "?tag=levelSelect");

		if (Singleton<LevelManager>.Instance.tutorialLevel) {
			ES2.Save(true, "SG" + Singleton<LevelManager>.Instance.saveSlot + ".dat" + "?tag=tutorialCleared");

			Analytics.CustomEvent("Tutorial", new System.Collections.Generic.Dictionary<string, object>
			{
				{ "started", true },
				{ "droppedOut", false },
				{ "appClosed", false },
				{ "completed", true }
			});
		}
		else {
			// Challenge levels send no analytics event; tutorial levels send only the Tutorial
			// event above.
			if (!Singleton<LevelManager>.Instance.challengeLevel) {
				Analytics.CustomEvent("PlayerProgress", new System.Collections.Generic.Dictionary<string, object>
				{
					{ "level", Singleton<LevelManager>.Instance.currentLevel.ToString() },
					{ "blocksMined", Singleton<PlayerManager>.Instance.playerStats.totalTilesMined },
					{ "cashEarned", Singleton<PlayerManager>.Instance.playerStats.totalCashEarned },
					{ "cashSpent", Singleton<PlayerManager>.Instance.playerStats.totalCashSpent }
				});
			}
		}

		SceneManager.LoadScene("LevelSelectScene");
	}

	public void HideRewardButton() {
		rewardButton.SetActive(false);
	}

	/// <summary>
	/// The first check runs as soon as Start begins the coroutine, then once every 30 seconds.
	/// While the UI is hidden, or on challenge or tutorial levels, the button is left as it is.
	/// </summary>
	System.Collections.IEnumerator CheckIfRewardIsAvailable() {
		while (true) {
			if (!UIHidden && !Singleton<LevelManager>.Instance.challengeLevel && !Singleton<LevelManager>.Instance.tutorialLevel) {
				rewardButton.SetActive(RewardAvailable());
			}
			yield return new WaitForSeconds(30);
		}
	}

	/// <summary>
	/// Rules: with no reward ever saved, an ad only has to be ready. Otherwise the player must wait
	/// (count + 1) minutes since the last reward, at most 6 rewards are allowed per window, and the
	/// count resets 12 hours after the window opened. Example: with count 2 and the last reward 2.5
	/// minutes ago, 3 minutes are needed, so this returns false.
	/// </summary>
	public bool RewardAvailable() {
		bool rewardAvailable = false;

		if (ES2.Exists("global.dat?tag=RewardTime")) {
			DateTime dateTimeLast = DateTime.FromBinary(ES2.Load<long>("global.dat?tag=RewardTime"));

			int rewardCount = 0;

			if (ES2.Exists("global.dat?tag=RewardCountTime")) {
				DateTime rewardCountTime = DateTime.FromBinary(ES2.Load<long>("global.dat?tag=RewardCountTime"));

				DateTime dateTimeNow = DateTime.Now;

				TimeSpan elapsedTimeCount = dateTimeNow.Subtract(rewardCountTime);

				// The reset is saved before the count is read below, so the read returns 0.
				// RewardCountTime is left unchanged; HandleShowResult stamps it again when it next
				// finds a count of 0.
				if (elapsedTimeCount.TotalHours >= 12f) {
					rewardCount = 0;
					ES2.Save(rewardCount, "global.dat?tag=RewardCount");
				}
			}

			if (ES2.Exists("global.dat?tag=RewardCount")) {
				rewardCount = ES2.Load<int>("global.dat?tag=RewardCount");
			}

			DateTime dateTime = DateTime.Now;

			TimeSpan elapsedTime = dateTime.Subtract(dateTimeLast);

			// At a count of 6 this stays false until the 12-hour reset runs, however long ago the
			// last reward was.
			if (elapsedTime.TotalMinutes >= (rewardCount + 1) && rewardCount < 6 && Advertisement.IsReady("rewardedVideo")) {
				rewardAvailable = true;
			}
		}
		else {
			if (Advertisement.IsReady("rewardedVideo")) {
				rewardAvailable = true;
			}
		}

		return rewardAvailable;
	}

	public void OnClickRewardsButton() {
		rewardPopup.SetActive(true);
		rewardButton.SetActive(false);
		// Passing true also hides the map button while the popup is open.
		HideUIControls(true);
		Singleton<UIManager_Inventory>.Instance.HideInventoryFromShop();
	}

	public void OnClickRewardsPopupYes() {
		if (Advertisement.IsReady("rewardedVideo")) {
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult; 

			Advertisement.Show("rewardedVideo", options);
		}
		else { 
			rewardPopup.SetActive(false);
			ShowUIControls();
			Singleton<UIManager_Inventory>.Instance.ShowInventoryFromShop();
		}
	}

	void HandleShowResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");

			// Only a finished ad pays out: a box spawns at the player's tile and the reward time
			// and count are saved. Skipped or failed ads just restore the UI below.
			StartCoroutine(Singleton<MineManager>.Instance.WaitThenSpawnOreObject(TileOre_ENUM.Box, Singleton<PlayerManager>.Instance.GetPlayerTileIndex(), false));
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("Reward"), false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);

			// Save when last reward given
			DateTime dateTime = DateTime.Now;
			ES2.Save(dateTime.ToBinary(), "global.dat?tag=RewardTime");

			int rewardCount = 0;

			if (ES2.Exists("global.dat?tag=RewardCount")) {
				rewardCount = ES2.Load<int>("global.dat?tag=RewardCount");
			}

			// The first reward of a window stamps its start, which begins the 12-hour reset timer
			// used by RewardAvailable.
			if (rewardCount == 0) {
				ES2.Save(DateTime.Now.ToBinary(), "global.dat?tag=RewardCountTime");
			}

			ES2.Save(rewardCount + 1, "global.dat?tag=RewardCount");

			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}

		// This replaces the value HideUIControls saved, so the button restored by ShowUIControls
		// reflects the new cooldown.
		rewardButtonActivePrev = RewardAvailable();
		rewardPopup.SetActive(false);
		ShowUIControls();
		Singleton<UIManager_Inventory>.Instance.ShowInventoryFromShop();
	}

	public void OnClickRewardsPopupNo() {
		rewardPopup.SetActive(false);
		// Declining keeps the offer, so the button comes back on restore.
		rewardButtonActivePrev = true;
		ShowUIControls();
		Singleton<UIManager_Inventory>.Instance.ShowInventoryFromShop();
	}

	public void ShowTeleportSurfaceButton() {
		TeleportSurfaceButton.SetActive(true);
	}

	public void HideTeleportSurfaceButton() {
		TeleportSurfaceButton.SetActive(false);
	}

	public void ShowTeleportNodeButton() {
		TeleportNodeButton.SetActive(true);
	}

	public void HideTeleportNodeButton() {
		TeleportNodeButton.SetActive(false);
	}

	public void ShowElevatorButton() {
		if (!UIHidden) {
			ElevatorUpButton.activated = true;
			ElevatorUpButton.visible = true;
			ElevatorDownButton.activated = true;
			ElevatorDownButton.visible = true;

			// The sound starts only when it is not already tracked as playing, so repeated calls
			// do not start another copy.
			if (!elevatorMusicIsPlaying || elevatorMusic == null) {
				elevatorMusic = SoundManager.PlaySFX(SoundManager.LoadFromGroup("ElevatorMusic"), true, 0.5f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
				elevatorMusicIsPlaying = true;
			}
		}
	}

	public void HideElevatorButton() {
		if (!UIHidden) {
			// Skipped while UIHidden; the elevator buttons come back from their snapshot in
			// ShowUIControls instead.
			ElevatorUpButton.activated = false;
			ElevatorUpButton.visible = false;
			ElevatorDownButton.activated = false;
			ElevatorDownButton.visible = false;
			if (elevatorMusic != null && elevatorMusicIsPlaying) {
				elevatorMusic.Stop();
				elevatorMusicIsPlaying = false;
			}
		}
	}

	public void SetJetpackImage(bool active) {
		JetpackOn.SetActive(active);
	}

	public void ForceJetpackOff() {
		JetpackOn.SetActive(false);
		// Clears the HUD indicator and tells the character's touch controls to stop the jetpack.
		Singleton<PlayerManager>.Instance.characterGO.GetComponent<CharacterTouchControls>().JetpackOff();
	}

	/// <summary>
	/// Precondition: call ShowUIControls before calling this again. A second call would save the
	/// hidden state into the snapshot, and the controls would then restore as hidden.
	/// </summary>
	public void HideUIControls(bool hideMap) {
		UIHidden = true;

		mineBtnActivePrev = MineButton.activated;
		mineBtnVisiblePrev = MineButton.visible;
		mapBtnActivePrev = MapButton.activated;
		mapBtnVisiblePrev = MapButton.visible;

		// The active input is released so the character does not keep moving with controls that
		// can no longer be touched.
		if (tapControls) {
			tapControlBtnActivePrev = tapControlButton.activeSelf;
			Singleton<PlayerManager>.Instance.characterGO.GetComponent<CharacterTouchControls>().PointerUp();
		} else {
			joystickBtnActivePrev = MovementJoystick.activated;
			joystickBtnVisiblePrev = MovementJoystick.visible;
			Singleton<PlayerManager>.Instance.characterGO.GetComponent<CharacterTouchControls>().JoystickMoveEnd();
		}
		AutoMineX.SetActive(false);

		jetpackOnActivePrev = JetpackOn.activeSelf;
		JetpackOn.SetActive(false);

		elevatorUpBtnActivePrev = ElevatorUpButton.activated;
		elevatorUpBtnVisiblePrev = ElevatorUpButton.visible;
		elevatorDnBtnActivePrev = ElevatorDownButton.activated;
		elevatorDnBtnVisiblePrev = ElevatorDownButton.visible;

		teleportNodeActivePrev = TeleportNodeButton.activeSelf;
		teleportSurfaceActivePrev = TeleportSurfaceButton.activeSelf;
		saveButtonActivePrev = SaveButton.activeSelf;
		launchButtonActivePrev = LaunchButton.activeSelf;
		rewardButtonActivePrev = rewardButton.activeSelf;
		openButtonActivePrev = OpenButton.activeSelf;
		storeButtonActivePrev = StoreButton.activeSelf;

		MineButton.activated = false;
		MineButton.visible = false;

		JumpButton.activated = false;
		JumpButton.visible = false;

		PauseButton.activated = false;
		PauseButton.visible = false;
		PauseButtonImg1.SetActive(false);
		PauseButtonImg2.SetActive(false);

		MiningLaserButton.activated = false;
		MiningLaserButton.visible = false;

		// When false, the map button keeps working; its state was still saved above, so
		// ShowUIControls restores it unchanged.
		if (hideMap) {
			MapButton.activated = false;
			MapButton.visible = false;
			MapButtonText.SetActive(false);
		}

		JetpackButton.activated = false;
		JetpackButton.visible = false;

		MovementJoystick.activated = false;
		MovementJoystick.visible = false;
		MovementJoystick.axisX.enable = false;
		MovementJoystick.axisY.enable = false;

		ElevatorUpButton.activated = false;
		ElevatorUpButton.visible = false;
		ElevatorDownButton.activated = false;
		ElevatorDownButton.visible = false;

		tapControlButton.SetActive(false);

		InventoryButton.SetActive(false);
		TeleportNodeButton.SetActive(false);
		TeleportSurfaceButton.SetActive(false);
		StoreButton.SetActive(false);
		SaveButton.SetActive(false);
		LaunchButton.SetActive(false);
		rewardButton.SetActive(false);
		OpenButton.SetActive(false);
	}

	public void ShowUIControls() {
		UIHidden = false;

		// The map label is always switched on here, even when the restored map button is hidden.
		MapButtonText.SetActive(true);
		
		MineButton.activated = mineBtnActivePrev;
		MineButton.visible = mineBtnVisiblePrev;
		MapButton.activated = mapBtnActivePrev;
		MapButton.visible = mapBtnVisiblePrev;

		if (tapControls) {
			tapControlButton.SetActive(tapControlBtnActivePrev);
			AutoMineX.SetActive(tapAutoMine);
		} else {
			MovementJoystick.activated = joystickBtnActivePrev;
			MovementJoystick.visible = joystickBtnVisiblePrev;
			MovementJoystick.axisX.enable = joystickBtnActivePrev;
			MovementJoystick.axisY.enable = joystickBtnActivePrev;
		}

		ElevatorUpButton.activated = elevatorUpBtnActivePrev;
		ElevatorUpButton.visible = elevatorUpBtnVisiblePrev;
		ElevatorDownButton.activated = elevatorDnBtnActivePrev;
		ElevatorDownButton.visible = elevatorDnBtnVisiblePrev;

		// Pause and inventory are always shown on restore; they are not taken from the snapshot.
		PauseButton.activated = true;
		PauseButton.visible = true;
		PauseButtonImg1.SetActive(true);
		PauseButtonImg2.SetActive(true);

		// The jetpack, jump and laser buttons are re-enabled when the item is owned, not from a
		// saved value. An item bought while the UI was hidden therefore appears on restore.
		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.JetPack)) {
			JetpackButton.activated = true;
			JetpackButton.visible = true;
		}
		JetpackOn.SetActive(jetpackOnActivePrev);

		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.Jump)) {
			JumpButton.activated = true;
			JumpButton.visible = true;
		}

		if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.MiningLaser)) {
			MiningLaserButton.activated = true;
			MiningLaserButton.visible = true;
		}

		InventoryButton.SetActive(true);
		TeleportNodeButton.SetActive(teleportNodeActivePrev);
		TeleportSurfaceButton.SetActive(teleportSurfaceActivePrev);
		StoreButton.SetActive(storeButtonActivePrev);
		SaveButton.SetActive(saveButtonActivePrev);
		LaunchButton.SetActive(launchButtonActivePrev);
		rewardButton.SetActive(rewardButtonActivePrev);
		OpenButton.SetActive(openButtonActivePrev);
	}

	private void OnDestroy() {
		// The elevator sound is stopped when this object is destroyed, for example by the scene
		// load in OnClick_LaunchButton.
		if (elevatorMusic != null && elevatorMusicIsPlaying) {
			elevatorMusic.Stop();
			elevatorMusicIsPlaying = false;
		}
	}

}
