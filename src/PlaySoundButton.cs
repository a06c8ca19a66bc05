/*
 * Plays the sound named in the Inspector whenever the button is clicked.
 */
using UnityEngine;


    public class PlaySoundButton : CSButton
    {
        [SerializeField]
        private string soundName;

        protected override void OnClicked()
        {
            AudioController.Play(soundName);
        }
    }
