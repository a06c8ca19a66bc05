/*
 * Starts the menu music once loading is done. When the previous scene was the loading scene, it
 * first turns off the random start position of the first sub-item.
 */
using System.Collections;
using UnityEngine;
using TordeRel;


    public class MenuMusic : InitializationBehaviour
    {
        private LoadingManager loadingManager;
        private SceneState sceneState;

        protected override IEnumerable AwakeEx()
        {
            // OnServiceChanged reads both services, so both are awaited here.
            yield return WaitAll(
                base.AwakeEx(),
                GetService(ref loadingManager),
                GetService(ref sceneState));
        }

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();

            if (loadingManager.State == LoadingManager.LoadingState.Loaded)
            {
                if (sceneState.previousState == SceneState.State.LoadingScene)
                {
                    AudioController.GetAudioItem("menu_music").subItems[0].RandomStartPosition = false;
                }

                // Skipped while the music is already playing, so repeated calls don't restart it.
                if(!AudioController.IsPlaying("menu_music"))
                    AudioController.PlayMusic("menu_music", 1f);
            }
        }
    }
