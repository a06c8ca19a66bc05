/*
 * Keeps a particle system moving while the game is paused: below a time scale of 0.01 it is
 * stepped by unscaled delta time, and otherwise it is restarted if it has stopped.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
    private ParticleSystem pSystem;

    private void Awake()
    {
        pSystem = GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if(pSystem != null && Time.timeScale < 0.01f)
        {
            pSystem.Simulate(Time.unscaledDeltaTime, false, false);
        } 
        else if(pSystem != null && !pSystem.isPlaying)
        {
            pSystem.Play();
        }
    }
}
