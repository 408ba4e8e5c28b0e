/*
 * Holds the player's precision upgrade level and derives two things from it. One is a multiplier
 * of 1 plus 0.1 per level. The other is a ten-sided dice roll that succeeds for rolls up to the
 * level.
 */
using UnityEngine;

public class PlayerPrecision : MonoBehaviour
{
    private const float PRECISION_STARTING_SIZE = 1;
    private const float PRECISION_UPGRADE_SIZE_INCREMENT = .1f;
    public PrecisionLevel_ENUM currPrecisionLevel;
    public float currPrecisionMultiplier = PRECISION_STARTING_SIZE;

    void Start()
    {
        currPrecisionMultiplier = GetPrecisionSizeFromLevel(currPrecisionLevel);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool CanUpgradePrecision()
    {
        // Any level other than _MaxLevel can still be upgraded.
        if (currPrecisionLevel == PrecisionLevel_ENUM._MaxLevel)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool UpgradePrecision()
    {
        if (CanUpgradePrecision())
        {
            currPrecisionLevel = (PrecisionLevel_ENUM)((int)currPrecisionLevel + 1);
            currPrecisionMultiplier = GetPrecisionSizeFromLevel(currPrecisionLevel);
            Debug.Log("Upgraded Precision to " + currPrecisionLevel.ToString());
            return true;
        }
        else
        {
            Debug.Log("Cannot Upgrade Precision");
            return false;
        }
    }

    public float GetPrecisionSizeFromLevel(PrecisionLevel_ENUM level)
    {
        // For example, level 3 gives 1 + 3*0.1 = 1.3.
        return (int)PRECISION_STARTING_SIZE + ((int)level * PRECISION_UPGRADE_SIZE_INCREMENT);
    }

    public void SetPrecisionUpgradeLevel(PrecisionLevel_ENUM level)
    {
        currPrecisionLevel = level;
        currPrecisionMultiplier = GetPrecisionSizeFromLevel(currPrecisionLevel);
    }

    public bool RollPrecisionDice()
    {
        // The integer overload of Range excludes its upper bound, so the roll is 1 to 10.
        int diceRoll = UnityEngine.Random.Range(1,11);
        // Success chance is the level times 10 percent, so level 3 succeeds on 1, 2 or 3 (30%) and
        // level 0 never succeeds.
        if(diceRoll <= (int)currPrecisionLevel)
        {
            return true;
        }

        return false;
    }

}
