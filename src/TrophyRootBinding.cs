/*
 * Exposes one trophy of the bound level as an ATrophy binding, picked by trophyId, and answers
 * queries about that trophy's collected state and prefab. Startup waits for its base, then for
 * TargetManager to be alive, and only then resolves the level binding and TrophyManager.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class TrophyRootBinding : RootBinding<ATrophy>
{
    IBinding<LevelTargetInfo> levelBinding;
    TrophyManager manager;

    [Range(1, 4)]
    public int trophyId = 1;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx());
        yield return base.WaitForServiceAlive<TargetManager>();
        yield return WaitAll(GetService(out levelBinding), GetService(out manager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(levelBinding) && levelBinding.Data != null)
        {            
            SetImmediate(levelBinding.Data.GetTrophyBinding(trophyId));              
        }
    }

    public bool isTrophyAlreadyCollected()
    {
        return levelBinding.Data.IsLevelTrophyCollected(trophyId);
    }

    public GameObject getTrophyPrefab(bool gathered)
    {
        // Relies on Data having been set by OnServiceChanged.
        return manager.getTrophyPrefab(Data.getTrophyType(), gathered);
    }
}
