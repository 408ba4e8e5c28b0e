using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIManager_MainMenuPopUp : Singleton<UIManager_MainMenuPopUp> {

	public GameObject popUpWindow;

	public Text popUpText;

	Queue<string> messageQueue;

	public bool popupShowing;

	// Use this for initialization
	void Start () {
	
		messageQueue = new Queue<string>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddToMessageQueue(string text)
	{
		messageQueue.Enqueue(text);
		// The message shows at once only when no popup is up. Otherwise it waits in the queue for
		// HidePopUp.
		ShowPopUp();
	}

	public void ShowPopUp()
	{
		if(!popupShowing)
		{
			//play "pop up" sound
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

			//take next text from the queue
			popUpText.text = messageQueue.Dequeue();

			//show pop up
			popUpWindow.SetActive(true);

			popupShowing = true;
		}
	}

	public void HidePopUp()
	{
		if(popupShowing)
		{
			//hide pop up
			popUpWindow.SetActive(false);

			//remove text
			popUpText.text = string.Empty;

			popupShowing = false;

			// Each hide shows the next queued message, so messages appear one at a time in arrival
			// order.
			if(messageQueue.Count > 0)
				ShowPopUp();
		}
	}
}
