/*
 * Shows its object once friendInvites.invitedFriends reaches the friends count of the bound reward
 * configuration; the check runs again on each OnServiceChanged, after the base handling.
 */
using TordeRel;
using System.Collections;

public class FriendInviteRewardIsUnlockedVisibility : Visibility
{
    private FriendInviteRewardConfigurationBinding friendInviteRewardConfigurationBinding;
    private FriendInvites friendInvites;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService(ref friendInviteRewardConfigurationBinding), GetService(ref friendInvites));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        SetVisible(friendInvites.invitedFriends >= friendInviteRewardConfigurationBinding.Data.friends);
    }
}
