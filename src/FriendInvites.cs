/*
 * Tracks friends invited through Facebook, persists the invited IDs and count in the player
 * profile, and pays premium currency when the count crosses configured thresholds. InviteFriends
 * opens the dialog; on success the returned IDs are de-duplicated against the stored set, the
 * count is raised but capped at the highest threshold, and one Reward is built and collected for
 * all thresholds passed. AwakeEx must finish before any other member, since they read the
 * configuration and serialized state it fetches.
 */
using TordeRel;
using GundalfLoading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendInvites : SingletonInitializationBehaviour<FriendInvites> {
    public Reward reward { get; private set; }

    private Configuration configuration;
    private SerializedFriendInvites serializedFriendInvites;
    private GameTracker gameTracker;

    public int invitedFriends {
        get {
            return serializedFriendInvites.invitedFriends;
        } set {
            // Writes only on a real change, so assigning the current value does not mark the
            // object changed.
            if (serializedFriendInvites.invitedFriends != value) {
                serializedFriendInvites.invitedFriends = value;
                SetChanged();
            }
        }
    }

    /// <summary>
    /// Set only when an invite adds at least one new ID; otherwise it keeps the last nonzero value.
    /// </summary>
    public int newlyInvitedFriends { get; private set; }

    public int premiumRewardPerStep {
        get {
            // Reads the first reward configuration, so that list must be non-empty and its first
            // entry is taken as the per-step amount.
            return configuration.friendInviteRewardConfigurations[0].premium;
        }
    }

    protected override IEnumerable AwakeEx() {
        Profile profile;
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out configuration),
            GetService(out profile),
            GetService(out gameTracker)
        );
        // The profile is a local here, so only its friend-invite section is kept.
        serializedFriendInvites = profile.serializedProfile.serializedFriendInvites;
    }

    public void InviteFriends() {
        FacebookAuthorizerController.Instance.InviteFriends(
            "Come and Play This Game!",
            OnFriendsInvited,
            OnFriendInviteCanceled,
            OnFriendInviteFailed
        );
    }

    private void OnFriendsInvited(IEnumerable<string> invitedFriendIds) {
        AddInvitedFriends(invitedFriendIds);

        // The first count is every ID the dialog returned, duplicates included; the second is the
        // total after capping.
        gameTracker.TrackFriendsInvited(
            invitedFriendIds.Count(),
            invitedFriends
        );
    }

    private void OnFriendInviteCanceled() {
        Debug.Log("Friend invite cancelled");
    }

    private void OnFriendInviteFailed(string error) {
        Debug.LogError(
            "Failed to invite friends, reason:\n" + error
        );
    }

    /// <summary>
    /// Each ID not yet stored is recorded and counted, even once the count is capped, so
    /// re-inviting the same friends never pays twice.
    /// </summary>
    private void AddInvitedFriends(IEnumerable<string> invitedFriendIds) {
        int delta = 0;
        foreach (string invitedFriendId in invitedFriendIds) {
            if (!serializedFriendInvites.invitedFriendIds.ContainsKey(invitedFriendId)) {
                delta++;
                serializedFriendInvites.invitedFriendIds[invitedFriendId] = true;
            }
        }
        Debug.Log("Invited " + delta + " new friends");
        if (delta == 0) {
            return;
        }
        newlyInvitedFriends = delta;
        int maxFriendCount = GetMaximumFriendCount();
        int oldFriendCount = invitedFriends;
        // Thresholds 1, 3 and 5: with 4 invited and 3 new, the count becomes min(7, 5) = 5.
        int newFriendCount = Math.Min(invitedFriends + delta, maxFriendCount);
        int rewardPremium = 0;
        foreach (var friendInviteRewardConfiguration in configuration.friendInviteRewardConfigurations) {
            // A threshold pays when it lies in (old, new]; going from 2 to 4 pays only the
            // threshold at 3, and one already reached is never paid again.
            if (friendInviteRewardConfiguration.friends > oldFriendCount &&
                friendInviteRewardConfiguration.friends <= newFriendCount
            ) {
                rewardPremium += friendInviteRewardConfiguration.premium;
            }
        }
        // Built even when no threshold was crossed, for example once capped, in which case the
        // amount is PREMIUM_0.
        reward = new Reward("PREMIUM_" + rewardPremium);
        reward.Collect(
            RewardManager.RewardContainerType.Facebook,
            GameTracker.ResourceLocation.FriendInviteReward
        );
        invitedFriends = newFriendCount;
        SetChanged();
    }

    /// <summary>
    /// Returns 0 when there are no configurations, which caps the count at 0.
    /// </summary>
    private int GetMaximumFriendCount() {
        int max = 0;
        foreach (var friendInviteRewardConfiguration in configuration.friendInviteRewardConfigurations) {
            if (friendInviteRewardConfiguration.friends > max) {
                max = friendInviteRewardConfiguration.friends;
            }
        }
        return max;
    }

    /// <summary>
    /// Cheat entry that feeds count random numeric strings through the normal success path as if
    /// they were friend IDs; zero is ignored.
    /// </summary>
    [TordeRel.CheatGui.CheatGuiInvokableAttribute(true, true)]
    private void InviteFriends(int count) {
        if (count == 0) {
            return;
        }
        OnFriendsInvited(
            Enumerable.Range(0, count).Select(
                x => (UnityEngine.Random.value * Int32.MaxValue).ToString()
            )
        );
    }
}
