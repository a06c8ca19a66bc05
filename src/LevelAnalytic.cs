/*
 * Connects level play to the five per-level analytic trackers. After resolving them as services,
 * it stores their bindings in static fields so the static helpers called from gameplay can forward
 * jumps, shots, jelly pickups and travel to them. It also seeds the jelly total from the level
 * info. Level resets clear or restore every tracker, Update adds frame time while playing, and
 * PassCheckpoint snapshots all five and records the time for a numbered checkpoint.
 */
using TordeRel;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class LevelAnalytic : LevelStateListeningInitializationBehaviour
{
    private static StringBuilder sb;

    /// <summary>
    /// Keyed by checkpoint id, with values in milliseconds rounded down to a multiple of 10. The
    /// field is static, so it is shared across instances and cleared on each full level reset.
    /// </summary>
    static Dictionary<int, long> checkpointTimes = new Dictionary<int, long>();

    public static Dictionary<int, long> CheckpointTimes { get { return checkpointTimes; } }

    IBinding<LevelTargetInfo> levelInfoBinding;

    /// <summary>
    /// These are static and are cleared on destroy. The static helpers below dereference them, so
    /// they work only after an instance has finished AwakeEx and before it is destroyed.
    /// </summary>
    public static IBinding<JelliesAnalytic> jellyAnalyticBinding;
    public static IBinding<TimeAnalytic> timeAnalyticBinding;
    public static IBinding<JumpAnalytic> jumpAnalyticBinding;
    public static IBinding<BarrelAnalytic> barrelAnalyticBinding;
    public static IBinding<TravelAnalytic> travelAnalyticBinding;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out levelInfoBinding),
            GetService(out jellyAnalyticBinding),
            GetService(out timeAnalyticBinding),
            GetService(out jumpAnalyticBinding),
            GetService(out barrelAnalyticBinding),
            GetService(out travelAnalyticBinding)
        );
        jellyAnalyticBinding.Data.JelliesInLevel = levelInfoBinding.Data.lums;
    }

    protected override void OnDestroyEx()
    {
        jellyAnalyticBinding = null;
        timeAnalyticBinding = null;
        jumpAnalyticBinding = null;
        barrelAnalyticBinding = null;
        travelAnalyticBinding = null;
        base.OnDestroyEx();
    }

    public override void OnCharacterReachesFinish()
    {
        base.OnCharacterReachesFinish();
        Debug.Log("Level finished! Adding " + jellyAnalyticBinding.Data.GetJelliesCount() + " Lums to profile!");
        // Id -1 snapshots every tracker at the finish without adding a checkpoint time.
        PassCheckpoint(-1);
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        jellyAnalyticBinding.Data.ResetJellies(false);
        jumpAnalyticBinding.Data.ResetJumps(false);
        timeAnalyticBinding.Data.ResetTime(false);
        barrelAnalyticBinding.Data.ResetShoots(false);
        travelAnalyticBinding.Data.ResetTravelData(false);
        checkpointTimes.Clear();
        timeAnalyticBinding.Data.lastStartBestTime = levelInfoBinding.Data.GetBestTime(LevelTargetInfo.BestTimeType.Normal);
        timeAnalyticBinding.Data.lastStartSpecialBestTime = levelInfoBinding.Data.GetBestTime(LevelTargetInfo.BestTimeType.SpecialTrophy);
    }
    public override void OnLevelResetFromCheckpoint()
    {
        jellyAnalyticBinding.Data.ResetJellies(true);
        jumpAnalyticBinding.Data.ResetJumps(true);
        timeAnalyticBinding.Data.ResetTime(true);
        barrelAnalyticBinding.Data.ResetShoots(true);
        travelAnalyticBinding.Data.ResetTravelData(true);
    }

    private void Update()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            // deltaTime in seconds becomes whole milliseconds by truncation: a 0.0166 s frame adds
            // 16 ms, and the fraction is dropped each frame.
            timeAnalyticBinding.Data.AddMS((int)(Time.deltaTime*1000.0f));
        }
    }

    public static void CollectJelly(Jelly jelly)
    {
        LevelAnalytic.jellyAnalyticBinding.Data.CollectJelly(jelly);
    }
    public static void Jump()
    {
        LevelAnalytic.jumpAnalyticBinding.Data.Jump();
    }
    public static void BarrelShoot()
    {
        LevelAnalytic.barrelAnalyticBinding.Data.Shoot();
    }
    public static void DeltaTravelled(float dTravelled)
    {
        LevelAnalytic.travelAnalyticBinding.Data.AddTravelDistance(dTravelled);
    }
    public static void DeltaAirTimeMS(long dAirTime)
    {
        LevelAnalytic.travelAnalyticBinding.Data.AddAirTime(dAirTime);
    }

    public static void PassCheckpoint(int id)
    {
        LevelAnalytic.jellyAnalyticBinding.Data.Checkpoint();
        LevelAnalytic.timeAnalyticBinding.Data.Checkpoint();
        LevelAnalytic.jumpAnalyticBinding.Data.Checkpoint();
        LevelAnalytic.barrelAnalyticBinding.Data.Checkpoint();
        LevelAnalytic.travelAnalyticBinding.Data.Checkpoint();
        int checkpointTime = timeAnalyticBinding.Data.TimeThisRoundMS;

        // Integer division truncates to 10 ms steps, so 12347 ms is stored as 12340.
        // Dictionary.Add throws if the same id is passed twice before the next full reset.
        if (id != -1)
            checkpointTimes.Add(id, (checkpointTime / 10) * 10);
        
    }
}
