/*
 * Shows its object only while the door service's current state equals visibleWhen, and checks
 * again whenever the door reports a change.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class KeyDoorStateVisibility : Visibility {
	public KeyDoor.DoorState visibleWhen;

	#region DependencyServices
	private KeyDoor door;
	#endregion

	override protected IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), GetService(ref door));
	}

	override protected void OnServiceChanged() {
		base.OnServiceChanged();

		if (HasChanged(this.door)) {
			SetVisible(this.door.CurDoorState == visibleWhen);
		}
	}
}
