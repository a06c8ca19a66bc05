/*
 * Keeps the object visible exactly while a tutorial id is set.
 */
using System.Collections;
using TordeRel;

public class TutorialVisibility : Visibility {
	TutorialManager tutorialManager;
	
	protected override IEnumerable AwakeEx() {
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out tutorialManager)
		);
	}
	
	protected override void OnServiceChanged() {
		base.OnServiceChanged ();
		
		// CompleteTutorial clears the id to null, which hides this.
		SetVisible(!string.IsNullOrEmpty(tutorialManager.tutorial));
	}
}
