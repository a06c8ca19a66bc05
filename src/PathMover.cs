/*
 * Moves the Rigidbody2D bodies under its children along a Game.Path, driven by ticks from an
 * AnimationTimer. On each tick the time is scaled, shifted by the start offset and by each body's
 * own offset, and passed through the curve. The result is taken as a share of the path length and
 * turned into a world position, and optionally into a rotation. The bodies are gathered after
 * awake and gathered again on a level reset if any were removed through UnregisterFromAnimation.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(AnimationTimer))]
[SerializeWithLevel]
public class PathMover : ASerializeWithLevelBase, ITimedAnimation
{
    public Game.Path path;

    [SerializeFieldWithLevel(0)]
    public AnimationCurve curve;
    [SerializeFieldWithLevel(4)]
    public float speedFactor = 1;
    [SerializeFieldWithLevel(2)]
    [Tooltip("Offset of start time of the animation.")]
    public float StartTimeOffset;
    [SerializeFieldWithLevel(3)]
    public bool AutoRotateBySplineNormal;

    /// <summary>
    /// Holds one entry per animated body, each paired with the start offset of the direct child it
    /// sits under.
    /// </summary>
    List<OffsetAnimation> offsetAnimations = new List<OffsetAnimation>();
    AnimationTimer timer;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref timer));

        foreach (RigidBodyOffset bodyOffset in GetComponentsInChildren<RigidBodyOffset>(true))
        {
            // Each RigidBodyOffset child is waited on in turn so that it is initialized before the
            // bodies are gathered.
            yield return WaitForServiceSync(bodyOffset);
        }
        FindBodies();

        if (offsetAnimations == null || offsetAnimations.Count == 0)
        {
            Debug.LogError("PathMover needs a child with a Rigidbody2D attached!", gameObject);
        }

        timer.OnTick += setTransform;
        // Evaluating at time 0 right after subscribing puts the bodies on their starting path
        // positions straight away.
        setTransform(0);
    }

    public override void OnLevelReset()
    {
        // The list is rebuilt only after a body has been removed, so the bodies that were
        // unregistered are animated again.
        if(bodiesUnregistered)
            FindBodies();

        base.OnLevelReset();
    }

    void FindBodies()
    {
        offsetAnimations.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {

            // Inactive bodies are included, and every body under the same child shares that
            // child's offset.
            List<Rigidbody2D> bodies = transform.GetChild(i).GetComponentsInChildren<Rigidbody2D>(true).ToList();

            if (bodies == null || bodies.Count == 0)
            {
                continue;
            }

            AnimationTimerStartOffset startOffset = transform.GetChild(i).GetComponent<AnimationTimerStartOffset>();
            // A child without an AnimationTimerStartOffset gets an offset of 0.
            bodies.ForEach(x => offsetAnimations.Add(new OffsetAnimation(x, startOffset == null ? 0 : startOffset.offset)));
        }
    }

    public void setTransform(float time)
    {
        if (path == null || offsetAnimations == null || offsetAnimations.Count == 0) return;

        for (int i = 0; i < offsetAnimations.Count; i++)
        {
            OffsetAnimation anim = offsetAnimations[i];
            // For example, with time 2, speedFactor 1.5, StartTimeOffset 0.5 and offset 0, the
            // curve is sampled at 3.5. If it returns 0.25 on a path 40 long, pos is 10.
            float pos = curve.Evaluate(time * speedFactor + StartTimeOffset + anim.offset) * path.lengthOfPath;
            Vector2 newPos = path.PathToWorldPosition(pos);

            if (anim.rb.gameObject.activeInHierarchy)
            {
                // reset moving trail when moving over 1 unit. This should only happen when the object was deactivated.
                if (Vector2.Distance(anim.rb.position, newPos) > 1)
                {
                    anim.rb.position = path.PathToWorldPosition(pos);
                    anim.rb.gameObject.transform.position = anim.rb.position;
                    anim.rb.GetComponentsInChildren<TrailResetter>().ToList().ForEach(x => x.ResetTrail());
                }
                else
                {
                    // For small steps MovePosition is used, so the physics engine moves the body
                    // during the next physics update.
                    anim.rb.MovePosition(path.PathToWorldPosition(pos));
                }
            }
            else
            {
                // An inactive body is placed directly through its transform, because it is not
                // being simulated.
                anim.rb.gameObject.transform.position = path.PathToWorldPosition(pos);
            }

            if (AutoRotateBySplineNormal)
            {
                Vector3 tangent = path.GetNormalOfPathPosition(pos);
                if (anim.rb.gameObject.activeInHierarchy)
                {
                    // The normal is turned into an angle around z, so normal (0,1) gives 0 degrees
                    // and normal (1,0) gives -90 degrees.
                    anim.rb.MoveRotation(Mathf.Rad2Deg * -Mathf.Atan2(tangent.x, tangent.y));
                }
                else
                {
                    anim.rb.transform.localRotation = Quaternion.AngleAxis(Mathf.Rad2Deg * -Mathf.Atan2(tangent.x, tangent.y), Vector3.forward);
                }
            }
        }
    }
    /// <summary>
    /// Marks that the body list no longer matches the children, so the next level reset will gather
    /// the bodies again.
    /// </summary>
    bool bodiesUnregistered = false;
    public void UnregisterFromAnimation(Rigidbody2D rb)
    {
        // Bodies that are not in the list are ignored, and only the first matching entry is
        // removed.
        if (offsetAnimations == null || !offsetAnimations.Exists(x => x.rb == rb))
            return;

        offsetAnimations.Remove(offsetAnimations.First(x => x.rb == rb));
        bodiesUnregistered = true;
    }

    /// <summary>
    /// These getters expose the timing settings through ITimedAnimation.
    /// </summary>
    public AnimationCurve getAnimationCurve()
    {
        return curve;
    }

    public float getAnimationSpeedFactor()
    {
        return speedFactor;
    }

    public float getStartTimeOffset()
    {
        return StartTimeOffset;
    }
}
