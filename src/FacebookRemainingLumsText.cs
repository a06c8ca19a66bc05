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
        
        // Sums premium of reward tiers not yet reached. With tiers at 5 and 10 friends and 4
        // invites, both count. With invites at or above the last tier, shows 0.
        for(var i = 0; i < configuration.friendInviteRewardConfigurations.Count; i++)
        {
            if (configuration.friendInviteRewardConfigurations[i].friends > friendInvites.invitedFriends)
                freeText += configuration.friendInviteRewardConfigurations[i].premium;
        }

        text.text = freeText.ToString();
    }
}
