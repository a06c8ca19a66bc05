/*
 * Applies a time scale and a target frame rate chosen by the current level state. When the state
 * manager changes, the first mapping entry for the new state is applied; a state without an entry
 * leaves both settings untouched.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;

using UnityEngine;


public class LevelStatePropertySetter : InitializationBehaviour
{
    public List<LevelStateProperty> stateMapping;

    /// <summary>
    /// This field is static, so every instance shares it. It multiplies each mapped time scale: a
    /// mapped 0.5 with a factor of 2 gives 1.
    /// </summary>
    static float timeScaleFactor = 1.0f;

    LevelStateManager levelStateManager;

    CoroutineEx setFrameRate = null;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out levelStateManager));
    }
	
	protected override void OnServiceChanged ()
    {
        base.OnServiceChanged();
		
        if (HasChanged(levelStateManager))
        {
            LevelStateProperty levelStateProperty = null;
            for (int i = 0; i < stateMapping.Count; i++)
            {
                LevelStateProperty stateProperty = stateMapping[i];
                if (stateProperty.levelState == levelStateManager.State)
                {
                    levelStateProperty = stateProperty;
                    break;
                }
            }

            if (levelStateProperty == null)
            {
                return;
            }

            ApplyProperty(levelStateProperty);
        }
    }

    void ApplyProperty(LevelStateProperty levelStateProperty)
    {
        Time.timeScale = levelStateProperty.timeScale * timeScaleFactor;
        ApplyFrameRate(levelStateProperty);
    }

    void ApplyFrameRate(LevelStateProperty levelStateProperty)
    {
        // Cancels any pending lowering first, so the most recent state decides the rate.
        AbortSetFrameRate();

        int currentFrameRate = Application.targetFrameRate;
        int desiredFrameRate = levelStateProperty.framesPerSecond;

        // Lowering waits for the coroutine, raising applies at once, and equal rates do nothing.
        // For example, from 60, a state asking for 30 switches after three seconds; a state asking
        // for 60 within that time cancels the switch and the rate stays 60.
        if (desiredFrameRate < currentFrameRate)
        {
            setFrameRate = StartCoroutine(SetFrameRate(desiredFrameRate));
        }
        else if (desiredFrameRate > currentFrameRate)
        {
            Application.targetFrameRate = desiredFrameRate;
        }
    }

    public static void SetTimeScaleFactor(float factor)
    {
        timeScaleFactor = factor;
    }

    protected override void OnDestroyEx ()
    {
        AbortSetFrameRate();

        base.OnDestroyEx ();

        // Restores normal speed so that a slowed or paused time scale does not outlive this
        // component.
        Time.timeScale = 1.0f;
    }

    void AbortSetFrameRate()
    {
        if (setFrameRate != null)
        {
            setFrameRate.Stop();
            setFrameRate = null;
        }
    }

    IEnumerable SetFrameRate(int framesPerSecond)
    {
        // Real time is used so the wait still ends when the time scale is zero.
        float time = Time.realtimeSinceStartup;

        while (true)
        {
            if (Time.realtimeSinceStartup > time + 3f)
            {
                break;
            }

            yield return null;
        }

        Application.targetFrameRate = framesPerSecond;

        setFrameRate = null;
    }
}

[System.Serializable]
public class LevelStateProperty
{
    public LevelStateManager.LevelState levelState;
    public float timeScale;
    public int framesPerSecond;
}
