using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIManager_PopUp : Singleton<UIManager_PopUp> {

	public GameObject popUpWindow;
	public Text popUpText;

	public GameObject infoPopUpWindow;
	public Text infoPopUpText;

	public GameObject creditsPopUpWindow;

	public GameObject unlockPopUpWindow;

	Queue<string> messageQueue = new Queue<string>();

	public bool popupShowing;

	// the HUD's controls are hidden while a message shows
	bool controlsHidden;

	public void AddToMessageQueue(string text)
	{
		messageQueue.Enqueue(text);
		ShowPopUp();
	}

	public void ShowPopUp()
	{
		if(!popupShowing && messageQueue.Count > 0)
		{
			//play "pop up" sound
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));

			//take next text from the queue
			popUpText.text = messageQueue.Dequeue();

			//show pop up
			popUpWindow.SetActive(true);

			popupShowing = true;

			if (!Singleton<UIManager_HUD>.Instance.UIHidden)
			{
				Singleton<UIManager_HUD>.Instance.HideUIControls(true);
				controlsHidden = true;
			}
		}
	}

	// Call via the pop up's OK button
	public void HidePopUp()
	{
		if(popupShowing)
		{
			popUpWindow.SetActive(false);
			popUpText.text = string.Empty;
			popupShowing = false;

			if(messageQueue.Count > 0)
				ShowPopUp();
			else if (controlsHidden)
			{
				Singleton<UIManager_HUD>.Instance.ShowUIControls();
				controlsHidden = false;
			}
		}
	}

	public void ShowInfo(string text)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));
		infoPopUpText.text = text;
		infoPopUpWindow.SetActive(true);
	}

	public void HideInfoPopUp()
	{
		infoPopUpWindow.SetActive(false);
		infoPopUpText.text = string.Empty;
	}

	public void ShowCreditsPopUp()
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));
		creditsPopUpWindow.SetActive(true);
	}

	public void HideCreditsPopUp()
	{
		creditsPopUpWindow.SetActive(false);
	}

	// Call via the credits pop up's button: open the shop on its credit packs
	public void OnClick_GetCredits()
	{
		HideCreditsPopUp();
		Singleton<UIManager_Shop>.Instance.ShowShopMenu();
		Singleton<UIManager_Shop>.Instance.ClickMoneyIAP();
	}

	public void ShowUnlockPopUp()
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));
		unlockPopUpWindow.SetActive(true);
	}

	public void HideUnlockPopUp()
	{
		unlockPopUpWindow.SetActive(false);
	}

	// Call via the unlock pop up's buy button
	public void OnClick_Unlock()
	{
		Singleton<UIManager_Shop>.Instance.BuySpecialUnlock();
	}
}
