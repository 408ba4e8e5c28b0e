// Stands in for the JNA Mobile "2D Platform Controller" kit's JumpDetails (jump settings).
[System.Serializable]
public class JumpDetails
{
    public bool canDoubleJump;
}
