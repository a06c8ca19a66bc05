/*
 * Supplies a Reward built from the configured player level definitions, or null when the player is
 * at max level. It builds the reward lazily on first read and rebuilds it, then signals a change,
 * whenever an injected service changes.
 */
using TordeRel;
using System.Collections;

public class NextLevelRewardBinding : Binding<Reward>
{
    PlayerLevelManager playerLevelManager;
    Configuration configuration;

    Reward reward;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref playerLevelManager),
            GetService(ref configuration));
    }

    protected override Reward GetData()
    {
        // At max level, reward stays null, so UpdateReward runs again on every read.
        if (reward == null)
        {
            UpdateReward();
        }
        return reward;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        UpdateReward();
        SetChanged();
    }

    void UpdateReward()
    {
        if (playerLevelManager.IsMaxLevel())
        {
            reward = null;
        }
        else
        {
            // The player level is 1-based and the definitions array is 0-based, so level 3 reads
            // entry 2.
            int playerLevelIndex = playerLevelManager.GetPlayerLevel() - 1;
            PlayerLevelDefinition playerLevelDefinition = configuration.playerLevelDefinitions[playerLevelIndex];
            string rewardId = playerLevelDefinition.reward;
            reward = new Reward(rewardId);
        }
    }
}
