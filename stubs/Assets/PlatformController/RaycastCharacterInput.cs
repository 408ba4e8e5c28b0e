// Stands in for the JNA Mobile "2D Platform Controller" kit's RaycastCharacterInput: the input a controller
// reads (a component; the game's touch controls derive from it), with the game's custom headLookY and
// jetpackToggleOn.
using UnityEngine;

public class RaycastCharacterInput : MonoBehaviour
{
    /// <summary>Horizontal input, -1..1.</summary>
    public float x;

    /// <summary>Vertical input, -1..1.</summary>
    public float y;

    /// <summary>Whether the jump button is held.</summary>
    public bool jumpButtonHeld;

    /// <summary>Whether the jump button went down this frame.</summary>
    public bool jumpButtonDown;

    /// <summary>Where the head looks, up or down.</summary>
    public float headLookY;

    /// <summary>Whether the jetpack is switched on.</summary>
    public bool jetpackToggleOn;
}
