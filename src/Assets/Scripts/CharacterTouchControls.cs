using UnityEngine;
using UnityEngine.EventSystems;

// Turns the HUD's joystick or touch area and its buttons (jump, jetpack, mining laser) into the character
// controller's input.
public class CharacterTouchControls : RaycastCharacterInput {

	public float laserHoldToCharge = 0.3f;
	public float laserFullChargeTime = 1f;

	UIManager_HUD hud;
	bool jetpackButtonWasPressed;
	bool laserButtonWasPressed;
	bool laserCharging;
	bool laserFullyCharged;
	float laserChargeStart;

	void Awake()
	{
		hud = Singleton<UIManager_HUD>.Instance;

		// before any message hides the HUD's controls, they start as chosen in the tutorial (tap controls with
		// auto-mine unless it was switched off), else on the joystick
		if (ES2.Exists("global.dat?tag=tapControls") && ES2.Load<bool>("global.dat?tag=tapControls"))
			hud.ShowTapControls(!ES2.Exists("global.dat?tag=tapControlsAutoMine") || ES2.Load<bool>("global.dat?tag=tapControlsAutoMine"), true);
		else
			hud.ShowJoystickControls(true);
	}

	void Update()
	{
		if (!hud.tapControls)
		{
			x = hud.MovementJoystick.axisX.axisValue;
			y = hud.MovementJoystick.axisY.axisValue;
		}

		jumpButtonDown = hud.JumpButton.pressed && !jumpButtonHeld;
		jumpButtonHeld = hud.JumpButton.pressed;

		if (hud.JetpackButton.pressed && !jetpackButtonWasPressed)
		{
			jetpackToggleOn = !jetpackToggleOn;
			hud.SetJetpackImage(jetpackToggleOn);
		}
		jetpackButtonWasPressed = hud.JetpackButton.pressed;

		UpdateMiningLaser();
	}

	// A tap fires a bullet; held with the charge upgrade the laser charges and fires a charged shot when let go
	void UpdateMiningLaser()
	{
		PlayerManager pm = Singleton<PlayerManager>.Instance;
		bool pressed = hud.MiningLaserButton.pressed;

		if (pressed && !laserButtonWasPressed)
		{
			AimMiningLaser(pm);
			laserChargeStart = Time.time;
			laserCharging = false;
			laserFullyCharged = false;
		}
		else if (pressed && !laserCharging && Time.time - laserChargeStart >= laserHoldToCharge)
		{
			laserCharging = pm.ChargeBulletStart();
		}
		else if (pressed && laserCharging && !laserFullyCharged && Time.time - laserChargeStart >= laserHoldToCharge + laserFullChargeTime)
		{
			laserFullyCharged = true;
			pm.ChargeBulletFullyCharged();
		}
		else if (!pressed && laserButtonWasPressed)
		{
			if (laserCharging)
			{
				pm.ChargeBulletStop();
				pm.FireChargedBullet(Mathf.Min(1f, (Time.time - laserChargeStart - laserHoldToCharge) / laserFullChargeTime));
			}
			else
				pm.FireBullet();
			laserCharging = false;
			pm.controller.ForceSetCharacterMineState(CharacterMineState.IDLE);
			pm.EnablePreviousTool();
		}
		laserButtonWasPressed = pressed;
	}

	void AimMiningLaser(PlayerManager pm)
	{
		if (y > 0.5f)
			pm.controller.ForceSetCharacterMineState(CharacterMineState.MINELASERUP);
		else if (y < -0.5f)
			pm.controller.ForceSetCharacterMineState(CharacterMineState.MINELASERDOWN);
		else
			pm.controller.ForceSetCharacterMineState(CharacterMineState.MINELASERFORWARD);

		if (pm.controller.CurrentDirection < 0)
			pm.EnableLeftMiningLaser();
		else
			pm.EnableRightMiningLaser();
	}

	// The touch area of the tap controls: while it is pressed the miner, at the screen's centre, moves toward
	// the touched point, walking left or right or climbing up or down
	public void PointerDown(BaseEventData data)
	{
		Drag(data);
	}

	public void Drag(BaseEventData data)
	{
		Vector2 toward = ((PointerEventData)data).position - new Vector2(Screen.width / 2f, Screen.height / 2f);
		if (toward == Vector2.zero)
			return;
		bool across = Mathf.Abs(toward.x) >= Mathf.Abs(toward.y);
		x = across ? Mathf.Sign(toward.x) : 0f;
		y = across ? 0f : Mathf.Sign(toward.y);
	}

	public void PointerUp()
	{
		x = 0f;
		y = 0f;
	}

	public void JetpackOff()
	{
		jetpackToggleOn = false;
	}

	public void JoystickMoveEnd()
	{
		x = 0f;
		y = 0f;
	}
}
