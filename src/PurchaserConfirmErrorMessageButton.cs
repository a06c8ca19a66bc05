/*
 * Clears the purchaser's error message when this button is clicked or the Android back button is
 * pressed. Both services must be resolved in AwakeEx before the back-button handler is attached,
 * and it is detached on destroy.
 */
using System;
using System.Collections;
using TordeRel;
using UnityEngine;

public class PurchaserConfirmErrorMessageButton : CSButton
{
	private Purchaser purchaser;

	private AndroidBackButton androidBackButton;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.androidBackButton, null, false, true), base.GetService(ref this.purchaser, null, false, true));
		this.androidBackButton.onButtonPress += this.OnClicked;
		yield break;
	}

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		this.androidBackButton.onButtonPress -= this.OnClicked;
	}

	protected override void OnClicked()
	{
		this.purchaser.ConfirmErrorMessage();
	}
}
