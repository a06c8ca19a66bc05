/*
 * Plays the sound named in the Inspector each time the component is enabled, after the base enable
 * step.
 */
using UnityEngine;
using TordeRel;


    public class PlaySound : InitializationBehaviour
    {
        [SerializeField]
        private string soundName;

        protected override void OnEnableEx()
        {
            base.OnEnableEx();
            AudioController.Play(soundName);
        }
    }
