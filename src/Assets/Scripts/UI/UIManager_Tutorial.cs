/*
 * Runs the tutorial tooltips and the popup for choosing controls, and destroys itself outside the
 * tutorial level. Opening the popup turns off the HUD movement joystick and closing it turns the
 * joystick back on. Choosing tap or joystick controls updates the HUD, saves true (tap) or false
 * (joystick) under the tapControls tag in global.dat, then closes the popup.
 */
using UnityEngine;

public class UIManager_Tutorial : Singleton<UIManager_Tutorial> 
{
    public GameObject tutWorldSpaceCanvas;
    public GameObject tutGUICanvas;
    public GameObject tutControlsPopup;

	void Start () 
    {
        // Destroy is deferred to the end of the frame, so other scripts can still reach this
        // instance during the current frame.
        if (!Singleton<LevelManager>.Instance.tutorialLevel)
        {
            Destroy(this.gameObject);
        }
	}
	
	void Update () 
    {
	
	}

    public void ShowAllToolTips()
    {
        tutWorldSpaceCanvas.SetActive(true);
        tutGUICanvas.SetActive(true);
    }

    public void HideAllToolTips()
    {
        tutWorldSpaceCanvas.SetActive(false);
        tutGUICanvas.SetActive(false);
    }

    public void ShowTutorialControlsPopup()
    {
        tutControlsPopup.SetActive(true);
        Singleton<UIManager_HUD>.Instance.MovementJoystick.activated = false;
    }

    public void HideTutorialControlsPopup()
    {
        tutControlsPopup.SetActive(false);
        Singleton<UIManager_HUD>.Instance.MovementJoystick.activated = true;
    }

    public void ClickTapControls()
    {
        Singleton<UIManager_HUD>.Instance.ShowTapControls(true, true);
        ES2.Save(true, "global.dat?tag=tapControls");
        HideTutorialControlsPopup();
    }

    public void ClickJoystickControls()
    {
        Singleton<UIManager_HUD>.Instance.ShowJoystickControls(true);
        ES2.Save(false, "global.dat?tag=tapControls");
        HideTutorialControlsPopup();
    }
}
