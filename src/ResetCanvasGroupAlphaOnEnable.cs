/*
 * Restores full opacity on the CanvasGroup fetched in AwakeEx each time the object is enabled.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class ResetCanvasGroupAlphaOnEnable : InitializationBehaviour {

	private CanvasGroup cg;

	protected override IEnumerable AwakeEx () {
		yield return base.AwakeEx ();
		cg = GetComponent<CanvasGroup> ();
	}

	protected override void OnEnableEx(){
		base.OnEnableEx ();
		cg.alpha = 1;
	}
}
