/*
 * Tracks jetpack fuel: the tank's capacity, which comes from its upgrade level, and the amount
 * left. Per-move decrements drain the fuel, and refills or upgrades restore it to full. Start
 * loads the amount saved for the current slot and level, or fills the tank when nothing is saved,
 * and enables the jetpack. When fuel hits zero, an owned FuelRefill item is used; otherwise the
 * jetpack is disabled.
 */
using UnityEngine;

public class PlayerFuelTank : MonoBehaviour
{
	// Total size of the fuel tank
    public FuelTankLevel_ENUM currFuelTankLevel;    
    const float FUELTANK_STARTING_SIZE = 100.0f;
	const float FUELTANK_UPGRADE_SIZE_INCREMENT = 50.0f;
    /// <summary>
    /// Capacity is 100 plus 50 per level index; e.g. level value 2 gives 200.
    /// </summary>
    public float currFuelTankSize = FUELTANK_STARTING_SIZE;

	// Amount of fuel used for one movement decrement
    public float moveDecrement = 0.5f;
	public float fuelRemaining = 0f;

	// Use this for initialization
	void Start ()
	{
        this.currFuelTankSize = GetFuelTankSizeFromLevel(currFuelTankLevel);
        if(ES2.Exists("SG" + Singleton<LevelManager>.Instance.saveSlot + "L" + (int)Singleton<LevelManager>.Instance.currentLevel + ".dat?tag=playerFuelLevel"))
        {
            this.fuelRemaining = ES2.Load<float>("SG" + Singleton<LevelManager>.Instance.saveSlot + "L" + (int)Singleton<LevelManager>.Instance.currentLevel + ".dat?tag=playerFuelLevel");
        }
        else
        {
            this.fuelRemaining = this.currFuelTankSize;
        }
        
        Singleton<PlayerManager>.Instance.controller.jetpack.jetpackEnabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void DecrementFuelMove()
    {
        DecrementFuel(moveDecrement);
    }

	void DecrementFuel(float amount)
	{
        // With infinite fuel active nothing is subtracted, so the empty-tank handling below never
        // runs.
        if (!Singleton<PlayerManager>.Instance.infFuelActive)
        {
            fuelRemaining -= amount;
            if (fuelRemaining <= 0f)
            {
                // Clamped to zero so the level never goes negative; e.g. 0.3 left minus 0.5 ends
                // at 0 rather than -0.2.
                fuelRemaining = 0f;

                if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.FuelRefill))
                {
                    SoundManager.PlaySFX(SoundManager.LoadFromGroup("FuelRefill"), false, 0f, float.MaxValue, float.MaxValue, new Vector3());
                    Debug.Log("Used Emergency Fuel Refill!");
                    Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.FuelRefill, 
                                                                            Singleton<PlayerManager>.Instance.GetPlayerTileIndex());
                }
                else
                {
                    Debug.Log("Player jetpack fuel depleted!");
                    Singleton<PlayerManager>.Instance.controller.jetpack.jetpackEnabled = false;
                }
            }            
        }
	}

    public bool CanUpgradeFuelTank()
    {
        if(this.currFuelTankLevel == FuelTankLevel_ENUM._MaxLevel)
        {
            return false;
        }
        return true;
    }

    public bool UpgradeFuelTank()
    {
        if (CanUpgradeFuelTank())
        {
            this.currFuelTankLevel++;
            this.currFuelTankSize = GetFuelTankSizeFromLevel(currFuelTankLevel);
            // Upgrading fills the tank to the new capacity and re-enables the jetpack.
            this.fuelRemaining = this.currFuelTankSize;
            Singleton<PlayerManager>.Instance.controller.jetpack.jetpackEnabled = true;
            Debug.Log("Upgraded Fuel Tank to " + this.currFuelTankLevel.ToString());
            return true;
        }
        Debug.Log("Cannot Upgrade Fuel Tank");
        return false;
    }

    public float GetFuelTankSizeFromLevel(FuelTankLevel_ENUM level)
    {
        return FUELTANK_STARTING_SIZE + ((int)level * FUELTANK_UPGRADE_SIZE_INCREMENT);
    }

    public void RefillFuelTank()
    {       
        // The sound plays only when the tank isn't already full; the jetpack is re-enabled either
        // way.
        if(fuelRemaining != currFuelTankSize)
        {
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("FuelRefill"), false, 0f, float.MaxValue, float.MaxValue, new Vector3());
        }
        this.fuelRemaining = this.currFuelTankSize;
        Singleton<PlayerManager>.Instance.controller.jetpack.jetpackEnabled = true;
    }

    public float GetFuelRemainingPercentage()
    {
        // Returns a 0-100 percentage, reusing the starting size of 100 as the scale; e.g. 75 of
        // 150 gives 50.
        return (this.fuelRemaining / this.currFuelTankSize) * FUELTANK_STARTING_SIZE;
    }

    public void SetFuelTankUpgradeLevel(FuelTankLevel_ENUM level)
    {
        this.currFuelTankLevel = level;
        this.currFuelTankSize = GetFuelTankSizeFromLevel(currFuelTankLevel);
        // Setting a level also fills the tank to the new capacity and discards any previous
        // amount.
        this.fuelRemaining = this.currFuelTankSize;
    }
}
