/*
 * Tracks the player's oxygen supply and tints its UI bar. Start sets the tank size from the
 * upgrade level and restores the remaining oxygen from the ES2 save for the current slot and
 * level, or fills the tank. Move, jump and mine actions each drain a fixed amount through
 * DecrementO2. DecrementO2 uses an emergency refill item when the tank runs dry, or kills the
 * player if there is none. Upgrade, refill and set-level calls all reset the tank to full and
 * re-arm the one-time 25% warning.
 */
using UnityEngine;
using I2.Loc;
using System;
using UnityEngine.UI;

public class PlayerO2Tank : MonoBehaviour
{

    /// <summary>
    /// Tank capacity is 150 plus 75 per upgrade level.
    /// </summary>
    private const float O2TANK_STARTING_SIZE = 150f;
    private const float O2TANK_UPGRADE_SIZE_INCREMENT = 75f;
    public O2TankLevel_ENUM currO2TankLevel;
    public float currO2TankSize = O2TANK_STARTING_SIZE;

    public float moveDecrement = 0.05f;
    public float mineDecrement = 0.5f;
    public float jumpDecrement = 2f;

    public float O2Remaining;

    public Image O2Bar;
    Color32 redColor = new Color32(255, 0, 0, 255);
    Color32 yellowColor = new Color32(230, 230, 100, 255);
    Color32 greenColor = new Color32(75, 180, 90, 255);
    Color32 blueColor = new Color32(155, 225, 255, 255);
    /// <summary>
    /// Makes the 25% warning show once per fill; refill, upgrade and set-level clear it.
    /// </summary>
    private bool shownPopup25;

    void Start()
    {
        currO2TankSize = GetO2TankSizeFromLevel(currO2TankLevel);
        // The key combines the save slot and the numeric level, and the value is read under its
        // playerO2Level tag.
        String saveFileName = "SG" + Singleton<LevelManager>.Instance.saveSlot + "L" + (int)Singleton<LevelManager>.Instance.currentLevel + ".dat";

        if (ES2.Exists(saveFileName + "?tag=playerO2Level") == true)
        {
            O2Remaining = ES2.Load<float>(saveFileName + "?tag=playerO2Level");
        }
        else
        {
            O2Remaining = currO2TankSize;
            shownPopup25 = false;
        }
        SetO2BarColor();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void DecrementO2Move()
    {
        DecrementO2(moveDecrement);
    }
    public void DecrementO2Jump()
    {
        DecrementO2(jumpDecrement);
    }
    public void DecrementO2Mine()
    {
        DecrementO2(mineDecrement);
    }

    private void DecrementO2(float amount)
    {
        // God mode or an active energy drink skips the drain entirely.
        if (!Singleton<PlayerManager>.Instance.godModeActive && !Singleton<PlayerManager>.Instance.inventory.EnergyDrinkActive)
        {
            O2Remaining -= amount;
            // Oxygen is clamped at zero. This branch does not recolor the bar.
            if (O2Remaining < 0)
            {
                O2Remaining = 0;

                if (Singleton<PlayerManager>.Instance.inventory.Own(InventoryItem_Enum.O2Refill))
                {
                    SoundManager.PlaySFX(SoundManager.LoadFromGroup("O2Refill"), false, 0, float.MaxValue, float.MaxValue, default(Vector3));
                    Debug.Log("Used Emergency O2 Refill!");
                    Singleton<PlayerManager>.Instance.inventory.Use(InventoryItem_Enum.O2Refill, Singleton<PlayerManager>.Instance.GetPlayerTileIndex());
                }
                else
                {
                    // The dead check stops the death from being counted and triggered again on
                    // later drains.
                    if (!Singleton<PlayerManager>.Instance.playerDead)
                    {
                        SoundManager.PlaySFX(SoundManager.LoadFromGroup("SuicideDeath"), false, 0, float.MaxValue, float.MaxValue, default(Vector3));
                        Debug.Log("Player killed by O2 Depleted!");
                        Singleton<PlayerManager>.Instance.playerStats.totalO2Deaths++;
                        Singleton<PlayerManager>.Instance.controller.GetComponent<SimpleHealth>().Die();
                    }
                }
            }
            else
                SetO2BarColor();
        }
    }

    private void SetO2BarColor()
    {
        // The fraction picks one of three equal color bands, scaled to 0..1 within the band. For
        // example, 50 of 150 is 0.333, which falls in the middle band at 3*0.333-1 ≈ 0, so the bar
        // is nearly pure yellow.
        float O2Fraction = O2Remaining / currO2TankSize;
        if (O2Fraction < .25 && !shownPopup25)
        {
            shownPopup25 = true;
            Singleton<PlayerManager>.Instance.PlayerScoreFlash("25% " + ScriptLocalization.Get("Game/O2 REMAINING") + "!!!");
        }
        if (O2Fraction < 0.3333f)
        {
            O2Bar.color = Color.Lerp(redColor, yellowColor, 3 * (O2Fraction));
        }
        else if (O2Fraction < 0.6666f)
        {
            O2Bar.color = Color.Lerp(yellowColor, greenColor, 3 * (O2Fraction) - 1);
        }
        else
        {
            O2Bar.color = Color.Lerp(greenColor, blueColor, 3 * (O2Fraction) - 2);
        }
    }

    public bool CanUpgradeO2Tank()
    {
        // Every level below _MaxLevel can be upgraded.
        if (currO2TankLevel == O2TankLevel_ENUM._MaxLevel)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool UpgradeO2Tank()
    {
        if (CanUpgradeO2Tank())
        {
            // Moves to the next enum value and fills the tank to its new size.
            currO2TankLevel = (O2TankLevel_ENUM)((int)currO2TankLevel + 1);
            currO2TankSize = GetO2TankSizeFromLevel(currO2TankLevel);
            O2Remaining = currO2TankSize;
            shownPopup25 = false;
            Debug.Log("Upgraded O2 Tank to " + currO2TankLevel.ToString());
            SetO2BarColor();
            return true;
        }
        else
        {
            Debug.Log("Cannot Upgrade O2 Tank");
            return false;
        }
    }

    public float GetO2TankSizeFromLevel(O2TankLevel_ENUM level)
    {
        // For example, level 2 gives 150 + 2*75 = 300.
        return (int)O2TANK_STARTING_SIZE + ((int)level * (int)O2TANK_UPGRADE_SIZE_INCREMENT);
    }

    public void RefillO2Tank()
    {
        O2Remaining = currO2TankSize;
        SetO2BarColor();
        shownPopup25 = false;
    }

    public float GetO2RemainingPercentage()
    {
        // Returns 0..100, for example 75 of 150 gives 50.
        return (O2Remaining/currO2TankSize)*100;
    }

    public void SetO2TankUpgradeLevel(O2TankLevel_ENUM level)
    {
        currO2TankLevel = level;
        currO2TankSize = GetO2TankSizeFromLevel(currO2TankLevel);
        O2Remaining = currO2TankSize;
        SetO2BarColor();
        shownPopup25 = false;
    }

}
