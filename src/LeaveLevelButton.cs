/*
 * Button that loads the quick loading scene when it is clicked or when the Android back-button
 * service raises its press event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LeaveLevelButton : CSButton
{
	AndroidBackButton androidBackButton;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref androidBackButton)
		);
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();

		// Subscribed only while enabled, so a back press triggers this only when the button is
		// active.
		androidBackButton.onButtonPress += OnClicked;
	}

	protected override void OnDisableEx()
	{
		base.OnDisableEx();

		androidBackButton.onButtonPress -= OnClicked;
	}

	protected override void OnClicked()
	{
		TordeRel.SingletonInitializationBehaviour<SceneFader>.instance.LoadScene("QuickLoadingScene", true);
	}
}
