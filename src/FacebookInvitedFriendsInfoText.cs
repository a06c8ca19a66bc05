/*
 * Shows the invited-friends status line and picks its localized text again on every service
 * change. Exactly one invited friend selects the singular key; zero, two or more use the general
 * key.
 */
using System.Collections;
using TordeRel;
using TMPro;
using UnityEngine;

public class FacebookInvitedFriendsInfoText : InitializationBehaviour
{
    private FriendInvites friendInvites;
    
    private TextMeshProUGUI text;
    private Localizer localizer;
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref friendInvites), GetService(ref localizer));
        
        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        
        if (friendInvites.invitedFriends == 1)
        {
            text.text =  localizer.Text("LC_InviteFriendsFriendsStatusExactlyOne");
        }
        else
        {
            text.text =  localizer.Text("LC_InviteFriendsFriendsStatus");
        }
    }
}
