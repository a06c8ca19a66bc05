/*
 * When enabled, picks one win-screen sound, based on the special trophy's unlock state and on
 * whether it was gathered in this level.
 */
using System.Collections;
using TordeRel;


    public class PlayWinScreenSound : InitializationBehaviour
    {
        private IBinding<LevelTargetInfo> levelInfoBinding;

        protected override IEnumerable AwakeEx()
        {
            yield return WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding));
        }

        protected override void OnEnableEx()
        {
            base.OnEnableEx();

            LevelTargetInfo levelInfo = levelInfoBinding.Data;
            ATrophy specialTrophy = levelInfo.GetTrophyBinding(4);

            // The checks run in order. Unlocked, not held at start and collected now gives the
            // special sound. Unlocked, not held at start and already unlocked at start gives
            // cheers only. Anything else gives the plain sound.
            if (levelInfo.IsSpecialTrophyUnlocked() && !specialTrophy.alreadyGatheredOnLevelstart && levelInfo.IsLevelTrophyCollected(specialTrophy.Id))
            {
                AudioController.Play("winscreen_getspecialtrophy");
            }
            else if (levelInfo.IsSpecialTrophyUnlocked() && !specialTrophy.alreadyGatheredOnLevelstart && levelInfo.WasSpecialTrophyUnlockedOnLevelstart())
            {
                AudioController.Play("winscreen_show_cheersonly");
            }
            else
            {
                AudioController.Play("winscreen_show");
            }
        }
    }
