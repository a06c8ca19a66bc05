/*
 * Shows the invite-friends reward text, filling the {number} placeholder with the premium granted
 * per invite step.
 */
using TordeRel;
using GundalfLoading;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendInvitesRewardInfoText : UIText<FriendInvites> {
    private Localizer localizer;
    private string template;

    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out localizer)
        );
        // The localized template is fetched once, so a language change after awake is not
        // reflected.
        template = localizer.Text("LC_InviteFriendsReward");
    }

    /// <summary>
    /// Called with the FriendInvites instance; it needs a non-empty reward configuration list.
    /// </summary>
    protected override string GetText(FriendInvites friendInvites) {
        return template.Replace(
            "{number}", friendInvites.premiumRewardPerStep.ToString()
        );
    }
}
