/*
 * Six upgradeable items numbered 0 to 5; _NUM_UPGRADES is 6, their count.
 */
using UnityEngine;

public enum UpgradeableItem_Enum
{
    O2Tank,
    Backpack,
    FlashLight,
    Precision,
    Strength,
	FuelTank,

    _NUM_UPGRADES
}
