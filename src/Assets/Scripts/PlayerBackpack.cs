/*
 * Holds the ores the player carries, up to a capacity set by the upgrade level, and turns them
 * into credits, a dropped bag object or save data. AddToBackpack rejects ores once the backpack is
 * full. SellBackpack and ClearBackpack empty the list, while upgrades and SetBackpackUpgradeLevel
 * recompute the capacity. The list is created in Start, so before then there is no list to add to.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBackpack : MonoBehaviour {

    public BackpackLevel_ENUM currBackpackLevel;
    const int BACKPACK_STARTING_SIZE = 10;
    const int BACKPACK_UPGRADE_SIZE_INCREMENT = 5;
    /// <summary>
    /// Capacity is 10 plus 5 per level index; e.g. level value 2 gives 20 ores.
    /// </summary>
    public int currBackpackSize = BACKPACK_STARTING_SIZE;
    public List<TileOre_ENUM> backpackList;
    public GameObject droppedBagPrefab;

    // Use this for initialization
    void Start ()
    {
        this.backpackList = new List<TileOre_ENUM>();

        if(droppedBagPrefab == null)
        {
            Debug.LogError("Missing DroppedBackpackPrefab component on PlayerBackpack");
        }
	}

    // Update is called once per frame
    void Update ()
    {

    }

    public bool AddToBackpack(TileOre_ENUM ore, bool scoreFlash, bool fromDroppedBackpack, Vector3 ArtifactPositon = new Vector3())
    {
        // When full, it returns false with no sound, flash or list change.
        if (this.backpackList.Count >= this.currBackpackSize)
        {
            return false;
        }
        else
        {
            this.backpackList.Add(ore);
            if (scoreFlash)
                Singleton<PlayerManager>.Instance.PlayerScoreFlash("+1 " + I2.Loc.ScriptLocalization.Get("Game/" +PriceSheet.TileOre_ENUM_Strings[(int)ore]));

            SoundManager.PlaySFX(SoundManager.LoadFromGroup("PickupOre"), false, 0f, float.MaxValue, float.MaxValue, new Vector3()); 

            // World artifacts are removed from the mine's artifact list by their tile position,
            // and the completion check then runs; artifacts recovered from a dropped bag skip this
            // step.
            if(ore == TileOre_ENUM.Artifact && !fromDroppedBackpack)
            {
                Singleton<MineManager>.Instance.artifactLocationList.Remove(ArtifactPositon);
                Singleton<MineManager>.Instance.CheckArtifactsCollected();
            }

            return true;
        }           
    }

    public int SellBackpack()
    {
        int totalSellPrice = 0;
        foreach (TileOre_ENUM ore in this.backpackList)
        {
            // Each ore's price is looked up by its enum value, and the list is emptied only after
            // the sum is taken.
            totalSellPrice += PriceSheet.OrePrice[(int)ore];
        }
        this.backpackList.Clear();
        return totalSellPrice;
    }

    public void DropBackpack()
    {
        if(backpackList.Count > 0)
        {
            // The bag spawns at the world position of the player's current tile and receives the
            // ore list; an upward push is applied if it has a Rigidbody. An empty backpack drops
            // nothing.
            Vector3 position = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(Singleton<PlayerManager>.Instance.GetPlayerTileIndex());
            GameObject droppedBackpack = (GameObject)Instantiate(droppedBagPrefab, position, Quaternion.identity);
            droppedBackpack.GetComponent<DroppedBackpack>().CopyToDroppedBackpack(backpackList);
            Singleton<MineManager>.Instance.droppedBackpackLocationList.Add(droppedBackpack);
            if(droppedBackpack.GetComponent<Rigidbody>())
                droppedBackpack.GetComponent<Rigidbody>().AddForce(new Vector3(0, 100f, 0));
            Singleton<PlayerManager>.Instance.DisableBackpack();
            
        }
    }

    public void ClearBackpack()
    {
        this.backpackList.Clear();
    }

    public bool CanUpgradeBackpack()
    {
        if (this.currBackpackLevel == BackpackLevel_ENUM._MaxLevel)
        {
            return false;
        }
        return true;
    }

    public bool UpgradeBackpack()
    {
        if (CanUpgradeBackpack())
        {          
            this.currBackpackLevel++;
            this.currBackpackSize = GetBackpackSizeFromLevel(this.currBackpackLevel);
            Debug.Log("Upgraded Backpack to " + this.currBackpackLevel.ToString());
            return true;
        }
        Debug.Log("Cannot Upgrade Backpack");
        return false;
    }

    public int GetBackpackSizeFromLevel(BackpackLevel_ENUM level)
    {
        return BACKPACK_STARTING_SIZE + ((int)level * BACKPACK_UPGRADE_SIZE_INCREMENT);
    }

    public void SetBackpackUpgradeLevel(BackpackLevel_ENUM level)
    {
        this.currBackpackLevel = level;
        this.currBackpackSize = GetBackpackSizeFromLevel(this.currBackpackLevel);
    }

    public void SaveBackpack()
    {
        // The save key is per save slot; LoadBackpack leaves the current list untouched when no
        // saved entry exists.
        ES2.Save(this.backpackList, "SG" + Singleton<LevelManager>.Instance.saveSlot + ".dat?tag=backpackList");
    }

    public void LoadBackpack()
    {
        if(ES2.Exists("SG" + Singleton<LevelManager>.Instance.saveSlot + ".dat?tag=backpackList"))
        {
            this.backpackList = ES2.LoadList<TileOre_ENUM>("SG" + Singleton<LevelManager>.Instance.saveSlot + ".dat?tag=backpackList");
        }
    }
}
