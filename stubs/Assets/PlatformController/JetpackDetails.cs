// Stands in for the game's jetpack settings added to the JNA Mobile "2D Platform Controller" kit
// (RaycastCharacterController.jetpack; the original type name is unknown).
[System.Serializable]
public class JetpackDetails
{
    /// <summary>Whether the jetpack can fly (it has fuel).</summary>
    public bool jetpackEnabled;
}
