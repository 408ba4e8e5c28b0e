/*
 * Shows whether a level has been cleared and, when the level is highlighted, opens a menu whose
 * mine button works only if the level is unlocked. Each level's cleared state is read through ES2
 * from a key made of "SG", the LevelManager singleton's saveSlot, ".dat?tag=level", the level's
 * integer value and "cleared". Unlocking follows a fixed chain: Meteor is always open, and each
 * later level in the order Moon, Star, Ice, Cheese, Mars needs every earlier one cleared.
 * HighlightLevel and UnHighlightLevel share a bool, so repeated highlight calls do not replay the
 * scale-up animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectCollider : MonoBehaviour
{
	/// <summary>
	/// Picks both the save key read in Start and the unlock rule applied in HighlightLevel.
	/// </summary>
	public Level_Enum level;
	public GameObject Menu;
	public GameObject LockImage;
	public Button MineButton;

	/// <summary>
	/// Active only when the cleared key exists and holds true.
	/// </summary>
	public GameObject Flag;
	/// <summary>
	/// Set by HighlightLevel and cleared only by UnHighlightLevel.
	/// </summary>
	bool levelHighlighted;

	// Use this for initialization
	void Start()
	{
		// Exists is checked before Load, so a missing key counts as not cleared instead of being
		// loaded.
		if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)level) + "cleared"))
		{
			if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)level) + "cleared"))
				Flag.SetActive(true);
			else Flag.SetActive(false);
		}
		else Flag.SetActive(false);


	}

	// Update is called once per frame
	void Update()
	{

	}

	public void HighlightLevel()
	{
		// Skips everything while already highlighted, so the ScaleUp animation and the menu setup
		// run once per highlight.
		if (!levelHighlighted)
		{
			levelHighlighted = true;
			Debug.Log("Level Highlighted: " + level);
			// GetComponentInChildren searches this object and its children and uses the first
			// Animation it finds.
			gameObject.GetComponentInChildren<Animation>().CrossFade("ScaleUp");
			Menu.SetActive(true);
			// The unlock state is read from the save again on every highlight, so clears saved
			// after Start still take effect.
			if (IsLevelUnlocked(level))
			{
				MineButton.interactable = true;
				LockImage.SetActive(false);
			}
			else
			{
				MineButton.interactable = false;
				LockImage.SetActive(true);
			}
		}
	}

	/// <summary>
	/// There is no guard here, so every call replays ScaleDown and hides the menu, even if the
	/// level was never highlighted.
	/// </summary>
	public void UnHighlightLevel()
	{
		levelHighlighted = false;
		Debug.Log("Level UnHighlighted: " + level);
		gameObject.GetComponentInChildren<Animation>().CrossFade("ScaleDown");
		Menu.SetActive(false);
	}

	/// <summary>
	/// Static, but still reads the current save slot from the LevelManager singleton, so that
	/// singleton must exist when this is called.
	/// </summary>
	public static bool IsLevelUnlocked(Level_Enum lvl)
	{
		switch (lvl)
		{

			case Level_Enum.Meteor:
				return true;

			case Level_Enum.Moon:
				// Moon needs Meteor's key to exist and hold true; a missing key or a false value
				// both fall through to false.
				if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
					if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
						return true;
				return false;

			case Level_Enum.Star:
				// The nested ifs stop at the first missing or false key; for example, if Meteor is
				// cleared but Moon's key is missing, Star stays locked.
				if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
					if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
						if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Moon) + "cleared"))
							if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Moon) + "cleared"))
								return true;
				return false;

			case Level_Enum.Ice:
				if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
					if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
						if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Moon) + "cleared"))
							if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Moon) + "cleared"))
								if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Star) + "cleared"))
									if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Star) + "cleared"))
										return true;
				return false;

			case Level_Enum.Cheese:
				if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
					if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
						if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Moon) + "cleared"))
							if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Moon) + "cleared"))
								if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Star) + "cleared"))
									if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Star) + "cleared"))
										if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Ice) + "cleared"))
											if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Ice) + "cleared"))
												return true;
				return false;
			// Mars needs all five earlier levels; for example, if Ice's key exists but holds
			// false, the Cheese key is never read and the result is false.
			case Level_Enum.Mars:
				if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
					if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Meteor) + "cleared"))
						if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Moon) + "cleared"))
							if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Moon) + "cleared"))
								if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Star) + "cleared"))
									if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Star) + "cleared"))
										if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Ice) + "cleared"))
											if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Ice) + "cleared"))
												if (ES2.Exists("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Cheese) + "cleared"))
													if (ES2.Load<bool>("SG"+Singleton<LevelManager>.Instance.saveSlot+".dat?tag=level" + ((int)Level_Enum.Cheese) + "cleared"))
														return true;
				return false;

			// Any other enum value counts as locked.
			default:
				return false;
		}
	}
}
