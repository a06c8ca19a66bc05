/*
 * Parses a level target row into energy costs, lums, four trophy slots and a reward table keyed by
 * integer. Defaults are set before the placeholder check, so every instance has non-null arrays
 * and a dictionary. Each trophy comes from a type column and a column of float parameters. Rewards
 * come from one flat semicolon list of key and reward pairs.
 */
using System.Collections.Generic;
using CsvHelper;
using System.Linq;
using UnityEngine;

public class LevelTargetConfigEntry : TargetConfigEntry {
    public int[] energyCosts;
    public int lums;
    public ATrophy[] levelTrophies;
    public Dictionary<int, Reward> levelRewards;

    public LevelTargetConfigEntry(CsvReader reader) 
        : base(reader) 
        {
        energyCosts = new int[0];
        levelTrophies = new ATrophy[4];
        levelRewards = new Dictionary<int, Reward>();

        // Rows named "neu" or with an empty name stop here and keep the empty defaults, with lums
        // at zero.
        if (name.Equals("neu") || name.Equals(string.Empty)) {
            return;
        }

        reader.SafeTryGetField("Lums", ref lums);

        string energyCostsString;
        reader.SafeTryGetField("EnergyCosts", out energyCostsString);

        if (!string.IsNullOrEmpty(energyCostsString)) {
            // Example: "3;5;8" gives {3, 5, 8}; int.Parse throws on any piece that isn't an
            // integer.
            energyCosts = System.Array.ConvertAll(energyCostsString.Split(';'), int.Parse);
        }

        for (int i = 0; i < 4; i++) {
            string trophyGet, trophyParam;
            reader.SafeTryGetField("Trophy" + i, out trophyGet);
            reader.SafeTryGetField("TParam" + i, out trophyParam);
            // Each trophy slot i reads columns Trophy i and TParam i; parameters are
            // semicolon-separated floats, an empty or missing column none.
            var paramValues = string.IsNullOrEmpty(trophyParam) ? new float[0] : trophyParam.Split(';').Select(float.Parse).ToArray();

            // A missing or unrecognised type leaves that slot null. Trophies are numbered from 1,
            // so slot 0 holds trophy 1.
            switch (trophyGet) {
                case "TIME":
                    levelTrophies[i] = new TimeTrophy(i + 1, paramValues);
                    break;
                case "LUMS":
                    levelTrophies[i] = new LumsTrophy(i + 1, paramValues);
                    break;
                case "JUMPS":
                    levelTrophies[i] = new JumpsTrophy(i + 1, paramValues);
                    break;
                case "LUMSINTIME":
                    levelTrophies[i] = new LumsInTimeTrophy(i + 1, paramValues);
                    break;
                case "FINISH":
                    levelTrophies[i] = new FinishTrophy(i + 1);
                    break;
                case "LUMSINJUMPS":
                    levelTrophies[i] = new LumsInJumpsTrophy(i + 1, paramValues);
                    break;
            }
        }

        string rewardsStrings;
        reader.SafeTryGetField("Rewards", out rewardsStrings);
        var rewardStrings = rewardsStrings.Split(';');
        levelRewards = new Dictionary<int, Reward>(rewardStrings.Length / 2);
        // Pieces are read as key;reward pairs, so "1;A;3;B" gives keys 1 and 3. A trailing
        // unpaired piece is dropped by the integer division.
        for (int i = 0; i < rewardStrings.Length / 2; i++) {
            // A pair is logged and skipped if its key isn't an integer, repeats an earlier key, or
            // its Reward constructor throws. Later pairs still load.
            try {
                levelRewards.Add(int.Parse(rewardStrings[2 * i]), new Reward(rewardStrings[2 * i + 1]));
            } catch (System.Exception) {
                Debug.LogError("There went something wrong loading a reward of level " + name);
            }
        }
    }

    public override TargetInfo.TargetType GetTargetType() {
        return TargetInfo.TargetType.LEVEL;
    }
}
