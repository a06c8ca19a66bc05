using System.Collections;
using TordeRel;
using TMPro;
using UnityEngine;

public class FacebookRemainingLumsText : InitializationBehaviour
{
    private FriendInvites friendInvites;
    private Configuration configuration;
    
    private TextMeshProUGUI text;
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref configuration), GetService(ref friendInvites));

        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        var freeText = 0;
        
        // Sums premium of reward tiers not yet reached. With 5 tiers and 2 invites, indices 2–4
        // count. With invites ≥ tiers, shows 0.
        for(var i = friendInvites.invitedFriends; i < configuration.friendInviteRewardConfigurations.Count; i++)
        {
            freeText += configuration.friendInviteRewardConfigurations[i].premium;
        }

        text.text = freeText.ToString();
    }
}
