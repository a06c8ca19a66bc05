/*
 * Picks the win screen's annotation key for the selected level: it urges another try only when the
 * special trophy is unlocked, all three regular trophies were already held at level start, and the
 * special one is neither held nor reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinScreenAnnotationText : LocalizedText {
    private TargetProfile targetProfile;
    private TargetManager targetManager;
    private ATrophy trophy1;
    private ATrophy trophy2;
    private ATrophy trophy3;
    private ATrophy specialTrophy;
    private LevelTargetInfo levelInfo;

    protected override IEnumerable AwakeEx() {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out targetProfile),
            GetService(out targetManager)
        );
        // The selected target must be a LevelTargetInfo; otherwise the cast gives null and the
        // next line throws.
        levelInfo = targetManager.SelectedTarget as LevelTargetInfo;
        trophy1 = levelInfo.GetTrophyBinding(1);
        trophy2 = levelInfo.GetTrophyBinding(2);
        trophy3 = levelInfo.GetTrophyBinding(3);
        // Binding 4 is the special trophy; 1 to 3 are the regular ones read in GetKey.
        specialTrophy = levelInfo.GetTrophyBinding(4);
    }

    /// <summary>
    /// Returns a localization key; the LocalizedText base resolves it.
    /// </summary>
    protected override string GetKey() {
        bool alreadyGoldTrophies = trophy1.alreadyGatheredOnLevelstart &&
            trophy2.alreadyGatheredOnLevelstart &&
            trophy3.alreadyGatheredOnLevelstart;
        // Every other case, including a first gold run or special trophy reached, gets
        // LC_Fantastic.
        if (targetProfile.IsSpecialTrophyUnlocked(levelInfo) &&
            alreadyGoldTrophies &&
            !specialTrophy.alreadyGatheredOnLevelstart &&
            !specialTrophy.GetTrophyGoalReached()
        ) {
            return "LC_TryAgain";
        }

        return "LC_Fantastic";
    }
}
