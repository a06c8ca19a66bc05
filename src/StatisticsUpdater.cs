/*
 * Adds every jelly count reported by the player level manager to the profile's allJellies total.
 * The handler is attached once both services resolve and removed on destroy.
 */
using System.Collections;
using TordeRel;

public class StatisticsUpdater : InitializationBehaviour
{
    private PlayerLevelManager playerManager;
    private StatisticsProfile statisticsProfile;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            this.GetService(ref statisticsProfile),
            this.GetService(ref playerManager));

        playerManager.OnJelliesGathered += OnJelliesGathered;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();

        playerManager.OnJelliesGathered -= OnJelliesGathered;
    }

    private void OnJelliesGathered(int jellies)
    {
        statisticsProfile.allJellies += jellies;
    }
}
