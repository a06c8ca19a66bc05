/*
 * On click, asks the tutorial manager to show the tutorial described by the public fields
 * tutorialID, tutorialLokaString and addAsTip.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class ShowTutorialButton : CSButton {

	public string tutorialID;
	public string tutorialLokaString;
	public bool addAsTip;

	private TutorialManager tutorialManager;

	protected override IEnumerable AwakeEx ()
	{
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref tutorialManager)
        );
	}
	
	protected override void OnClicked ()
	{
        // All three fields are passed unchanged.
        tutorialManager.ShowTutorial(tutorialID, tutorialLokaString, addAsTip);
	}
}
