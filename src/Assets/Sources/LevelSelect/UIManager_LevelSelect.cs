using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles the level select scene buttons. Every save key here is built from "SG" plus
/// LevelManager.Instance.saveSlot, so the slot must be set before this scene loads.
/// </summary>
public class UIManager_LevelSelect : MonoBehaviour {

	public GameObject newMinePopUp;
	public GameObject tutorialPopUp;
	public GameObject tutorialButton;

	/// <summary>
	/// The camera level sel.
	/// </summary>
	public CameraLevelSelect camLevelSel;

	/// <summary>
	/// True only when all six levels have a "cleared" tag that exists and holds true in this slot.
	/// A missing tag counts as not cleared. It is read once in Start, so it does not change while
	/// the scene stays open.
	/// </summary>
	bool allClear;

	// Use this for initialization
	void Start () {
	
		//check is all clear exists and is true
		allClear = 
			ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Mars + "cleared") && ES2.Load<bool>("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Mars + "cleared") &&
				ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Ice + "cleared") && ES2.Load<bool>("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Ice + "cleared") &&
				ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Moon + "cleared") && ES2.Load<bool>("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Moon + "cleared") &&
				ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Cheese + "cleared") && ES2.Load<bool>("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Cheese + "cleared") &&
				ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Star + "cleared") && ES2.Load<bool>("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Star + "cleared") &&
				ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Meteor + "cleared") && ES2.Load<bool>("SG" + LevelManager.Instance.saveSlot + ".dat?tag=level" + (int)Level_Enum.Meteor + "cleared");


		//if the player has never been offered the tutorial
		if (!ES2.Exists("SG" + LevelManager.Instance.saveSlot + ".dat?tag=tutorialOffered") || !ES2.Load<bool>("SG" + LevelManager.Instance.saveSlot + ".dat?tag=tutorialOffered"))
		{
			//disable camera pan
			camLevelSel.SwipeEnabled = false;

			//show tutorial popup
			tutorialPopUp.SetActive(true);

			//hide tutorial button
			tutorialButton.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick_BackButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		SceneManager.LoadScene("MenuScene");
	}

	/// <summary>
	/// Closing leaves the chosen level in LevelManager but loads nothing.
	/// </summary>
	public void OnClick_NewMinePopUp_Close()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		newMinePopUp.SetActive(false);
		camLevelSel.SwipeEnabled = true;
	}
	
	/// <summary>
	/// Removes only the per-level file for the chosen mine in this slot. For example, saveSlot 2
	/// and a currentLevel that casts to 3 gives "SG2L3.dat". The slot's main file is kept.
	/// </summary>
	public void OnClick_NewMinePopUp_New()
	{
		//set level select screen false, the user has chosen a new mine
		LevelManager.Instance.levelSelectScreen = false;

		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		//delete the old file, we are wrting over what is there!
		ES2.Delete("SG"+LevelManager.Instance.saveSlot+ "L" + (int)LevelManager.Instance.currentLevel + ".dat");

		//start level on last level played
		SceneManager.LoadScene("LoadingScene");
	}

	public void OnClick_NewMinePopUp_Continue()
	{
		//set level select screen false, this is so when user starts the game chooses any available mine.
		LevelManager.Instance.levelSelectScreen = false;

		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		//start level on last level played
		SceneManager.LoadScene("LoadingScene");
	}
	
	public void OnClick_TutorialPopUp_NO()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

		// Once this tag is true, Start no longer shows the tutorial popup for this slot.
		ES2.Save(true, "SG" + LevelManager.Instance.saveSlot + ".dat?tag=tutorialOffered");
		tutorialPopUp.SetActive(false);
		camLevelSel.SwipeEnabled = true;
		tutorialButton.SetActive(true);
	}

	public void OnClick_MarsButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		// UIManager_MainMenu.LoadLevel sends the player back to this scene while levelSelectScreen
		// is true, so it is cleared before loading.
		LevelManager.Instance.levelSelectScreen = false;
		LevelManager.Instance.currentLevel = Level_Enum.Mars;

		// Both flags are reset here because the tutorial button sets tutorialLevel on the same
		// LevelManager instance.
		LevelManager.Instance.tutorialLevel = false;

		LevelManager.Instance.challengeLevel = false;

		// Once every level is cleared, loading waits on the new-mine popup. currentLevel and the
		// flags are already set above, so New and Continue both start this level.
		if(allClear)
		{
			//play click sound
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

			//show new mine popup
			newMinePopUp.SetActive(true);

			// Panning stays off while the popup is up. Only Close turns it back on, since New and
			// Continue leave the scene.
			camLevelSel.SwipeEnabled = false;
		}

		else
		//start level on last level played
		SceneManager.LoadScene("LoadingScene");
	}

	public void OnClick_IceButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		LevelManager.Instance.levelSelectScreen = false;
		LevelManager.Instance.currentLevel = Level_Enum.Ice;
		
		LevelManager.Instance.tutorialLevel = false;
		
		LevelManager.Instance.challengeLevel = false;
		
		if(allClear)
		{
			//play click sound
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
			
			//show new mine popup
			newMinePopUp.SetActive(true);
			
			camLevelSel.SwipeEnabled = false;
		}
		
		else
			//start level on last level played
			SceneManager.LoadScene("LoadingScene");
	}

	public void OnClick_MoonButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		LevelManager.Instance.levelSelectScreen = false;
		LevelManager.Instance.currentLevel = Level_Enum.Moon;
		
		LevelManager.Instance.tutorialLevel = false;
		
		LevelManager.Instance.challengeLevel = false;
		
		if(allClear)
		{
			//play click sound
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
			
			//show new mine popup
			newMinePopUp.SetActive(true);
			
			camLevelSel.SwipeEnabled = false;
		}
		
		else
			//start level on last level played
			SceneManager.LoadScene("LoadingScene");
	}

	public void OnClick_CheeseButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		LevelManager.Instance.levelSelectScreen = false;
		LevelManager.Instance.currentLevel = Level_Enum.Cheese;
		
		LevelManager.Instance.tutorialLevel = false;
		
		LevelManager.Instance.challengeLevel = false;
		
		if(allClear)
		{
			//play click sound
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
			
			//show new mine popup
			newMinePopUp.SetActive(true);
			
			camLevelSel.SwipeEnabled = false;
		}
		
		else
			//start level on last level played
			SceneManager.LoadScene("LoadingScene");
	}

	public void OnClick_StarButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		LevelManager.Instance.levelSelectScreen = false;
		LevelManager.Instance.currentLevel = Level_Enum.Star;
		
		LevelManager.Instance.tutorialLevel = false;
		
		LevelManager.Instance.challengeLevel = false;
		
		if(allClear)
		{
			//play click sound
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
			
			//show new mine popup
			newMinePopUp.SetActive(true);
			
			camLevelSel.SwipeEnabled = false;
		}
		
		else
			//start level on last level played
			SceneManager.LoadScene("LoadingScene");
	}

	public void OnClick_MeteorButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		LevelManager.Instance.levelSelectScreen = false;
		LevelManager.Instance.currentLevel = Level_Enum.Meteor;
		
		LevelManager.Instance.tutorialLevel = false;
		
		LevelManager.Instance.challengeLevel = false;
		
		if(allClear)
		{
			//play click sound
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
			
			//show new mine popup
			newMinePopUp.SetActive(true);
			
			camLevelSel.SwipeEnabled = false;
		}
		
		else
			//start level on last level played
			SceneManager.LoadScene("LoadingScene");

	}

	/// <summary>
	/// Runs the tutorial on the Mars level. It also marks the tutorial as offered, so the popup
	/// does not show again for this slot.
	/// </summary>
	public void OnClick_TutorialButton()
	{
		//play click sound
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"), false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		LevelManager.Instance.levelSelectScreen = false;
		LevelManager.Instance.currentLevel = Level_Enum.Mars;
		
		LevelManager.Instance.tutorialLevel = true;
		
		LevelManager.Instance.challengeLevel = false;
		
		//set option that we offered tutorial already
		ES2.Save(true, "SG" + LevelManager.Instance.saveSlot + ".dat?tag=tutorialOffered");

		//start level on last level played
		SceneManager.LoadScene("LoadingScene");
	}
}
