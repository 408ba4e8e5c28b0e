/*
 * Holds the current level, save slot and mode flags, and persists across scene loads as a single
 * surviving instance. Awake keeps the first instance and destroys later duplicates, then applies a
 * saved mute setting. Pausing the app sends progress or tutorial-dropout analytics. Two editor
 * context-menu actions edit saved data through ES2.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is essentialy the GameOptions class, it stores what level the player is on and which saveSlot it is on (0:3)
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
	/// <summary>
	/// The first instance to run Awake is kept here; later copies compare against it and destroy
	/// themselves.
	/// </summary>
	static LevelManager lm;
	public bool levelSelectScreen = false, newGame = false, tutorialLevel = false, challengeLevel = false;
	public Level_Enum currentLevel;
	public int saveSlot = 0;
	//If not a challengeLevel this should load a second set of tiles
	public int challengeLevelNumber = 0; 

	void Awake()
	{
		if (lm == null)
		{
			DontDestroyOnLoad (gameObject);
			lm = this;
		}
		else if (lm != this)
		{
			DestroyImmediate (gameObject);
		}

		// The mute flag is read only if its key exists, so without a saved value the sound setting
		// is left as it is.
		if(ES2.Exists("global.dat?tag=muteSFX"))
		{
			SoundManager.Mute (ES2.Load<bool>("global.dat?tag=muteSFX"));
		}
	}

	void Start () 
	{	
	}

	void Update ()
	{
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true)
		{
			// Progress is reported only when a MineManager exists with saving enabled and the
			// level is neither a tutorial nor a challenge.
			if (Singleton<MineManager>.Instance && Singleton<MineManager>.Instance.savingEnabled && !Singleton<LevelManager>.Instance.tutorialLevel &&
			    !Singleton<LevelManager>.Instance.challengeLevel)
			{
				UnityEngine.Analytics.Analytics.CustomEvent ("PlayerProgress", new Dictionary<string, object> {
					{ "level", Singleton<LevelManager>.Instance.currentLevel.ToString () },
					{ "blocksMined", Singleton<PlayerManager>.Instance.playerStats.totalTilesMined },
					{ "cashEarned", Singleton<PlayerManager>.Instance.playerStats.totalCashEarned },
					{ "cashSpent", Singleton<PlayerManager>.Instance.playerStats.totalCashSpent }
				});
			}

			if (Singleton<LevelManager>.Instance.tutorialLevel)
			{
				UnityEngine.Analytics.Analytics.CustomEvent ("Tutorial", new Dictionary<string, object> {
					{ "started", true }, { "droppedOut", true },
					{ "appClosed", true },
					{ "completed", false },
				});
			}
			
		}
	}

	[ContextMenu("Remove Unlock")]
	public void RemoveUnlock()
	{
		ES2.Delete ("global.dat?tag=unlocked");
	}

	[ContextMenu("Clear All Levels")]
	public void ClearAllLevels()
	{
		// Each call marks one level index, 0 through 5, as cleared in the current slot's file; for
		// example, slot 1 and index 2 write tag level2cleared in SG1.dat.
		ES2.Save<bool>(true, "SG" + Singleton<LevelManager>.Instance.saveSlot +".dat?tag=level" + 0 + "cleared");
		ES2.Save<bool>(true, "SG" + Singleton<LevelManager>.Instance.saveSlot +".dat?tag=level" + 1 + "cleared");
		ES2.Save<bool>(true, "SG" + Singleton<LevelManager>.Instance.saveSlot +".dat?tag=level" + 2 + "cleared");
		ES2.Save<bool>(true, "SG" + Singleton<LevelManager>.Instance.saveSlot +".dat?tag=level" + 3 + "cleared");
		ES2.Save<bool>(true, "SG" + Singleton<LevelManager>.Instance.saveSlot +".dat?tag=level" + 4 + "cleared");
		ES2.Save<bool>(true, "SG" + Singleton<LevelManager>.Instance.saveSlot +".dat?tag=level" + 5 + "cleared");
	}
}
