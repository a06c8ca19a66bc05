/*
 * Applies a requested time scale while the level is playing. StartTimeScaling only sets a flag.
 * Update then copies timeScale into Time.timeScale and the property-setter factor each frame while
 * the state is Playing. StopTimeScaling, also called on level reset, sets all of them back to 1.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class TimeScaler : LevelStateListeningInitializationBehaviour
{
    private bool timeScaling = false;
    /// <summary>
    /// Can be changed from outside; it only takes effect while scaling is on and the state is
    /// Playing.
    /// </summary>
    public float timeScale = 1;



    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        levelStateManager.StateChanged += LevelStateManager_StateChanged;
    }

    private void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
    {
        if (state == LevelStateManager.LevelState.SpecialAttack)
        {
            // Update is called directly below but only writes values in the Playing state, so the
            // zero factor set for SpecialAttack stays in place.
            LevelStatePropertySetter.SetTimeScaleFactor(0f);
        }
        Update();
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        // Clears the request and puts the time scale and its factor back to normal speed.
        StopTimeScaling();
    }

    public void StartTimeScaling()
    {
        timeScaling = true;
    }

    public void StopTimeScaling()
    {
        timeScaling = false;
        timeScale = 1f;
        Time.timeScale = 1f;
        LevelStatePropertySetter.SetTimeScaleFactor(1f);
    }

    void Update()
    {
        if (timeScaling && levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            Time.timeScale = timeScale;
            LevelStatePropertySetter.SetTimeScaleFactor(timeScale);
        }
    }
}
