/*
 * Shows the object on every service change notification it receives.
 */
using TordeRel;

public class OnEnableVisibility : Visibility {
	protected override void OnServiceChanged () {
		SetVisible(true);
	}
}
