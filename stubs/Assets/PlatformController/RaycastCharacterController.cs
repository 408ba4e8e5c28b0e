// Stands in for the JNA Mobile "2D Platform Controller" kit's RaycastCharacterController: the character
// controller of the miner, with the game's custom additions (mine state, climb velocity, jetpack).
// For now it holds the controller's state and raises its state events; it does not move the character yet.
// The kit's enums (CharacterState, ...) are the project's own (src/), as is CharacterMineState.
using UnityEngine;

/// <summary>Raised when the controller's state changes: the new state, then the previous one.</summary>
public delegate void CharacterControllerEventDelegate(CharacterState state, CharacterState previousState);

/// <summary>Raised when the controller's mine state changes: the new state, then the previous one.</summary>
public delegate void CharacterControllerMineEventDelegate(CharacterMineState state, CharacterMineState previousState);

public class RaycastCharacterController : MonoBehaviour
{
    public MovementDetails movement = new MovementDetails();

    public JumpDetails jump = new JumpDetails();

    public JetpackDetails jetpack = new JetpackDetails();

    /// <summary>The input driving the character (set in the scene; else found on the same GameObject).</summary>
    public RaycastCharacterInput characterInput;

    public DirectionChecker directionChecker = new DirectionChecker();

    public event CharacterControllerEventDelegate CharacterAnimationEvent;

    public event CharacterControllerMineEventDelegate CharacterMineAnimationEvent;

    private float stunTimeLeft;

    /// <summary>The time step the controller moves by in a frame.</summary>
    public static float FrameTime
    {
        get { return Time.deltaTime; }
    }

    public Vector2 Velocity { get; protected set; }

    public Vector2 ClimbVelocity { get; protected set; }

    public CharacterState State { get; private set; } = CharacterState.IDLE;

    public CharacterMineState MineState { get; private set; } = CharacterMineState.IDLE;

    /// <summary>The facing direction: 1 right, -1 left (0 none).</summary>
    public int CurrentDirection
    {
        get { return directionChecker != null ? directionChecker.CurrentDirection : 0; }
    }

    /// <summary>Whether a Stun is still running.</summary>
    public bool IsStunned
    {
        get { return stunTimeLeft > 0f; }
    }

    private void Awake()
    {
        if (characterInput == null)
            characterInput = GetComponent<RaycastCharacterInput>();
    }

    private void Update()
    {
        if (stunTimeLeft > 0f)
            stunTimeLeft -= FrameTime;
    }

    /// <summary>Sets the state and raises CharacterAnimationEvent(new, previous).</summary>
    public void ForceSetCharacterState(CharacterState state)
    {
        CharacterState previous = State;
        State = state;
        CharacterAnimationEvent?.Invoke(state, previous);
    }

    /// <summary>Sets the mine state and raises CharacterMineAnimationEvent(new, previous).</summary>
    public void ForceSetCharacterMineState(CharacterMineState state)
    {
        CharacterMineState previous = MineState;
        MineState = state;
        CharacterMineAnimationEvent?.Invoke(state, previous);
    }

    /// <summary>The character ignores its input for that many seconds.</summary>
    public void Stun(float time)
    {
        stunTimeLeft = time;
    }

    /// <summary>Leaves the platform the character rides on, if it is that one; true if it did.</summary>
    public bool Unparent(Platform platform)
    {
        if (platform == null || transform.parent == null || transform.parent != platform.transform)
            return false;
        transform.parent = null;
        return true;
    }
}
