using System.Collections;
using TordeRel;

/// <summary>
/// Starts checks whether some tutorial should exist additionally to default text popups.
/// </summary>
public class CheckTutorial : InitializationBehaviour {
    /// <summary>
    /// Controls some tutorial states.
    /// </summary>
    TutorialManager tutorialManager;
	/// <summary>
	/// Handles forcing time pauses and others for this class on tutorial popup.
	/// </summary>
    LoadingManager loadingManager;

	protected override IEnumerable AwakeEx() {
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out tutorialManager),
			GetService(out loadingManager)
		);
	}
	
	/// <summary>
	/// Checks run only once loading is done, so enabling this during loading shows no tutorial.
	/// </summary>
	protected override void OnEnableEx() {
		base.OnEnableEx();
	    if (loadingManager.State == LoadingManager.LoadingState.Loaded) {
	        tutorialManager.CheckTutorials();
	    }
	}
}
