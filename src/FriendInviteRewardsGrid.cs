/*
 * Builds one reward item for each entry of configuration.friendInviteRewardConfigurations: after
 * the base setup and the Configuration lookup, it instantiates itemPrefab under this transform as
 * Reward1, Reward2 and so on, and passes each item its entry through the binding.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendInviteRewardsGrid : InitializationBehaviour
{
    private Configuration configuration;

    [SerializeField]
    private GameObject itemPrefab;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref configuration));

        var configs = configuration.friendInviteRewardConfigurations;

        using (Initializer.Lock())
        {
            for (int i = 0; i < configs.Count; i++)
            {
                var obj = GameObjectHelper.Instantiate(itemPrefab, transform, name: "Reward" + (i + 1));
                // itemPrefab must carry this binding, or the next line fails on null.
                var binding = obj.GetComponent<FriendInviteRewardConfigurationBinding>();
                binding.SetImmediate(configs[i]);
            }
        }
    }
}
