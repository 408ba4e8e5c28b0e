// Stands in for the game's jetpack settings added to the JNA Mobile "2D Platform Controller" kit
// (RaycastCharacterController.jetpack).
[System.Serializable]
public class JetpackDetails
{
    /// <summary>Whether the jetpack can fly (it has fuel).</summary>
    public bool jetpackEnabled;
    /// <summary>Upward acceleration while flying (gravity does not pull meanwhile), and the fastest climb.</summary>
    public float acceleration = 20f, maxSpeed = 4f;
}
