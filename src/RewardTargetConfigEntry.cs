/*
 * Reads a reward target row: the base target fields plus a single Reward built from the whole
 * Rewards column, reported as REWARD.
 */
using CsvHelper;

public class RewardTargetConfigEntry : TargetConfigEntry {
    public Reward reward;

    public RewardTargetConfigEntry(CsvReader reader) 
        : base(reader) {
        string rewardString;
        reader.SafeTryGetField("Rewards", out rewardString);
        reward = new Reward(rewardString);
    }

    public override TargetInfo.TargetType GetTargetType() {
        return TargetInfo.TargetType.REWARD;
    }
}
