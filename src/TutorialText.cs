/// <summary>
/// Displays the current tutorial text of the TutorialManager.
/// </summary>
public class TutorialText : UIText<TutorialManager> {
    /// <summary>
    /// Null while no tutorial is shown.
    /// </summary>
    protected override string GetText(TutorialManager tutorialManager) {
        return tutorialManager.tutorialText;
    }
}
