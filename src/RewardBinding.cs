/*
 * Dependency object that carries one Reward in its rewardData field.
 */
using TordeRel;

public class RewardBinding : DependencyObject
{
    public Reward rewardData;
}
