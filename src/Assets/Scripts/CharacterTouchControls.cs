using UnityEngine;

// Turns the HUD's joystick, tap controls and buttons into the character controller's input.
public class CharacterTouchControls : RaycastCharacterInput {

	public void PointerUp()
	{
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
