/*
 * Every inventory item, with a marker at 16 between the equipment entries and the rest.
 */
using UnityEngine;

public enum InventoryItem_Enum
{
    // equipment
    Ladder,
    Support,
    Bridge,
    Elevator,
    ExplosiveTip,
    ProspectorBot,
    Dynamite,
    Teleporter,
    Parachute,
    HelmetSpike,
    O2Refill,
    FuelRefill,
    O2Station,
    FuelStation,
    Store,
    EnergyDrink,

    /// <summary>
    /// Equals 16, the number of equipment entries above; Saw continues at 17.
    /// </summary>
    _NUM_EQUIPMENT_ITEMS,

    Saw,
    RunningShoes,
    JetPack,
    StonePickaxe,
    ZirconiaPickaxe,
    ArtifactRadar,
    FloppyDisk,
    Jump,
    DoubleJump,
    MiningLaser,
    MiningLaserCharge,
    CreditDoubler,

    GodMode,
    InfiniteFuel,
    RobotSkin,
    PirateSkin,
    NinjaSkin,
    ZombieSkin,
    AlienSkin,
    InfiniteCredits,

    /// <summary>
    /// Equals 37, which is not the item count because the marker at 16 takes a slot; tooltips use
    /// it to mean no item.
    /// </summary>
    _NUM_ITEMS
}
