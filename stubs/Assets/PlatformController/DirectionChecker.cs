// Stands in for the JNA Mobile "2D Platform Controller" kit's DirectionChecker: which way the character faces.
[System.Serializable]
public class DirectionChecker
{
    /// <summary>1 facing right, -1 facing left, 0 none.</summary>
    public int CurrentDirection { get; set; } = 1;
}
