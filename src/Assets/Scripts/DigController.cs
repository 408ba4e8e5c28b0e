using UnityEngine;
using Rotorz.Tile;

// Digs with the pickaxe while the miner pushes into a minable tile left, right, down or up (with tap controls
// only with auto-mine), or while the HUD's Mine button is held, and spends air on moving, jumping and digging
// and fuel on the jetpack. A strike needs footing: the miner stands or climbs.
public class DigController : MonoBehaviour {

	public float strikeInterval = 0.25f;

	RaycastCharacterController controller;
	float nextStrikeTime;
	bool digging;

	void Start()
	{
		controller = GetComponent<RaycastCharacterController>();
		controller.CharacterAnimationEvent += CharacterAnimationEvent;
	}

	void CharacterAnimationEvent(CharacterState state, CharacterState previousState)
	{
		if (state == CharacterState.JUMPING || state == CharacterState.DOUBLE_JUMPING)
			Singleton<PlayerManager>.Instance.o2Tank.DecrementO2Jump();
	}

	void Update()
	{
		PlayerManager pm = Singleton<PlayerManager>.Instance;
		if (pm.playerDead || controller.MineState >= CharacterMineState.MINELASERFORWARD)
			return;

		RaycastCharacterInput input = controller.characterInput;
		if (input.x != 0f || (input.y != 0f && controller.State == CharacterState.CLIMBING))
			pm.o2Tank.DecrementO2Move();
		if (controller.State == CharacterState.JETPACK)
			pm.fuelTank.DecrementFuelMove();

		// the Mine button digs where he is pushed, or where he faces; a tap control's push digs with auto-mine only
		UIManager_HUD hud = Singleton<UIManager_HUD>.Instance;
		float x = input.x, y = input.y;
		if (hud.MineButton.pressed && Mathf.Abs(x) <= 0.5f && Mathf.Abs(y) <= 0.5f)
			x = controller.CurrentDirection;
		else if (!hud.MineButton.pressed && hud.tapControls && !hud.tapAutoMine)
			x = y = 0f;

		TileIndex playerIndex = pm.GetPlayerTileIndex();
		TileIndex target = playerIndex;
		MineDirection direction;
		CharacterMineState mineState;
		if (x > 0.5f) {
			target.column += 1;
			direction = MineDirection.FROMLEFT;
			mineState = controller.State == CharacterState.CLIMBING ? CharacterMineState.CLIMBMINERIGHT : CharacterMineState.MINEFORWARD;
		} else if (x < -0.5f) {
			target.column -= 1;
			direction = MineDirection.FROMRIGHT;
			mineState = controller.State == CharacterState.CLIMBING ? CharacterMineState.CLIMBMINELEFT : CharacterMineState.MINEFORWARD;
		} else if (y < -0.5f && controller.State != CharacterState.CLIMBING) {
			target.row += 1;
			direction = MineDirection.FROMABOVE;
			mineState = CharacterMineState.MINEDOWN;
		} else if (y > 0.5f) {
			target.row -= 1;
			direction = MineDirection.FROMBELOW;
			mineState = controller.State == CharacterState.CLIMBING ? CharacterMineState.CLIMBMINEUP : CharacterMineState.MINEUP;
		} else {
			StopDigging(pm);
			return;
		}

		// a mine tile, or what stands in the bridge layer (the end-of-trial wall), is struck
		TileData td = Singleton<TileSystemManager>.Instance.MineTileSystem.GetTile(target);
		if (td == null ? Singleton<TileSystemManager>.Instance.BridgeTileSystem.GetTile(target) == null
			: TileFlags.TileIsItem(td.UserFlags) || TileFlags.GetTileType(td.UserFlags) == TileType_ENUM.SkySurface) {
			StopDigging(pm);
			return;
		}

		if (!digging) {
			digging = true;
			nextStrikeTime = Time.time;
		}
		// the pickaxe in the hand on the side he digs, also when the push turns straight round
		if (target.column < playerIndex.column)
			pm.EnableLeftPickaxe();
		else
			pm.EnableRightPickaxe();
		if (controller.MineState != mineState)
			controller.ForceSetCharacterMineState(mineState);

		CharacterState state = controller.State;
		bool footing = state == CharacterState.IDLE || state == CharacterState.WALKING || state == CharacterState.RUNNING || state == CharacterState.CLIMBING;
		if (Time.time >= nextStrikeTime && footing) {
			nextStrikeTime = Time.time + strikeInterval;
			// centred on the column, he drops into the hole he digs below
			if (direction == MineDirection.FROMABOVE)
				transform.position = new Vector3(Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(target).x, transform.position.y, transform.position.z);
			pm.o2Tank.DecrementO2Mine();
			bool canMineStoneFall = pm.inventory.Own(InventoryItem_Enum.StonePickaxe) || pm.inventory.Own(InventoryItem_Enum.ZirconiaPickaxe);
			bool canMineStoneNoFall = pm.inventory.Own(InventoryItem_Enum.ZirconiaPickaxe);
			Singleton<MineManager>.Instance.MineTileAtIndex(target, canMineStoneFall, canMineStoneNoFall, pm.strength.currStrength, direction);
		}
	}

	void StopDigging(PlayerManager pm)
	{
		if (digging) {
			digging = false;
			controller.ForceSetCharacterMineState(CharacterMineState.IDLE);
			pm.DisablePickaxe();
		}
	}
}
