/*
 * Drives a float time value forward or backward on fixed steps and passes it to OnTick listeners,
 * so subscribers can sample animations at that time. Level-state overrides start, stop and reset
 * it. At awake, controller components in the child hierarchy register themselves with it. On each
 * checkpoint trigger the time, running and reverse flags are snapshotted, and a reset from
 * checkpoint restores them and fires a zero-length tick so listeners resync.
 */
using TordeRel;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
[SerializeWithLevel]
public class AnimationTimer : ASerializeWithLevelBase
{
    [SerializeFieldWithLevel(0)]
    public bool AutoStart = true;
    [SerializeFieldWithLevel(1)]
    public bool useUnscaledFixedDeltaTime;

    [NonSerialized]
    public Action<float> OnTick;

    [NonSerialized]
    public float curTime;

    //CP Stats for Level-Respawn
    float curTimeCP;
    bool runningCP, reverseTimeCP;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        RegisterOnIExternalAnimationTimerControllers(transform);
        LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
    }

    private void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
    {
        this.curTimeCP = this.curTime;
        this.runningCP = this.running;
        this.reverseTimeCP = this.reverseTime;
    }

    public override void OnLevelResetFromCheckpoint()
    {
        this.curTime = curTimeCP;
        this.running = runningCP;
        this.reverseTime = reverseTimeCP;
        MakeTick(0);
    }

    private void RegisterOnIExternalAnimationTimerControllers(Transform curTransform)
    {
        for (int i = 0; i < curTransform.childCount; i++)
        {
            Transform child = curTransform.GetChild(i);
            // A child carrying its own AnimationTimer is skipped together with its whole subtree,
            // because continue also skips the recursive call below; controllers under it are left
            // to that nested timer.
            if (child.GetComponent<AnimationTimer>() != null) continue;
            var controllers = child.GetComponents<IExternalAnimationTimerController>();
            if (controllers != null && controllers.Length > 0)
            {
                controllers.ToList().ForEach((x)=>x.RegisterAnimationTimer(this));
            }
            RegisterOnIExternalAnimationTimerControllers(child);
        }
    }

    void FixedUpdate()
    {
        // && binds tighter than ||, so this ticks when the level is Playing and the timer runs, or
        // on every fixed step whenever useUnscaledFixedDeltaTime is set, whatever the state or
        // running flag.
        if (SingletonInitializationBehaviour<LevelStateManager>.instance.State == LevelStateManager.LevelState.Playing && running || useUnscaledFixedDeltaTime)
        {
            MakeTick(Time.fixedDeltaTime * (reverseTime ? -1 : 1));
        }
    }

    void MakeTick(float delta)
    {
        curTime += delta;
        // Time never goes below zero. Example: fixedDeltaTime 0.02 and curTime 0.01 while
        // reversing give -0.01, which is clamped to 0, so the reverse run ends and the timer
        // stops.
        curTime = Mathf.Max(curTime, 0);
        if (curTime == 0 && reverseTime)
        {
            reverseTime = false;
            StopAnim();
        }
        if (OnTick != null) OnTick(curTime);
    }

    public void ResumeAnim()
    {
        running = true;
    }

    public void StartAnim()
    {
        if (reverseTime) reverseTime = false; // if it was reverding you are screwed ._.
        running = true;
    }

    public void StopAnim()
    {
        if (running)
        {
            if (levelStateManager.State == LevelStateManager.LevelState.Playing && reverseTime && curTime > 0) return;// if it was the reverse portion of the clip its important it is finished;
            running = false;
        }
    }

    public void ResetAnim()
    {
        // Timers with useUnscaledFixedDeltaTime keep their time and running flag across level
        // resets.
        if (useUnscaledFixedDeltaTime) return;
        running = false;
        curTime = 0;
        MakeTick(0);
    }

    bool running, reverseTime;

    public void ReverseAnim()
    {
        // Reversing from zero would have nothing to rewind, so the call is ignored.
        if (curTime > 0)
        {
            reverseTime = true;
            running = true;
        }
    }

    public override void OnLevelStartOrResume()
    {
        if (AutoStart) running = true;
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        ResetAnim();
    }

    public override void OnCharacterDies()
    {
        base.OnCharacterDies();
        StopAnim();
    }

    public override void OnCharacterReachesFinish()
    {
        base.OnCharacterReachesFinish();
        StopAnim();
    }
}
