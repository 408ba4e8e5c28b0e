// Stands in for the JNA Mobile "2D Platform Controller" kit's MovementDetails (walking, running, falling and
// climbing settings; speeds in units a second, a tile being 1 unit).
[System.Serializable]
public class MovementDetails
{
    /// <summary>Whether the character always runs instead of walking (running shoes).</summary>
    public bool alwaysRun;
    public float walkSpeed = 3f, runSpeed = 5f;
    /// <summary>Speed on a ladder, up, down and sideways.</summary>
    public float climbSpeed = 2.5f;
    /// <summary>Downward acceleration while airborne, and the fastest fall.</summary>
    public float gravity = 25f, terminalVelocity = 15f;
}
