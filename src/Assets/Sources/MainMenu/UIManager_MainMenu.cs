using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager_MainMenu : MonoBehaviour {

	public GameObject newGameWindow;
	public GameObject newGameWarningWindow;
	public GameObject newGameButton;

	public Text newGameSlot1Text;
	public Text newGameSlot2Text;
	public Text newGameSlot3Text;

	bool slotButtonDown;
	int tempSlotToErase;
	float slotButtonDownTime;
	float slotButtonHoldToDeleteTime = 3f;

	// Use this for initialization
	void Start () {

		//move gloabl and save file if it isnt in the proper place
		#if UNITY_ANDROID

		string p;
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				p = currentActivity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getCanonicalPath");
			}
		}

		if (!p.Equals(Application.persistentDataPath))
		{
			p = p + "/";

			var filenames = new string[]
			{
				"global.dat",
				"SG1.dat",
				"SG1L0.dat",
				"SG1L1.dat",
				"SG1L2.dat",
				"SG1L3.dat",
				"SG1L4.dat",
				"SG1L5.dat",
				"SG2.dat",
				"SG2L0.dat",
				"SG2L1.dat",
				"SG2L2.dat",
				"SG2L3.dat",
				"SG2L4.dat",
				"SG2L5.dat",
				"SG3.dat",
				"SG3L0.dat",
				"SG3L1.dat",
				"SG3L2.dat",
				"SG3L3.dat",
				"SG3L4.dat",
				"SG3L5.dat"
			};

			for (int i = 0; i < filenames.Length; ++i)
			{
				if (i == 0)
				{
					if (ES2.Exists(p + filenames[0]))
					{
						ES2.Delete(filenames[0]);

						ES2.Rename(p + filenames[0], filenames[0]);
					}
				}
				else
				{
					if (ES2.Exists(p + filenames[i]) && !ES2.Exists(filenames[i]))
					ES2.Rename(p + filenames[i], filenames[i]);
				}
			}
		}

		#endif

		if(ES2.Exists("global.dat?tag=LaunchedOnce") && ES2.Load<bool>("global.dat?tag=LaunchedOnce"))
		{
			Analytics.CustomEvent("MainMenuSceneLoaded", new Dictionary<string, object>
			                      {
				{ "firstTime", false }
			});
		}
		else
		{
			ES2.Save(true, "global.dat?tag=LaunchedOnce");

			Analytics.CustomEvent("MainMenuSceneLoaded", new Dictionary<string, object>
			                      {
				{ "firstTime", true }
			});
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(slotButtonDown)
			slotButtonDownTime += Time.deltaTime;

		if(slotButtonDownTime > slotButtonHoldToDeleteTime)
		{
			slotButtonDown = false;
			slotButtonDownTime = 0;

			if(ES2.Exists ("SG" + tempSlotToErase + ".dat?tag=level"))
			{
				ShowNewGameWarning();
			}
		}
	}

	public void OnClick_NewGameButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		if(ES2.Exists("SG1.dat?tag=level"))
			newGameSlot1Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/GAME 1");
		else
			newGameSlot1Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/EMPTY");

		if(ES2.Exists("SG2.dat?tag=level"))
			newGameSlot2Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/GAME 2");
		else
			newGameSlot2Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/EMPTY");
		
		if(ES2.Exists("SG3.dat?tag=level"))
			newGameSlot3Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/GAME 3");
		else
			newGameSlot3Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/EMPTY");
	
		newGameWindow.SetActive(true);
		newGameButton.SetActive(false);
	}

	public void OnClick_BackButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		
		newGameWindow.SetActive(false);
		newGameButton.SetActive(true);
	}

	public void ShowNewGameWarning()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		
		newGameWarningWindow.SetActive(true);
		newGameWindow.SetActive(false);
	}

	public void OnClick_NewGameWarningCancel()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		newGameWarningWindow.SetActive(false);
		newGameWindow.SetActive(true);
	}

	public void OnClick_NewGameWarningOK()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		//delete save file
		ES2.Delete("SG" + tempSlotToErase + ".dat");
		for(int i=0;i<(int)Level_Enum._NUM_LEVELS;i++)
			ES2.Delete("SG" + tempSlotToErase + "L" + i + ".dat");
	
		switch(tempSlotToErase)
		{
			case 1:
			newGameSlot1Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/EMPTY");
			break;
			
			case 2:
			newGameSlot2Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/EMPTY");
			break;
			
			case 3:
			newGameSlot3Text.text = I2.Loc.ScriptLocalization.Get ("Main Menu/EMPTY");
			break;
		}

		newGameWarningWindow.SetActive(false);
		newGameWindow.SetActive(true);
	}

	public void LoadLevel(Level_Enum level)
	{
		//set the level
		LevelManager.Instance.currentLevel = level;

		//show level select screen if set
		if(LevelManager.Instance.levelSelectScreen)
		{
			SceneManager.LoadScene ("LevelSelectScene");
			return;
		}
			
		//start level on last level played
		SceneManager.LoadScene("LoadingScene");
	}

	public void OnClick_NewGame(int slot)
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		LevelManager.Instance.saveSlot = slot;

		//does a save exist, dont want to write over one accidently
		if(ES2.Exists("SG" + slot + ".dat?tag=level"))
		{
			//yes, load game like normal
			LoadGame(slot);
		}
		else
		{
			//no, load new game through the level select scene
			LevelManager.Instance.levelSelectScreen = true;
			LoadLevel (Level_Enum.Meteor);
		}
	}

	void LoadGame(int slot)
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		LevelManager.Instance.saveSlot = slot;

		//if file exists load level
		if(ES2.Exists("SG" + slot + ".dat?tag=level"))
		{
			//clear tutorial and challenge level settings
			LevelManager.Instance.tutorialLevel = false;
			LevelManager.Instance.challengeLevel = false;
			LevelManager.Instance.levelSelectScreen = ES2.Load<bool>("SG" + slot + ".dat?tag=levelSelect");

			//start level on last level played
			LoadLevel(ES2.Load<Level_Enum>("SG" + slot + ".dat?tag=level"));
		}
	}

	public void OnButtonDown_Slot(int slot)
	{
		slotButtonDown = true;
		tempSlotToErase = slot;
	}

	public void OnButtonUp_Slot()
	{
		slotButtonDown = false;
		slotButtonDownTime = 0;
	}

	public void OnPointerExit_Slot()
	{
		slotButtonDown = false;
		slotButtonDownTime = 0;
	}
}
