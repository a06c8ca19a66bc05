/*
 * Fades a renderer's material along animation curves whenever a named switch toggles. After its
 * services arrive it copies the shared material, so the fade touches only this renderer, and
 * registers for the switch's events. Each toggle stops any running fade and restarts from time
 * zero with the on or off curve, using unscaled time. The copied material is destroyed with the
 * component.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

public class CableSwitchListener : InitializationBehaviour
{
    private SwitchSystem switchSystem;
    public AnimationCurve switchOnAnimation;
    public AnimationCurve switchOffAnimation;
    private float curTime;
    private CustomCoroutines.CoroutineEx curveAnimationRoutine;
    private float onAnimationDuration;
    private float offAnimationDuration;

    private Material material;

    private Switch listenSwitch;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref switchSystem),
            GetService(ref listenSwitch)
        );

        // Each curve needs at least one key, because Last throws on an empty sequence; the last
        // key's time is the fade length.
        onAnimationDuration = switchOnAnimation.keys.Last().time;
        offAnimationDuration = switchOffAnimation.keys.Last().time;
        
        var renderer = GetComponent<Renderer>();
        material = Object.Instantiate(renderer.sharedMaterial);
        renderer.material = material;

        switchSystem.RegisterOnSwitch(listenSwitch.switchName, OnSwitch);
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        
        Destroy(material);
    }

    protected void OnSwitch(bool on)
    {
        curTime = 0;
        if (curveAnimationRoutine != null)
        { 
            curveAnimationRoutine.Stop();
        }
        
        // Switching mid-fade restarts from zero on the new curve rather than continuing from the
        // current value.
        curveAnimationRoutine = StartCoroutine(on ? onRoutine() : offRoutine());
    }

    private IEnumerable onRoutine()
    {
        while (curTime < onAnimationDuration)
        {
            Fade(switchOnAnimation.Evaluate(curTime));
            curTime += Time.unscaledDeltaTime;
            yield return null;
        }

        // Applies the final key value so the fade ends exactly there, whatever the last frame's
        // time was.
        Fade(switchOnAnimation.keys.Last().value);
        
        curveAnimationRoutine = null;
    }

    private IEnumerable offRoutine()
    {
        while (curTime < offAnimationDuration)
        {
            Fade(switchOffAnimation.Evaluate(curTime));
            curTime += Time.unscaledDeltaTime;
            yield return null;
        }

        Fade(switchOffAnimation.keys.Last().value);
        
        curveAnimationRoutine = null;
    }

    private void Fade(float t)
    {
        // Guards calls that arrive before the copied material exists or after it is destroyed.
        if (material != null)
            material.SetFloat("_FadeValue", t);
    }
}
