// Stands in for the JNA Mobile "2D Platform Controller" kit's JumpDetails (jump settings).
[System.Serializable]
public class JumpDetails
{
    /// <summary>Whether the character jumps from the ground (or a ladder) when the jump button goes down.</summary>
    public bool canJump = true;
    /// <summary>Whether one more jump can be made in the air.</summary>
    public bool canDoubleJump;
    /// <summary>Upward speed of a jump (8 with gravity 25 rises 1.28: onto a tile), and of the one in the air.</summary>
    public float velocity = 8f, doubleJumpVelocity = 7f;
}
