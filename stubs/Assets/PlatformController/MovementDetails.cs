// Stands in for the JNA Mobile "2D Platform Controller" kit's MovementDetails (walking and running settings).
[System.Serializable]
public class MovementDetails
{
    /// <summary>Whether the character always runs instead of walking (running shoes).</summary>
    public bool alwaysRun;
}
