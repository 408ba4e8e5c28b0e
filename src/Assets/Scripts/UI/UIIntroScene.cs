using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UIIntroScene : MonoBehaviour
{
	
	private bool timerExpired;
	private bool buttonTapped;
	private bool levelLoaded;
	private AsyncOperation async;
	private bool doOnce = true; // Make sure this all only happens once

	void Start() 
		{
		}

	void Update()
		{   
			// Once the splash screen is finished do our timers, load the scene, or etc.
			if (!Application.isShowingSplashScreen && doOnce) 
				{
					// Cleared before the coroutines start so the timer and load begin only once.
					doOnce = false;
					StartCoroutine (WaitThenLoadMainMenu ());
					StartCoroutine (load ());
				}

			if (!Application.isShowingSplashScreen && levelLoaded) 
				{
					if (timerExpired || buttonTapped) 
						{
							// Switches scenes only after loading reaches 0.9 and either three
							// seconds pass or the screen is tapped.
							async.allowSceneActivation = true;
						}
				}	
		}

	IEnumerator WaitThenLoadMainMenu()
		{
		yield return new WaitForSeconds(3);
		timerExpired = true;
		}

	IEnumerator load()
		{
		Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
		// LOAD THE NEW SCENE
		async = SceneManager.LoadSceneAsync("MenuScene", LoadSceneMode.Single);
		// WAIT UNTIL SCENE IS LOADED... ALLOWS US TO SWITCH SCENES INSTEAD OF LOADING MULTIPLE SCENES
		async.allowSceneActivation = false;

		// With activation held back, progress stops at 0.9, so waiting for 1.0 would never end.
		while (async.progress < 0.9f) 
			{
				yield return null;
			}
		levelLoaded = true;
		}

	// Call via UI Event Trigger Component
	public void OnScreenTap()
		{
		buttonTapped = true;
		}
	}
