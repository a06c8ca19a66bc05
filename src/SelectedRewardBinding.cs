using TordeRel;
using System.Collections;

/// <summary>
/// The reward RewardManager granted last, as the reward window shows it.
/// </summary>
public class SelectedRewardBinding : Binding<Reward>
{
    RewardManager manager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out manager));
    }

    protected override Reward GetData()
    {
        return manager.SelectedReward;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // RewardManager announces a change after each reward it grants.
        if(HasChanged(manager)) SetChanged();
    }
}
