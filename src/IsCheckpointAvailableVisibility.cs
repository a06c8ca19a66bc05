/*
 * Shows its target only when the checkpoint handler reports a last triggered respawnable
 * checkpoint, re-checked on each service change once that handler is alive.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class IsCheckpointAvailableVisibility : TordeRel.Visibility
{
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), WaitForServiceAlive<LevelCheckpointHandler>());
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint != null);
    }
}
