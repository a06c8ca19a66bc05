/*
 * Button that, when clicked, calls InviteFriends on the FriendInvites service obtained alongside
 * the base setup in AwakeEx.
 */
using TordeRel;
using System.Collections;

public class FriendInviteOpenNativeInviteDialogButton : CSButton
{
    private FriendInvites friendInvites;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService(ref friendInvites));
    }

    protected override void OnClicked()
    {
        friendInvites.InviteFriends();
    }
}
