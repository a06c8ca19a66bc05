using System;
using System.Collections.Generic;
using FacebookSdk;
using TordeRel;

/// <summary>
/// The game's access to Facebook: the invite dialog for friends.
/// </summary>
public class FacebookAuthorizerController : SingletonMonoBehaviour<FacebookAuthorizerController>
{
    /// <summary>
    /// Opens the invite dialog. onInvited gets the ids of the invited friends; sending to nobody counts
    /// as cancelled.
    /// </summary>
    public void InviteFriends(string message, Action<IEnumerable<string>> onInvited, Action onCanceled, Action<string> onFailed)
    {
        FacebookInviteDialog.Show(
            message,
            friendIds =>
            {
                if (friendIds.Length == 0)
                {
                    onCanceled();
                }
                else
                {
                    onInvited(friendIds);
                }
            },
            onCanceled,
            onFailed);
    }
}
