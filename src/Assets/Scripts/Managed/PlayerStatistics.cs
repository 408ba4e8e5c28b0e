/*
 * Holds the player's lifetime counters as a serializable plain object. It counts deaths by cause,
 * cash, tiles mined per ore or find, item uses, and the best ragdoll distance. The two Increment
 * methods turn an ore or inventory enum into one step on the matching counter. Other fields are
 * set directly by their callers.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStatistics
{
    public int cloneCount { get; set; }

    public int totalCashEarned { get; set; }
    public int totalCashSpent { get; set; }

    public int totalFallDeaths { get; set; }
    public int totalExplosionDeaths { get; set; }
    public int totalStoneDeaths { get; set; }
    public int totalO2Deaths { get; set; }
    public int totalSuicideDeaths { get; set; }

    /// <summary>
    /// Holds the best distance seen; the animator only raises it, via Mathf.Max.
    /// </summary>
    public float maxRagdollDistance { get; set; }

    /// <summary>
    /// Not touched by IncrementOre; callers update it on their own.
    /// </summary>
    public int totalTilesMined { get; set; }

    public int deepestLevelMined { get; set; }

    public int ironMined { get; set; }
    public int leadMined { get; set; }
    public int nickelMined { get; set; }
    public int cobaltMined { get; set; }
    public int copperMined { get; set; }
    public int silverMined { get; set; }
    public int goldMined { get; set; }
    public int platinumMined { get; set; }
    public int uraniumMined { get; set; }
    public int diamondMined { get; set; }
    public int amethystMined { get; set; }
    public int sapphireMined { get; set; }
    public int rubyMined { get; set; }
    public int garnetMined { get; set; }
    public int emeraldMined { get; set; }
    public int topazMined { get; set; }
    public int mapMined { get; set; }
    public int bonesMined { get; set; }
    public int fossilMined { get; set; }
    public int artifactMined { get; set; }
    public int collectibleMined { get; set; }
    public int boxMined { get; set; }

    public int ladderUsed { get; set; }
    public int supportUsed { get; set; }
    public int bridgeUsed { get; set; }
    public int elevatorUsed { get; set; }
    public int explosiveTipUsed { get; set; }
    public int prospectorBotUsed { get; set; }
    public int dynamiteUsed { get; set; }
    public int teleporterUsed { get; set; }
    public int parachuteUsed { get; set; }
    public int helmetSpikeUsed { get; set; }
    public int o2RefillUsed { get; set; }
    public int fuelRefillUsed { get; set; }
    public int o2StationUsed { get; set; }
    public int fuelStationUsed { get; set; }
    public int storeUsed { get; set; }
    public int energyDrinkUsed { get; set; }

    /// <summary>
    /// Adds one to the counter for the given ore. Enum values without a case are ignored.
    /// </summary>
    public void IncrementOre(TileOre_ENUM ore)
    {
        switch (ore)
        {
            case TileOre_ENUM.Iron:
                ironMined++;
                break;
            case TileOre_ENUM.Lead:
                leadMined++;
                break;
            case TileOre_ENUM.Nickel:
                nickelMined++;
                break;
            case TileOre_ENUM.Cobalt:
                cobaltMined++;
                break;
            case TileOre_ENUM.Copper:
                copperMined++;
                break;
            case TileOre_ENUM.Silver:
                silverMined++;
                break;
            case TileOre_ENUM.Gold:
                goldMined++;
                break;
            case TileOre_ENUM.Platinum:
                platinumMined++;
                break;
            case TileOre_ENUM.Uranium:
                uraniumMined++;
                break;
            case TileOre_ENUM.Diamond:
                diamondMined++;
                break;
            case TileOre_ENUM.Amethyst:
                amethystMined++;
                break;
            case TileOre_ENUM.Sapphire:
                sapphireMined++;
                break;
            case TileOre_ENUM.Ruby:
                rubyMined++;
                break;
            case TileOre_ENUM.Garnet:
                garnetMined++;
                break;
            case TileOre_ENUM.Emerald:
                emeraldMined++;
                break;
            case TileOre_ENUM.Topaz:
                topazMined++;
                break;
            case TileOre_ENUM.Map:
                mapMined++;
                break;
            case TileOre_ENUM.Bones:
                bonesMined++;
                break;
            case TileOre_ENUM.Fossil:
                fossilMined++;
                break;
            case TileOre_ENUM.Artifact:
                artifactMined++;
                break;
            case TileOre_ENUM.Collectible:
                collectibleMined++;
                break;
            case TileOre_ENUM.Box:
                boxMined++;
                break;
        }
    }

    /// <summary>
    /// Adds one to the use counter for the given item. Items without a case leave every counter
    /// unchanged.
    /// </summary>
    public void IncrementItem(InventoryItem_Enum item)
    {
        switch (item)
        {
            case InventoryItem_Enum.Ladder:
                ladderUsed++;
                break;
            case InventoryItem_Enum.Support:
                supportUsed++;
                break;
            case InventoryItem_Enum.Bridge:
                bridgeUsed++;
                break;
            case InventoryItem_Enum.Elevator:
                elevatorUsed++;
                break;
            case InventoryItem_Enum.ExplosiveTip:
                explosiveTipUsed++;
                break;
            case InventoryItem_Enum.ProspectorBot:
                prospectorBotUsed++;
                break;
            case InventoryItem_Enum.Dynamite:
                dynamiteUsed++;
                break;
            case InventoryItem_Enum.Teleporter:
                teleporterUsed++;
                break;
            case InventoryItem_Enum.Parachute:
                parachuteUsed++;
                break;
            case InventoryItem_Enum.HelmetSpike:
                helmetSpikeUsed++;
                break;
            case InventoryItem_Enum.O2Refill:
                o2RefillUsed++;
                break;
            case InventoryItem_Enum.FuelRefill:
                fuelRefillUsed++;
                break;
            case InventoryItem_Enum.O2Station:
                o2StationUsed++;
                break;
            case InventoryItem_Enum.FuelStation:
                fuelStationUsed++;
                break;
            case InventoryItem_Enum.Store:
                storeUsed++;
                break;
            case InventoryItem_Enum.EnergyDrink:
                energyDrinkUsed++;
                break;
        }
    }
}
