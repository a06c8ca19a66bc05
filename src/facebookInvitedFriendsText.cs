/*
 * Shows the number of invited friends in a TextMeshPro text, refreshing it whenever the service
 * reports a change.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TMPro;
using UnityEngine;

public class facebookInvitedFriendsText : InitializationBehaviour
{

	private FriendInvites friendInvites;
	private TextMeshProUGUI text;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService<FriendInvites>(ref friendInvites));
		text = GetComponent<TextMeshProUGUI>();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// Relies on both fields that AwakeEx assigns.
		text.text = friendInvites.invitedFriends.ToString();
	}

}
