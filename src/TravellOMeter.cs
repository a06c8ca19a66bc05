/*
 * Each frame while Playing, reports the distance moved in the XY plane since the last frame. It
 * also reports air time in milliseconds while the character physics has no connection. A level
 * reset sets the last position to the current one.
 */
using TordeRel;
using TordeRel.Math;
using System.Collections;
using UnityEngine;

public class TravellOMeter : LevelStateListeningInitializationBehaviour
{

    private Vector2 curpos;
    private Vector2 lastpos;
    private CharacterPhysics charPhysics;
    private bool inAir = false;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), this.GetService(ref charPhysics));
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        // Starting lastpos at the current position stops the first frame after a reset from
        // reporting the distance jumped by the reset itself.
        curpos = Vector3Helper.XY(transform.position);
        lastpos = curpos;
        inAir = false;
    }

    void Update()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            curpos = Vector3Helper.XY(transform.position);
            LevelAnalytic.DeltaTravelled(Vector2.Distance(curpos, lastpos));
            lastpos = curpos;
            if (!charPhysics.ConnectedTo.HasValue)
            {
                // The first unconnected frame only sets the flag, so air time is counted from the
                // next frame on.
                if (!inAir)
                {
                    inAir = true;
                }
                else
                {
                    // The cast cuts off the fraction, so a 0.0166 s frame reports 16 ms.
                    LevelAnalytic.DeltaAirTimeMS((long)(Time.deltaTime * 1000));
                }
            }
            else
            {
                inAir = false;
            }
        }
    }
}
