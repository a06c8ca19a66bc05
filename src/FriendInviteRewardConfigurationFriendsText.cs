/// <summary>
/// Shows the bound reward's required friend count after a "#", so a count of 3 gives "#3".
/// </summary>
public class FriendInviteRewardConfigurationFriendsText : UIText<FriendInviteRewardConfigurationBinding>
{
 protected override string GetText(FriendInviteRewardConfigurationBinding friendInviteRewardConfigurationBinding)
    {
        return "#" + friendInviteRewardConfigurationBinding.Data.friends;
    }
}
