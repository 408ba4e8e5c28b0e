/*
 * Pickup behaviour for an ore object in the mine. Plain ores and collectibles go into the backpack
 * on player contact and destroy themselves if it has room; collectibles also grant a random
 * inventory item. Boxes instead show an open button, and OpenBox rewards an item or spawns ores.
 * Artifacts subscribe to the mine manager's static radar event in Start, unsubscribe in OnDestroy,
 * and mark themselves with a looping particle when the event fires.
 */
using UnityEngine;
using Rotorz.Tile;
using System.Collections.Generic;

public class Ore : MonoBehaviour
{
    public TileOre_ENUM type = TileOre_ENUM._Invalid;
    bool collected;
    /// <summary>
    /// Zero means unset: for artifacts, Start then derives it from the nearest tile's world
    /// position, and it is handed to the backpack when the ore is collected.
    /// </summary>
    public Vector3 originalTilePosition = Vector3.zero;

    bool isArtifact;
    GameObject tempParticleGameObj;
    // Use this for initialization
    void Start ()
    {
        if (type == TileOre_ENUM.Artifact)
        {
            if(originalTilePosition == Vector3.zero)
            {
                TileIndex index = Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(this.transform.position);
                originalTilePosition = Singleton<TileSystemManager>.Instance.MineTileSystem.WorldPositionFromTileIndex(index);
            }
            

            this.isArtifact = true;
            MineManager.onArtifactRadar += new MineManager.ArtifactRadarHandler(onArtifactRadar);
        }
    }

    /// <summary>
    /// Removing a freshly built delegate works because delegates with the same target and method
    /// compare equal.
    /// </summary>
    void OnDestroy()
    {
        // remove event
        if(isArtifact)
            MineManager.onArtifactRadar -= new MineManager.ArtifactRadarHandler(onArtifactRadar);
    }

    void onArtifactRadar()
    {
        if(isArtifact)
        {
            // A particle spawns only when none exists or the pooled one has been deactivated, so
            // repeated radar pings don't stack copies; parenting keeps it on the ore.
            if(!tempParticleGameObj || (tempParticleGameObj && !tempParticleGameObj.activeSelf))
            {
                Vector3 temp = this.transform.position;
                temp.z = temp.z - 0.8f;
                tempParticleGameObj = CFX_SpawnSystem.GetNextObject(Singleton<MineManager>.Instance.artifactRadarParticleLoopPrefab);
                tempParticleGameObj.transform.position = temp;
                tempParticleGameObj.transform.SetParent(this.transform);
            }
        }       
    }

    public void OpenBox()
    {
        if (type == TileOre_ENUM.Box)
        {
            // Random.value lies in [0,1], so roughly one box in five yields an inventory item and
            // the rest spill ores at the box's tile.
            if(Random.value < 0.2f)
            {
                Singleton<PlayerManager>.Instance.inventory.AddRandomItem();
            }
            else
            {
                Singleton<MineManager>.Instance.SpawnRandomOreObjects(Singleton<TileSystemManager>.Instance.MineTileSystem.ClosestTileIndexFromWorld(this.transform.position));
            }          
            Singleton<MineManager>.Instance.oreLocationList.Remove(this.gameObject);
            Singleton<PlayerManager>.Instance.playerStats.IncrementOre(type);
            Singleton<UIManager_HUD>.Instance.HideOpenButton();
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player" && !Singleton<PlayerManager>.Instance.playerDead && !collected)
        {
            if(type == TileOre_ENUM.Box)
            {
                // A box stays uncollected on contact; only OpenBox consumes it.
                collected = false;
                Singleton<UIManager_HUD>.Instance.ShowOpenButton(this.gameObject);             
            }
            else if(type == TileOre_ENUM.Collectible)
            {
                // A full backpack returns false, so the object stays in the world and can be
                // touched again.
                if(Singleton<PlayerManager>.Instance.backpack.AddToBackpack(type, true, false, originalTilePosition))
                {
                    Singleton<PlayerManager>.Instance.inventory.AddRandomItem();
                    collected = true;
                    Singleton<MineManager>.Instance.oreLocationList.Remove(this.gameObject);
                }
            }
            else
            {
                if (Singleton<PlayerManager>.Instance.backpack.AddToBackpack(type, true, false, originalTilePosition))
                {
                    collected = true;
                    Singleton<MineManager>.Instance.oreLocationList.Remove(this.gameObject);
                }
            }
           
            // Stats are updated and the object destroyed only after a successful pickup.
            if(collected)
            {
                Singleton<PlayerManager>.Instance.playerStats.IncrementOre(type);
                Destroy(this.gameObject);
            }            
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player" && !Singleton<PlayerManager>.Instance.playerDead && !collected)
        {
            if (type == TileOre_ENUM.Box)
            {
                collected = false;
                Singleton<UIManager_HUD>.Instance.ShowOpenButton(this.gameObject);
            } 
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Player" && type == TileOre_ENUM.Box)
        {
            Singleton<UIManager_HUD>.Instance.HideOpenButton();
        }
    }
}
