/*
 * Binding whose Data is one FriendInviteRewardConfiguration, read by the reward UI components.
 */
using TordeRel;

public class FriendInviteRewardConfigurationBinding : RootBinding<FriendInviteRewardConfiguration>
{
}
