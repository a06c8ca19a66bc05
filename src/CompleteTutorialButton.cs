using System.Collections;
using TordeRel;

/// <summary>
/// A tutorial popup can have an attached button. This button is a reference
/// to this instance. The button will control this class, this class controls
/// the tutorial manager.
/// </summary>
public class CompleteTutorialButton : CSButton {
    /// <summary>
    /// A tutorial knows some states, for example: whether a tutorial is shown
    /// at a specific time.
    /// </summary>
    TutorialManager tutorialManager;

    /// <summary>
    /// Not read in this class.
    /// </summary>
    public bool addTutorialToTipScreen = false;

	protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(
                base.AwakeEx(),
                GetService(out tutorialManager)
            );
    }

    /// <summary>
    /// More general: it will tell calling button script to call CompleteTutorial,
    /// which will tell this script to call CompleteTutorial() with it's argument,
    /// which will tell TutorialManager the tutorial is completed.
    /// </summary>
    protected override void OnClicked() {
        // Completes whatever tutorial is current; nothing happens when none is shown.
        tutorialManager.CompleteTutorial();
    }
}
