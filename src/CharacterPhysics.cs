/*
 * Turns a circular character's contacts and jump input into gameplay events, with tuned rules
 * rather than plain physics. Collision callbacks record the latest contact in lastCollision, add
 * overlap samples to squashingPoints and raise OnCollisionEnterOrStay. The next FixedUpdate uses
 * those samples to decide on squashing, then clears them, and also checks for hard impacts and
 * falling. Update reads jump input and passes it to EvaluateInput, which jumps from the current
 * connection, from a nearby surface found by circle casts, or buffers the press briefly. LoadData
 * must have cached the rigidbody and collider before any of this runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using System;
using UnityEngine.EventSystems;
using System.Linq;
using TordeRel.Math; 

/// <summary>
/// One contact sample: the contact point pushed back by the overlap on each side of the normal, and
/// twice the overlap as squashDistance.
/// </summary>
public struct SquashingVec
{
    public Vector2 collCollisionPoint;
    public Vector2 otherCollisionPoint;
    public Vector2 collisionNormal;
    public float squashDistance;

    public SquashingVec(Vector2 collCollisionPoint, Vector2 otherCollisionPoint, Vector2 collisionNormal, float squashDistance)
    {
        this.collCollisionPoint = collCollisionPoint;
        this.otherCollisionPoint = otherCollisionPoint;
        this.collisionNormal = collisionNormal;
        this.squashDistance = squashDistance;
    }
}

/// <summary>
/// Handles all physics on character.
/// Since the character isn't just some abstract physical object beeing accelerated, whacked around and so on per physical formulas.
/// The physics behaviour of the character mostly needs to be carefully tuned to feel properly in gameplay.
/// </summary>
public class CharacterPhysics : LevelStateListeningInitializationBehaviour
{
    /// <summary>
    /// Layer indices are resolved by name in Awake and are static, so every instance shares them; a
    /// missing layer name gives -1.
    /// </summary>
    public static int slideWallLayer;
    public static int slideWallLayer1;
    public static int slideWallLayer2;
    public static int normalLayer;
    public static int normalLayer1;
    public static int normalLayer2;
    public static int levelObjectSurfaceLayer;
    static int stickyLayer;
    static int barrelLayer;

    public LayerMask circleCastColliderMask;
    public LayerMask levelObjectSurfaceColliderMask;

    public Action<CollisionInfo> OnCollisionEnterOrStay;
    public Action<bool> OnCollisionExited;
    public Action OnJump;
    public Action<CollisionInfo, float> OnHardImpact;
    
    public Action<List<SquashingVec>> OnCharacterSquashing;

    public Vector2 previousVelocity = Vector2.zero;
    public Rigidbody2D RigidBody2D { get; private set; }
    public CircleCollider2D characterCollider { get; private set; }
    public Renderer CharacterRenderer { get; private set; }

    /// <summary>
    /// ConnectedTo as it was at the end of the previous FixedUpdate, used to detect that the
    /// character stayed on the same sticky collider.
    /// </summary>
    CollisionInfo? lastFixedFrameConnectedTo = null;

    public CollisionInfo? connectedTo;
    /// <summary>
    /// Writing through this property calls SetChanged so listeners are notified; writing the public
    /// connectedTo field directly does not.
    /// </summary>
    public CollisionInfo? ConnectedTo
    {
        get
        {
            return connectedTo;
        }
        private set
        {
            connectedTo = value;
            SetChanged();
        }
    }

    public ForceMode2D jumpForceMode = ForceMode2D.Impulse;
    public float initialJumpForce = 10f;

    public float fallingYVelocityThreshold = -2f;

    public float hardImpactThreshold = 1.2f;

    public float jumpBufferWindow = 0.1f;

    /// <summary>
    /// True when the last jump came from a surface found by FindValidJumpPoint rather than from an
    /// existing connection.
    /// </summary>
    public bool noContactJump { get; private set; }

    bool jumpInputGiven;
    bool jumpBuffered;
    /// <summary>
    /// Seconds since a buffered press; Update only advances it while jumpBuffered is set.
    /// </summary>
    float currentJumpBufferWindow;
    /// <summary>
    /// A fall must last this many FixedUpdate steps before the Falling state is set; with 10, the
    /// 11th consecutive falling step sets it.
    /// </summary>
    int fallingFrameDelay = 10;
    int fallingFrames = 0;

    public bool squashing = false;
    /// <summary>
    /// Filled by collision callbacks and cleared at every FixedUpdate, so it only holds samples
    /// from one physics step.
    /// </summary>
    public List<SquashingVec> squashingPoints = new List<SquashingVec>(12);

    CollisionInfo lastCollision;

    /// <summary>
    /// With checkCollisionLayer, a contact on the level-object surface layer gets its layer from a
    /// ray along the reversed normal, radius + 0.15 long; if that ray misses, colliderLayer keeps
    /// its previous value.
    /// </summary>
    void SetLastCollision(Vector3 position, Vector3 normal, Rigidbody2D incomingBody, Collider2D incomingCollider, bool checkCollisionLayer = true)
    {
        lastCollision.position = position;
        lastCollision.normal = normal;
        lastCollision.incomingBody = incomingBody;
        lastCollision.incomingCollider = incomingCollider;

        if (checkCollisionLayer)
        {
            if (lastCollision.incomingCollider.gameObject.layer == levelObjectSurfaceLayer)
            {
                if (Physics2D.RaycastNonAlloc(RigidBody2D.position, -lastCollision.normal, hit, characterCollider.radius + 0.15f, levelObjectSurfaceColliderMask) != 0)
                {
                    lastCollision.colliderLayer = hit[0].collider.gameObject.layer;
                }
            }
            else
            {
                lastCollision.colliderLayer = lastCollision.incomingCollider.gameObject.layer;
            }
        }
    }

    /// <summary>
    /// Casts from the body centre toward the first contact point and, on a hit, uses the ray's
    /// normal and collider instead of the contact's own normal.
    /// </summary>
    void SetLastCollision(Collision2D collision)
    {
        if (Physics2D.RaycastNonAlloc(RigidBody2D.position, collision.contacts[0].point - RigidBody2D.position, hit, characterCollider.radius + 0.15f, levelObjectSurfaceColliderMask) != 0)
        {
            if (hit[0].collider is EdgeCollider2D)
            {
                // For edge colliders the hit normal is rotated by the hit rigidbody's rotation.
                hit[0].normal = Quaternion.Euler(0f, 0f, hit[0].rigidbody.rotation) * hit[0].normal;
            }

            // The layer check is skipped here because the layer is taken below from the ray hit
            // that was already made.
            SetLastCollision(collision.contacts[0].point, hit[0].normal, collision.rigidbody, collision.contacts[0].collider, false);

            if (lastCollision.incomingCollider.gameObject.layer == levelObjectSurfaceLayer)
            {
                lastCollision.colliderLayer = hit[0].collider.gameObject.layer;
            }
            else
            {
                lastCollision.colliderLayer = lastCollision.incomingCollider.gameObject.layer;
            }
            
        }
        else 
        {
            // Fallback when the ray finds nothing: the contact normal is used and the layer is
            // resolved by SetLastCollision itself.
            SetLastCollision(collision.contacts[0].point, collision.contacts[0].normal, collision.rigidbody, collision.contacts[0].collider, true);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        stickyLayer = LayerMask.NameToLayer("Sticky");
        slideWallLayer = LayerMask.NameToLayer("SlideWall");
        slideWallLayer1 = LayerMask.NameToLayer("SlideWall+1");
        slideWallLayer2 = LayerMask.NameToLayer("SlideWall+2");
        normalLayer = LayerMask.NameToLayer("Normal");
        normalLayer1 = LayerMask.NameToLayer("Normal+1");
        normalLayer2 = LayerMask.NameToLayer("Normal+2");
        barrelLayer = LayerMask.NameToLayer("Barrel");
        levelObjectSurfaceLayer = LayerMask.NameToLayer("LevelObjectSurface");
    }

    protected override IEnumerable AwakeEx()
    {
        // Components are cached only after base initialization has finished.
        yield return base.AwakeEx();
        LoadData();
    }

    public void LoadData()
    {
        // The rigidbody and circle collider must be on this GameObject; the renderer can be on it
        // or on a child.
        RigidBody2D = GetComponent<Rigidbody2D>();
        characterCollider = GetComponent<CircleCollider2D>();
        CharacterRenderer = GetComponentInChildren<Renderer>();
    }

    public void ResetConnectedTo()
    {
        ConnectedTo = null;
    }

    public bool TryConnectToNewCollider(CollisionInfo collision)
    {
        // Accepts when nothing is connected. When not squashing, it also accepts a lower layer
        // index than the current one, or the same collider reported on a different layer. Example:
        // connected on layer 12, a contact on layer 10 replaces it.
        if (connectedTo == null || ((collision.colliderLayer < connectedTo.Value.colliderLayer && !squashing) || (collision.incomingCollider == connectedTo.Value.incomingCollider && collision.colliderLayer != connectedTo.Value.colliderLayer && !squashing)))
        {
            // The old connection is reported as exited before it is replaced.
            OnCollisionExited(true);
            ConnectedTo = collision;
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void OnLevelReset()
    {
        squashingPoints.Clear();

        if (OnCollisionExited != null)
        {
            OnCollisionExited(true);
        }

        base.OnLevelReset();
        previousVelocity = Vector2.zero;
    }

    List<RaycastResult> raycastHits = new List<RaycastResult>();

    /// <summary>
    /// Input is only read while playing; the buffer timer only runs while a press is buffered.
    /// </summary>
    void Update()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            jumpInputGiven = JumpPressed();
            if (jumpBuffered)
            {
                currentJumpBufferWindow += Time.deltaTime;
            }
            EvaluateInput();
        }
    }

    bool JumpPressed()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            return true;
        }
        // if touch began
        if ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            var ped = new PointerEventData(EventSystem.current);
            ped.position = Input.GetMouseButtonDown(0) ? Input.mousePosition.XY(): Input.touches[0].position;
            raycastHits.Clear();
            EventSystem.current.RaycastAll(ped, raycastHits);

            return raycastHits.Count == 0;
        }
        else
        {
            return false;
        }
    }

    public void EvaluateInput()
    {
        if (connectedTo != null)
        {
            // A buffered press is used up on the first evaluation after connecting. Example: with
            // a 0.1 window, a press 0.08 s before contact jumps, one 0.15 s before does not.
            if (jumpBuffered)
            {
                jumpBuffered = false;
                if (currentJumpBufferWindow <= jumpBufferWindow)
                {
                    noContactJump = false;
                    Jump();
                }
            }
            else if(jumpInputGiven)
            {
               noContactJump = false;
               Jump();
            }
        }
        else 
        {
            // Without a connection the press first tries a nearby surface; failing that it is
            // buffered and the timer restarts at zero.
            if (jumpInputGiven)
            {
                if(FindValidJumpPoint())
                {
                    noContactJump = true;
                    Jump();
                }
                else
                {
                    jumpBuffered = true;
                    currentJumpBufferWindow = 0;
                }
                
            }
        }
        
    }

    bool FindValidJumpPoint()
    {
        bool validJumpPointFound = false;
        // Overlap tests at the current position, with radius + 0.01 up to radius + 0.10 in ten
        // steps, so the nearest surface is found first.
        for (int i = 0; i < 10; i++)
        {
            RaycastHit2D hit2DTest = Physics2D.CircleCast(transform.position, characterCollider.radius + (i + 1) * 0.01f, Vector2.zero, 0, circleCastColliderMask);
            if (hit2DTest.collider != null)
            {
                validJumpPointFound = true;

                // The found surface goes through the same recording and event path as a real
                // collision before the jump.
                SetLastCollision(hit2DTest.point, hit2DTest.normal, hit2DTest.rigidbody, hit2DTest.collider);

                OnCollisionEnterOrStay(lastCollision);
                break;
            }
        }
        return validJumpPointFound;
    }

    /// <summary>
    /// Single-entry buffer shared by the RaycastNonAlloc calls, so only the first hit is ever read.
    /// </summary>
    RaycastHit2D[] hit = new RaycastHit2D[1];

    void FixedUpdate()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            if (ConnectedTo != null)
            {
                // A connection to an object that was deactivated is dropped here.
                if (!ConnectedTo.Value.incomingCollider.gameObject.activeInHierarchy)
                {
                    OnCollisionExited(true);
                }

            }

            #region squashing

            // At least two contacts are needed. Example: two contacts with overlap 0.006 give
            // 0.012 each, total 0.024 > 0.02, so squashing starts. Leaving the state sends null
            // once.
            if (squashingPoints.Count > 1)
            {
                float totalSquashDist = squashingPoints.Sum(x => x.squashDistance);

                if (totalSquashDist > 0.02f)
                {
                    squashing = true;
                    OnCharacterSquashing(squashingPoints);
                }
                else if (squashing)
                {
                    squashing = false;
                    OnCharacterSquashing(null);
                }
            }
            else if (squashing)
            {
                squashing = false;
                OnCharacterSquashing(null);
            }

            squashingPoints.Clear();

            #endregion squashing

            #region hard impact
            if (!squashing)
            {
                // Speed lost since the last step, e.g. 5 down to 3.5 gives 1.5, above the 1.2
                // threshold. It is not reported while still on the same sticky collider as in the
                // previous step.
                float deltaVel = previousVelocity.magnitude - RigidBody2D.velocity.magnitude;

                bool movingPlatformGroundingFarme = ConnectedTo != null && lastFixedFrameConnectedTo != null && ConnectedTo.Value.colliderLayer == stickyLayer && lastFixedFrameConnectedTo.Value.incomingCollider == ConnectedTo.Value.incomingCollider;

                if (deltaVel > hardImpactThreshold && !squashing && !movingPlatformGroundingFarme)
                {
                    if (OnHardImpact != null)
                    {
                        OnHardImpact(lastCollision, deltaVel);
                    }
                }
            }

            #endregion hard impact

            #region falling
            // Stored only after the impact check, so the next step compares against this step's
            // velocity.
            previousVelocity = RigidBody2D.velocity;

            //not connected and falling too fast -> falling animation
            if (ConnectedTo == null && previousVelocity.y < fallingYVelocityThreshold)
            {
                if (fallingFrames < fallingFrameDelay)
                {
                    fallingFrames++;
                }
                else
                {
                    CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Falling;
                }
            }
            else
            {
                fallingFrames = 0;
            }
            #endregion
            lastFixedFrameConnectedTo = ConnectedTo;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Enter is handled exactly like stay.
        OnCollisionStay2D(coll);
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing && coll.enabled)
        {
            //ignore collisions with level objects right after jump, there would be ignored some frames
            if (levelObjectSurfaceColliderMask.value == (levelObjectSurfaceColliderMask.value | (1 << coll.gameObject.layer)) && Time.frameCount <= lastJumpFrameCount + 1)
            {
                return;
            }

            #region squashing

            if (OnCharacterSquashing != null)
            {
                // Overlap is the radius minus the contact's distance from the centre in local
                // space. Example: radius 0.5 and contact at 0.49 give overlap 0.01, squashDistance
                // 0.02.
                float overlap = characterCollider.radius - transform.InverseTransformPoint(coll.contacts[0].point).magnitude;//if overlap = 0 then collider touches perfectly everywhere

                Vector2 collCollisionPoint = coll.contacts[0].point - (coll.contacts[0].normal * overlap);// vector will be shortened because of overlap
                Vector2 otherCollisionPoint = coll.contacts[0].point + (coll.contacts[0].normal * overlap);//vector length should be 2* radius because both colliders have the same radius

                squashingPoints.Add(new SquashingVec(collCollisionPoint, otherCollisionPoint, coll.contacts[0].normal, overlap * 2));
            }
            #endregion squashing

            // While connected to a barrel, other contacts neither update lastCollision nor raise
            // events.
            if (connectedTo == null || connectedTo.Value.colliderLayer != barrelLayer)
            {
                SetLastCollision(coll);
                OnCollisionEnterOrStay(lastCollision);
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            if(connectedTo != null)
            {
                // Only leaving the connected collider is reported, with false, where the other
                // exit paths pass true.
                if (connectedTo.Value.incomingCollider == coll.collider)
                {
                    OnCollisionExited(false);
                }
            }

        }
    }

    public static Vector2 jumpVector = Vector2.zero;

    int lastJumpFrameCount = -1;

    void Jump()
    {
        // No jump while squashing; the press is not cleared and stays pending.
        if (squashing)
        {
            return;
        }

        jumpBuffered = false;
        jumpInputGiven = false;
        // Recorded so OnCollisionStay2D can ignore level-object contacts just after the jump.
        lastJumpFrameCount = Time.frameCount;
        if (OnJump != null)
        {
            OnJump();
        }

        CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Jumped;
    }
}
