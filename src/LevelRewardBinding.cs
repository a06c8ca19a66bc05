using TordeRel;

/// <summary>
/// The reward of the selected level with the id saved with the level object, as a RewardPickup under it asks for
/// it; no reward is bound once the level has it collected, so it is not given again.
/// </summary>
[SerializeWithLevel]
public class LevelRewardBinding : BindingToBinding<LevelTargetInfo, Reward>
{
    [SerializeFieldWithLevel(0)]
    public int internalRewardID;

    protected override Reward GetData(LevelTargetInfo source)
    {
        Reward reward = source.GetRewardBinding(internalRewardID);
        return source.IsRewardCollected(reward) ? null : reward;
    }
}
