// Stand-in for the Facebook SDK's friend invite dialog: the player cancels it, unless a test chose the friends beforehand with InviteFriendsOnNextDialog.
using System;
using UnityEngine;

namespace FacebookSdk
{
    public static class FacebookInviteDialog
    {
        private static string[] nextInvitedFriendIds;

        /// <summary>The player of the next dialog invites these friends instead of cancelling.</summary>
        public static void InviteFriendsOnNextDialog(params string[] friendIds)
        {
            nextInvitedFriendIds = friendIds;
        }

        /// <summary>Calls onSent with the invited friends' ids or onCancelled; this dialog never fails, so onError is not called.</summary>
        public static void Show(string message, Action<string[]> onSent, Action onCancelled, Action<string> onError)
        {
            var friendIds = nextInvitedFriendIds;
            nextInvitedFriendIds = null;
            if (friendIds == null)
            {
                Debug.Log("[Facebook] invite dialog \"" + message + "\": cancelled");
                onCancelled();
                return;
            }
            Debug.Log("[Facebook] invite dialog \"" + message + "\": invited " + string.Join(", ", friendIds));
            onSent(friendIds);
        }
    }
}
