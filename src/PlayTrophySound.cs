/*
 * When enabled, plays the "get" sound for a trophy collected during this level and the "show"
 * sound otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;


    public class PlayTrophySound : InitializationBehaviour
    {
        private IBinding<LevelTargetInfo> levelInfoBinding;

        private IBinding<ATrophy> trophyBinding;

        protected override IEnumerable AwakeEx()
        {
            // OnEnableEx reads both bindings, so both are awaited here.
            yield return WaitAll(
                base.AwakeEx(),
                GetService(ref levelInfoBinding),
                GetService(ref trophyBinding));
        }

        protected override void OnEnableEx()
        {
            base.OnEnableEx();

            LevelTargetInfo levelInfo = levelInfoBinding.Data;
            ATrophy trophy = trophyBinding.Data;

            // A trophy already held at level start counts as shown, not gained, even if it is
            // collected now.
            if (!trophy.alreadyGatheredOnLevelstart && levelInfo.IsLevelTrophyCollected(trophy.Id))
            {
                AudioController.Play("winscreen_gettrophy");
            }
            else
            {
                AudioController.Play("winscreen_showtrophy");
            }
        }
    }
