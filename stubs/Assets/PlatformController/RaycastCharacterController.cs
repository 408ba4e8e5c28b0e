// Stands in for the JNA Mobile "2D Platform Controller" kit's RaycastCharacterController: the character
// controller of the miner, with the game's custom additions (mine state, climb velocity, jetpack).
// Each FixedUpdate it moves the character by characterInput: walks (runs with movement.alwaysRun), falls and
// lands, climbs ladders, jumps and double-jumps, flies the jetpack, and raises CharacterAnimationEvent when the
// state changes. The character is a box of `size` whose pivot (transform.position) is the middle of its feet;
// Awake fits the object's BoxCollider to that box. Solid things are the non-trigger colliders on solidLayers,
// found by Physics.Raycast; ladders are the colliders on climbableLayers the character overlaps (told by the
// physics step's OnTriggerEnter/Stay); a ladder's top holds the character up like a floor, unless y is down.
// The kit's enums (CharacterState, ...) are the project's own (src/), as is CharacterMineState.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Raised when the controller's state changes: the new state, then the previous one.</summary>
public delegate void CharacterControllerEventDelegate(CharacterState state, CharacterState previousState);

/// <summary>Raised when the controller's mine state changes: the new state, then the previous one.</summary>
public delegate void CharacterControllerMineEventDelegate(CharacterMineState state, CharacterMineState previousState);

public class RaycastCharacterController : MonoBehaviour
{
    /// <summary>Gap kept between the character and what it stands on or runs into.</summary>
    const float Skin = 0.02f;

    public MovementDetails movement = new MovementDetails();
    public JumpDetails jump = new JumpDetails();
    public JetpackDetails jetpack = new JetpackDetails();

    /// <summary>The input driving the character (set in the scene; else found on the same GameObject).</summary>
    public RaycastCharacterInput characterInput;

    public DirectionChecker directionChecker = new DirectionChecker();

    /// <summary>Width and height of the character's box; the pivot is at the middle of its bottom.</summary>
    public Vector2 size = new Vector2(0.8f, 0.9f);

    /// <summary>Layers that block (their triggers do not); left 0, Awake takes all but the game's trigger layers.</summary>
    public LayerMask solidLayers;

    /// <summary>Layers of ladders; left 0, Awake takes Ladder and Climable.</summary>
    public LayerMask climbableLayers;

    public event CharacterControllerEventDelegate CharacterAnimationEvent;
    public event CharacterControllerMineEventDelegate CharacterMineAnimationEvent;

    private float stunTimeLeft;
    private bool climbing, doubleJumped, lastJumpDown, lastJumpHeld;
    private readonly List<BoxCollider> ladders = new List<BoxCollider>();
    private int laddersFrame = -1, lastFixedFrame = -1;
    private Vector3 movedTo;

    /// <summary>The time step the controller moves by in a frame.</summary>
    public static float FrameTime => Time.deltaTime;

    public Vector2 Velocity { get; protected set; }
    public Vector2 ClimbVelocity { get; protected set; }
    public CharacterState State { get; private set; } = CharacterState.IDLE;
    public CharacterMineState MineState { get; private set; } = CharacterMineState.IDLE;

    /// <summary>The facing direction: 1 right, -1 left (0 none).</summary>
    public int CurrentDirection => directionChecker != null ? directionChecker.CurrentDirection : 0;

    /// <summary>Whether a Stun is still running.</summary>
    public bool IsStunned => stunTimeLeft > 0f;

    private void Awake()
    {
        if (characterInput == null) characterInput = GetComponent<RaycastCharacterInput>();
        if (gameObject.layer == 0) gameObject.layer = LayerMask.NameToLayer("Player");
        if (solidLayers.value == 0)
            solidLayers = ~Layers("Ignore Raycast", "Ladder", "Climable", "Support", "ElevatorRange", "Ore", "OtherPhysics", "Player");
        if (climbableLayers.value == 0)
            climbableLayers = Layers("Ladder", "Climable");
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) box = gameObject.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, size.y / 2f, 0f);
        box.size = new Vector3(size.x, size.y, 1f);
    }

    private static int Layers(params string[] names)
    {
        int mask = 0;
        foreach (string name in names) mask |= 1 << LayerMask.NameToLayer(name);
        return mask;
    }

    // The physics step, after each FixedUpdate, tells which ladders the character's box overlaps.
    private void OnTriggerEnter(Collider other) { Touch(other); }
    private void OnTriggerStay(Collider other) { Touch(other); }

    private void Touch(Collider other)
    {
        if (!(other is BoxCollider box) || (climbableLayers.value & (1 << other.gameObject.layer)) == 0)
            return;
        if (laddersFrame != Time.frameCount)
            ladders.Clear();
        laddersFrame = Time.frameCount;
        ladders.Add(box);
    }

    private void FixedUpdate()
    {
        float dt = FrameTime;
        if (dt <= 0f) return;
        if (stunTimeLeft > 0f) stunTimeLeft -= dt;
        if (characterInput == null) characterInput = GetComponent<RaycastCharacterInput>();
        RaycastCharacterInput input = characterInput;
        bool free = input != null && !IsStunned;
        float ix = free ? Mathf.Clamp(input.x, -1f, 1f) : 0f, iy = free ? Mathf.Clamp(input.y, -1f, 1f) : 0f;
        bool jumpPressed = free && (input.jumpButtonDown && !lastJumpDown || input.jumpButtonHeld && !lastJumpHeld);
        lastJumpDown = input != null && input.jumpButtonDown;
        lastJumpHeld = input != null && input.jumpButtonHeld;
        bool jet = free && input.jetpackToggleOn && jetpack.jetpackEnabled, running = movement.alwaysRun;
        if (ix != 0f && directionChecker != null)
            directionChecker.CurrentDirection = ix > 0f ? 1 : -1;

        // The ladders overlapped after the last move (not only touched by the feet): their highest top, and the
        // middle of the nearest; else a ladder top right under the middle of the feet, that down climbs onto.
        Vector3 pos = transform.position;
        bool fresh = laddersFrame == lastFixedFrame && pos == movedTo;
        lastFixedFrame = Time.frameCount;
        float ladderTop = float.NegativeInfinity, ladderX = float.NaN;
        if (fresh)
            foreach (BoxCollider ladder in ladders)
                if (ladder != null && ladder.enabled && Top(ladder) > pos.y + Skin)
                {
                    ladderTop = Mathf.Max(ladderTop, Top(ladder));
                    if (float.IsNaN(ladderX) || Mathf.Abs(MidX(ladder) - pos.x) < Mathf.Abs(ladderX - pos.x))
                        ladderX = MidX(ladder);
                }
        bool onLadder = ladderTop > float.NegativeInfinity;
        RaycastHit below = default;
        bool ladderBelow = !onLadder && Physics.Raycast(pos + Vector3.up * Skin, Vector3.down, out below, 2f * Skin,
            climbableLayers, QueryTriggerInteraction.Collide);
        if (ladderBelow) ladderX = MidX(below.collider);
        bool onFloor = Cast(pos, Vector3.down, Skin, false) < Skin;
        bool ladderFloor = !onLadder && iy >= 0f;
        bool grounded = onFloor || ladderFloor && Cast(pos, Vector3.down, Skin, true) < Skin;

        // Onto a ladder with y (not while rising from a jump); off it at its ends, on the floor with down, by jetpack.
        Vector2 v = Velocity;
        if (jet || !onLadder && !(ladderBelow && iy < 0f) || onFloor && iy < 0f && !ladderBelow)
        {
            if (climbing) v.y = 0f;
            climbing = false;
        }
        else if (iy != 0f && v.y <= 0f)
            climbing = true;

        CharacterState jumpState = CharacterState.NONE;
        if (jumpPressed && jump.canJump && (grounded || climbing))
        {
            v.y = jump.velocity;
            climbing = grounded = false;
            jumpState = CharacterState.JUMPING;
        }
        else if (jumpPressed && jump.canDoubleJump && !grounded && !climbing && !jet && !doubleJumped)
        {
            v.y = jump.doubleJumpVelocity;
            doubleJumped = true;
            jumpState = CharacterState.DOUBLE_JUMPING;
        }

        if (climbing)
        {
            v = new Vector2(ix, iy) * movement.climbSpeed;
            if (ix == 0f && !float.IsNaN(ladderX)) // to the ladder's middle, to fit down its shaft
                v.x = Mathf.Clamp((ladderX - pos.x) / dt, -movement.climbSpeed, movement.climbSpeed);
        }
        else
        {
            v.x = ix * (running ? movement.runSpeed : movement.walkSpeed);
            if (jet)
                v.y = Mathf.Min(v.y + jetpack.acceleration * dt, Mathf.Max(jetpack.maxSpeed, v.y));
            else if (grounded && v.y <= 0f)
                v.y = 0f;
            else
                v.y = Mathf.Max(v.y - movement.gravity * dt, -movement.terminalVelocity);
        }

        // Across, then up or down, each stopped a skin short of what blocks it; a climb stops at the ladder's top.
        float dx = v.x * dt, dy = v.y * dt;
        if (dx != 0f)
        {
            float room = Cast(pos, dx > 0f ? Vector3.right : Vector3.left, Mathf.Abs(dx), false);
            if (room < Mathf.Abs(dx)) { dx = Mathf.Sign(dx) * room; v.x = 0f; }
            pos.x += dx;
        }
        bool landed = grounded && dy == 0f;
        if (climbing && dy > 0f && pos.y + dy >= ladderTop - Skin)
        {
            dy = Mathf.Max(0f, ladderTop - pos.y);
            climbing = false;
            landed = true;
            v.y = 0f;
        }
        if (dy != 0f)
        {
            float room = Cast(pos, dy > 0f ? Vector3.up : Vector3.down, Mathf.Abs(dy), ladderFloor && !climbing && dy < 0f);
            if (room < Mathf.Abs(dy))
            {
                dy = Mathf.Sign(dy) * room;
                landed = v.y < 0f;
                v.y = 0f;
            }
            pos.y += dy;
        }
        transform.position = pos;
        movedTo = transform.position;
        if (landed || climbing) doubleJumped = false;

        Velocity = v;
        ClimbVelocity = climbing ? v : Vector2.zero;
        CharacterState state;
        if (climbing) state = CharacterState.CLIMBING;
        else if (jet) state = CharacterState.JETPACK;
        else if (landed) state = ix == 0f ? CharacterState.IDLE : running ? CharacterState.RUNNING : CharacterState.WALKING;
        else if (jumpState != CharacterState.NONE) state = jumpState;
        else state = v.y > 0f ? CharacterState.AIRBORNE : CharacterState.FALLING;
        if (state != State)
        {
            CharacterState previous = State;
            State = state;
            CharacterAnimationEvent?.Invoke(state, previous);
        }
    }

    private static float Top(BoxCollider box) =>
        box.transform.position.y + (box.center.y + Mathf.Abs(box.size.y) / 2f) * Mathf.Abs(box.transform.lossyScale.y);

    private static float MidX(Collider c) => c.transform.position.x + ((BoxCollider)c).center.x * c.transform.lossyScale.x;

    /// <summary>How far the box can move from pos along an axis direction, up to distance: rays from three
    /// points of the leading side, started a skin inside the box; ladder tops count when ladderFloor.</summary>
    private float Cast(Vector3 pos, Vector3 dir, float distance, bool ladderFloor)
    {
        float best = distance, half = size.x / 2f;
        for (int i = -1; i <= 1; i++)
        {
            Vector3 origin = dir.x != 0f
                ? new Vector3(pos.x + dir.x * (half - Skin), pos.y + size.y / 2f + i * (size.y / 2f - 0.05f), pos.z)
                : new Vector3(pos.x + i * (half - 0.05f), dir.y > 0f ? pos.y + size.y - Skin : pos.y + Skin, pos.z);
            RaycastHit hit;
            if (Physics.Raycast(origin, dir, out hit, distance + Skin, solidLayers, QueryTriggerInteraction.Ignore))
                best = Mathf.Min(best, hit.distance - Skin);
            if (ladderFloor && Physics.Raycast(origin, dir, out hit, distance + Skin, climbableLayers, QueryTriggerInteraction.Collide))
                best = Mathf.Min(best, hit.distance - Skin);
        }
        return Mathf.Max(best, 0f);
    }

    /// <summary>Sets the state and raises CharacterAnimationEvent(new, previous); the character starts anew from
    /// it (no velocity, off the ladder).</summary>
    public void ForceSetCharacterState(CharacterState state)
    {
        CharacterState previous = State;
        State = state;
        Velocity = ClimbVelocity = Vector2.zero;
        climbing = false;
        CharacterAnimationEvent?.Invoke(state, previous);
    }

    /// <summary>Sets the mine state and raises CharacterMineAnimationEvent(new, previous).</summary>
    public void ForceSetCharacterMineState(CharacterMineState state)
    {
        CharacterMineState previous = MineState;
        MineState = state;
        CharacterMineAnimationEvent?.Invoke(state, previous);
    }

    /// <summary>The character ignores its input for that many seconds (gravity still pulls).</summary>
    public void Stun(float time) { stunTimeLeft = time; }

    /// <summary>Leaves the platform the character rides on, if it is that one; true if it did.</summary>
    public bool Unparent(Platform platform)
    {
        if (platform == null || transform.parent == null || transform.parent != platform.transform)
            return false;
        transform.parent = null;
        return true;
    }
}
