/*
 * Starts the level music once the loading manager reports Loaded. Also adds a cheat-GUI entry that
 * shows the current track's name and has a button that stops the track, resets its sequence and
 * plays it again.
 */
using System.Collections;
using TordeRel;


    public class LevelMusic : InitializationBehaviour
    {
        private LoadingManager loadingManager;

        protected override IEnumerable AwakeEx()
        {
            // GetService fills loadingManager by reference, and OnServiceChanged reads its State,
            // so it is awaited here together with the base setup.
            yield return WaitAll(base.AwakeEx(), GetService(ref loadingManager));
        }

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();

            // The IsPlaying check keeps a repeated call from restarting music that is already
            // running.
            if (loadingManager.State ==  LoadingManager.LoadingState.Loaded && !AudioController.IsPlaying("level_music"))
            {
                AudioController.PlayMusic("level_music", 1f);
            }
        }

        [TordeRel.CheatGui.CheatGuiCustomContent]
        TordeRel.CheatGui.Cursor DrawLevelMusic(TordeRel.CheatGui.Cursor cursor)
        {
            UnityEngine.Rect rect;

            rect = cursor.Allocate(TordeRel.CheatGui.CheatGui.buttonHeight);
            UnityEngine.GUI.Label(rect, AudioController.GetAudioItem("level_music").Name);

            rect = cursor.Allocate(TordeRel.CheatGui.CheatGui.buttonHeight);
            // Stop first, then reset the sequence, so that the following Play starts from the
            // reset sequence.
            if (UnityEngine.GUI.Button(rect, "Random Track"))
            {
                AudioController.Stop("level_music");

                AudioController.GetAudioItem("level_music").ResetSequence();

                AudioController.Play("level_music");
            }

            return cursor;
        }
    }
