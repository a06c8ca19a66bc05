/*
 * Builds the trophy stat widgets for the selected level: one widget for the special trophy, or
 * three for the regular trophies, each made from the prefab matching that trophy's type. It
 * rebuilds only when the level name changes or the special-trophy state flips, and every rebuild
 * destroys the previous widgets first.
 */
using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrophyStatsCreator : InitializationBehaviour
{
    /// <summary>
    /// For each trophy, the first entry with a matching type is used; First throws if no entry
    /// matches.
    /// </summary>
    public List<TrophyStatsTrophyTarget> trophyPrefabs;
    IBinding<LevelTargetInfo> selectedLevelbinding;
    List<GameObject> createdPrefabs = new List<GameObject>();

    /// <summary>
    /// Index 0 to 2 hold regular trophies 1 to 3, and index 3 holds the special trophy.
    /// </summary>
    public GameObject[] trophyStatsParents;

    bool? specialTrophy;
    string levelName;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out selectedLevelbinding));
    }


    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // A null level keeps the trophies of the last one.
        if (HasChanged(selectedLevelbinding) && selectedLevelbinding.Data != null)
        {
            // Clearing the cached state forces a rebuild on a level switch, even when both levels
            // share the same special-trophy state.
            if(selectedLevelbinding.Data.name != levelName)
            {
                specialTrophy = null;
            }
            // In the scene named "Level", the state at level start is used instead of the current
            // state.
            bool isLevelClear = SceneManager.GetActiveScene().name.Equals("Level");
            bool currentSpecialTrophy = isLevelClear ? selectedLevelbinding.Data.WasSpecialTrophyUnlockedOnLevelstart() : selectedLevelbinding.Data.IsSpecialTrophyUnlocked();

            if (!specialTrophy.HasValue || specialTrophy.Value != currentSpecialTrophy)
            {
                specialTrophy = currentSpecialTrophy;
                levelName = selectedLevelbinding.Data.name;
                ReCreateObjects();
            }
        }
    }

    /// <summary>
    /// Needs specialTrophy to have a value and the level binding to hold data, as OnServiceChanged
    /// ensures.
    /// </summary>
    public void ReCreateObjects() 
    {
        for(int i = 0; i < createdPrefabs.Count; i++)
        {
            Destroy(createdPrefabs[i]);
        }
        createdPrefabs.Clear();

        if (specialTrophy.Value)
        {
            using (Initializer.Lock())
            {
                GameObject target = GameObjectHelper.Instantiate(trophyPrefabs.First(x => x.type == selectedLevelbinding.Data.GetTrophyBinding(4).getTrophyType()).trophyStatsObject, trophyStatsParents[3].transform);
                target.GetComponent<TrophyRootBinding>().trophyId = 4;
                createdPrefabs.Add(target);
            }
        }
        else
        {
            using(Initializer.Lock())
            {
                for (int i = 1; i < 4; i++)
                {
                    // Copy for the lambda; i=1 goes to parent 0 and i=3 goes to parent 2.
                    int j = i;
                    GameObject target = GameObjectHelper.Instantiate(trophyPrefabs.First(x => x.type == selectedLevelbinding.Data.GetTrophyBinding(j).getTrophyType()).trophyStatsObject, trophyStatsParents[j - 1].transform);
                    target.GetComponent<TrophyRootBinding>().trophyId = j;
                    createdPrefabs.Add(target);
                }
            }
        }
    }
}

[Serializable]
public class TrophyStatsTrophyTarget
{
    public GameObject trophyStatsObject;
    public ATrophy.TrophyType type;
}
