/*
 * Drives the player's Mecanim animator from a RaycastCharacterController and switches the
 * character between animated and ragdoll physics. Start subscribes to the controller's state
 * events and caches the child rigidbodies. Each Update pushes velocity, input and timer values to
 * the animator and eases the model's yaw toward a facing that CheckDirection picks from the
 * current state. While the ragdoll is on, Update measures how far the root is flung and waits for
 * it to settle before respawning. Once the ragdoll is off, Update records and reports that
 * distance. LateUpdate applies deferred bone resets and keeps the animator's State parameter in
 * sync.
 */
using System;
using UnityEngine;

public class PlayerMecanimAnimator : MonoBehaviour
{
    public RaycastCharacterController controller;
    public Animator animator;
    public GameObject root;
    /// <summary>
    /// Every Rigidbody under this object, cached once in Start; the two ragdoll toggles walk this
    /// list.
    /// </summary>
    private Component[] boneRig;
    public bool ragdollEnabled { get; private set; }
    /// <summary>
    /// Published from tempDistanceTravelled only while the root is more than 0.5 units from this
    /// transform; it is reported and zeroed on the first Update after the ragdoll turns off.
    /// </summary>
    public float distanceTravelled { get; private set; }

    /// <summary>
    /// Last state received from the controller; LateUpdate copies it back into the animator if they
    /// differ.
    /// </summary>
    private CharacterState currentState;
    /// <summary>
    /// Nothing in this class sets it to true, so the FirstFrame parameter is only ever sent as
    /// false.
    /// </summary>
    private bool isFirstFrame = false;
    /// <summary>
    /// Time since the last state or mine-state event, fed to the animator's Timer parameter.
    /// </summary>
    private float timer;
    /// <summary>
    /// Set by state events and consumed once in the next LateUpdate.
    /// </summary>
    private bool doReset;
    private Quaternion targetRotation;

    /// <summary>
    /// Local position captured in Start; DisableRagdoll restores it.
    /// </summary>
    private Vector3 locPos;

    private float tempDistanceTravelled;
    private Vector3 lastPosition;
    /// <summary>
    /// Vector3.zero is used as the "not yet set" marker; the first ragdoll frame replaces it with
    /// the root's position.
    /// </summary>
    private Vector3 settlePosition = Vector3.zero;
    /// <summary>
    /// Seconds the root has stayed within 0.5 units of settlePosition.
    /// </summary>
    private float settleTime;

    private SimpleHealth playerHealth;

    // Use this for initialization
    void Start()
    {
        controller.CharacterAnimationEvent += CharacterAnimationEvent;
        controller.CharacterMineAnimationEvent += CharacterMineAnimationEvent;
        animator.feetPivotActive = 1f;
        boneRig = GetComponentsInChildren<Rigidbody>();
        locPos = transform.localPosition;

        playerHealth = controller.gameObject.GetComponent<SimpleHealth>();
    }

    // Update is called once per frame
    void Update()
    {
        // Advances by the controller's frame time rather than Time.deltaTime.
        timer += RaycastCharacterController.FrameTime;

        // Parameters are skipped while the animator is disabled, which is always the case during
        // ragdoll.
        if (animator.isActiveAndEnabled)
        {
            animator.SetFloat("VelocityX", controller.Velocity.x);
            animator.SetFloat("VelocityY", controller.Velocity.y);
            animator.SetBool("FirstFrame", isFirstFrame);
            animator.SetFloat("Timer", timer);

            animator.SetFloat("InputX", controller.characterInput.x);
            animator.SetFloat("InputY", controller.characterInput.y);
            animator.SetFloat("ClimbVelocityX", controller.ClimbVelocity.x);
            animator.SetFloat("ClimbVelocityY", controller.ClimbVelocity.y);
            animator.SetFloat("HeadLookY", controller.characterInput.headLookY);
        }



        if (isFirstFrame)
            isFirstFrame = false;


        // Picks targetRotation first, so the rotation below moves toward this frame's target at up
        // to 800 degrees per second.
        CheckDirection();

        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, targetRotation, Time.deltaTime * 800);

        if (ragdollEnabled)
        {
            // Per-frame moves of 0.01 units or less are ignored, so jitter of a resting body does
            // not add up.
            float dist = Vector3.Distance(root.transform.position, lastPosition);
            if(dist > 0.01f)
                tempDistanceTravelled += dist;

            if(Vector3.Distance(root.transform.position, transform.position) > 0.5f)
                distanceTravelled = tempDistanceTravelled;

            if (settlePosition == Vector3.zero)
                settlePosition = root.transform.position;

            // Moving more than 0.5 units restarts the settle clock. The stun lasts dieDelay plus
            // respawnDelay and is renewed on every such move.
            if (Vector3.Distance(root.transform.position, settlePosition) > 0.5f)
            {
                settlePosition = root.transform.position;
                settleTime = 0;

                //To Prevent Death happening to fast after hitting something
                controller.Stun(playerHealth.dieDelay + playerHealth.respawnDelay);
            }
            else
            { 
                settleTime += Time.deltaTime;
                // The root must stay put for longer than dieDelay before the respawn starts;
                // clearing the flag stops this branch from starting it twice.
                if (settleTime > playerHealth.dieDelay)
                {
                    StartCoroutine(playerHealth.Respawn());
                    ragdollEnabled = false;
                }
            }
        }
        else
        {
            if (distanceTravelled > 0)
            {
                // Fires once, on the first non-ragdoll frame after a fling. The leaderboard gets
                // the best distance in hundredths, for example 12.345 is sent as 1234.
                if (distanceTravelled >= 50)
                    CloudOnce.Achievements.MinerFling.Unlock();

                Singleton<PlayerManager>.Instance.playerStats.maxRagdollDistance = Mathf.Max(distanceTravelled, Singleton<PlayerManager>.Instance.playerStats.maxRagdollDistance);
                CloudOnce.Leaderboards.FarthestRagDollFling.SubmitScore((int)(Mathf.Floor(Singleton<PlayerManager>.Instance.playerStats.maxRagdollDistance * 100)));
                distanceTravelled = 0;
            }
            if (tempDistanceTravelled > 0)
            {
                tempDistanceTravelled = 0;
            }

            // Clears the sentinel so the next ragdoll starts settling from its own first position.
            settlePosition = Vector3.zero;
            settleTime = 0;
        }

        // Stored every frame in both modes, so the first ragdoll frame measures from the
        // pre-ragdoll root position.
        lastPosition = root.transform.position;
    }

    void LateUpdate()
    {
        if (doReset)
        {
            // Zeroes the local position of the spine bone's grandparent. Running in LateUpdate
            // applies this after the animator has posed the bones for the frame.
            animator.GetBoneTransform(HumanBodyBones.Spine).parent.parent.localPosition = Vector3.zero;
            doReset = false;
        }

        // Events that arrive while the animator is inactive only update currentState, so the value
        // is written here once the animator is active again.
        if (animator.isActiveAndEnabled && animator.GetInteger("State") != (int)currentState)
            animator.SetInteger("State", (int)currentState);
    }

    public void CharacterAnimationEvent(CharacterState state, CharacterState previousState)
    {
        currentState = state;

        if (animator.isActiveAndEnabled)
        {
            animator.SetInteger("State", (int)state);
            animator.SetInteger("PreviousState", (int)previousState);
        }

        timer = 0;

        // Either condition queues the bone reset for the next LateUpdate.
        if (state == CharacterState.LEDGE_CLIMB_FINISHED)
        {
            doReset = true;
        }

        if(previousState == CharacterState.CLIMB_TOP_OF_LADDER_UP)
        {
            doReset = true;
        }
    }

    public void CharacterMineAnimationEvent(CharacterMineState state, CharacterMineState previousState)
    {
        // Unlike the main state event, this writes to the animator without checking that it is
        // active.
        animator.SetInteger("MineState", (int)state);
        animator.SetInteger("MinePreviousState", (int)previousState);

        timer = 0;
    }

    /// <summary>
    /// Two-step turn state shared across frames: halfway marks that the 180-degree intermediate was
    /// set. The side flags block repeating the turn while the direction stays the same.
    /// </summary>
    bool halfway = false;
    bool allTheWayLeft = false;
    bool allTheWayRight = false;

    /// <summary>
    /// Multiplying by the inverse parent rotation turns each chosen world facing into the local
    /// rotation that Update eases toward.
    /// </summary>
    protected void CheckDirection()
    {
        if (currentState == CharacterState.ROPE_HANGING || currentState == CharacterState.ROPE_CLIMBING)
        {
            allTheWayLeft = false;
            allTheWayRight = false;
            halfway = false;

            // Rope and ladder states face yaw 0 and clear the turn flags, so the next sideways
            // move starts again from the 180-degree step.
            targetRotation = Quaternion.Inverse(transform.parent.rotation) * Quaternion.Euler(0, 0, 0);
        }
        else if (currentState == CharacterState.CLIMBING || currentState == CharacterState.HOLDING || currentState == CharacterState.CLIMB_TOP_OF_LADDER_UP || currentState == CharacterState.CLIMB_TOP_OF_LADDER_DOWN)
        {
            allTheWayLeft = false;
            allTheWayRight = false;
            halfway = false;

            targetRotation = Quaternion.Inverse(transform.parent.rotation) * Quaternion.Euler(0, 0, 0);
        }
        else if (currentState == CharacterState.WALL_SLIDING)
        {
            // When the direction is 0, targetRotation is left as it was.
            if (controller.CurrentDirection > 0)
                targetRotation = Quaternion.Inverse(transform.parent.rotation) * Quaternion.Euler(0, 270, 0);
            else if (controller.CurrentDirection < 0)
                targetRotation = Quaternion.Inverse(transform.parent.rotation) * Quaternion.Euler(0, -270, 0);
        }
        else
        if (controller.CurrentDirection > 0)
        {
            allTheWayRight = false;
            Quaternion rotation = Quaternion.Inverse(transform.parent.rotation);
            rotation.z = 0;

            if (!halfway && !allTheWayLeft)
            {
                targetRotation = rotation * Quaternion.Euler(0, 180, 0);
                halfway = true;
            }
            else
            if (!allTheWayLeft)
            {
                targetRotation = rotation * Quaternion.Euler(0, -270, 0);
                allTheWayLeft = true;
                halfway = false;
            }
        }
        else if (controller.CurrentDirection < 0)
        {
            allTheWayLeft = false;
            Quaternion rotation = Quaternion.Inverse(transform.parent.rotation);
            rotation.z = 0;

            if (!halfway && !allTheWayRight)
            {
                targetRotation = rotation * Quaternion.Euler(0, 180, 0);
                halfway = true;
            }
            else
            if (!allTheWayRight)
            {
                targetRotation = rotation * Quaternion.Euler(0, 270, 0);
                allTheWayRight = true;
                halfway = false;
            }
        }
        else
        {
            
            // Without sideways direction the model faces yaw 180, and the turn flags keep their
            // values.
            Quaternion rotation = Quaternion.Inverse(transform.parent.rotation);
            rotation.z = 0;

            targetRotation = rotation * Quaternion.Euler(0, 180, 0);
        }
    }

    [ContextMenu("Ragdoll Off")]
    public void DisableRagdoll()
    {
        foreach (Rigidbody rb in boneRig)
        {
            // The collider on this object is skipped, so only limb colliders are switched off.
            if (rb.GetComponent<Collider>() && rb.GetComponent<Collider>() != GetComponent<Collider>())
            {
                rb.GetComponent<Collider>().enabled = false;
                rb.isKinematic = true;
                rb.mass = 0.01f;
            }
        }
        ragdollEnabled = false;

        // The animator is re-enabled and both transforms are reset, so animation resumes from the
        // stored pose offsets.
        animator.enabled = true;
        transform.localPosition = locPos;
        root.transform.localPosition = Vector3.zero;
    }

    [ContextMenu("Ragdoll On")]
    public void EnableRagdoll()
    {
        // The animator is switched off first so it stops overriding the bone transforms that
        // physics now drives.
        animator.enabled = false;
        ragdollEnabled = true;

        foreach (Rigidbody rb in boneRig)
        {
            // Unlike DisableRagdoll, this loop does not skip this object's own collider.
            if (rb.GetComponent<Collider>())
                rb.GetComponent<Collider>().enabled = true;
            rb.isKinematic = false;
            rb.mass = 0.5f;

            // Each body gets a random share of a 50-unit push along the facing. A direction of 0
            // pushes left.
            if (controller.CurrentDirection > 0)
                rb.AddForce(new Vector3(50, 0, 0) * UnityEngine.Random.value);
            else
                rb.AddForce(new Vector3(-50, 0, 0) * UnityEngine.Random.value);
        }
    }
}
