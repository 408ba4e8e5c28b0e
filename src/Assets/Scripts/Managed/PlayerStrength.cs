/*
 * Holds the player's strength upgrade level and the integer strength it gives. Strength is 1 plus
 * 1 per level. Start derives it from the serialized level, and upgrades or direct sets recompute
 * it.
 */
using UnityEngine;

public class PlayerStrength : MonoBehaviour
{
    private const int STRENGTH_STARTING_SIZE = 1;
    private const int STRENGTH_UPGRADE_SIZE_INCREMENT = 1;
    public StrengthLevel_ENUM currStrengthLevel;
    public int currStrength = STRENGTH_STARTING_SIZE;

    void Start()
    {
        currStrength = GetStrengthFromLevel(currStrengthLevel);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool CanUpgradeStrength()
    {
        // Any level other than _MaxLevel can still be upgraded.
        if (currStrengthLevel == StrengthLevel_ENUM._MaxLevel)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool UpgradeStrength()
    {
        if (CanUpgradeStrength())
        {
            // Steps to the next enum value and recomputes strength from it.
            currStrengthLevel = (StrengthLevel_ENUM)((int)currStrengthLevel + 1);
            currStrength = GetStrengthFromLevel(currStrengthLevel);
            Debug.Log("Upgraded Strength to " + currStrengthLevel.ToString());
            return true;
        }
        else
        {
            Debug.Log("Cannot Upgrade Strength");
            return false;
        }
    }

    public int GetStrengthFromLevel(StrengthLevel_ENUM level)
    {
        // For example, level 4 gives 1 + 4*1 = 5.
        return STRENGTH_STARTING_SIZE + ((int)level * STRENGTH_UPGRADE_SIZE_INCREMENT);
    }

    public void SetStrengthUpgradeLevel(StrengthLevel_ENUM level)
    {
        currStrengthLevel = level;
        currStrength = GetStrengthFromLevel(currStrengthLevel);
    }
}
