/*
 * Collects the reward when a service changes and every condition holds. The base requirement must
 * be met and the active scene must be MainMenu. A layer manager must exist, with the LoadingScreen
 * layer set to its empty value and the TapToStart screen not shown. The tutorial manager must
 * report no tutorial name.
 */
using System.Collections;
using UnityEngine.SceneManagement;

class SceneMainMenuRewardRequirement : RewardCollectionRequirement {
    private TutorialManager tutorialManager;

	

    protected override IEnumerable AwakeEx() {
		return TordeRel.InitializationBehaviour.WaitAll (base.AwakeEx (),
			GetService (ref tutorialManager )
			);
    }

    protected override void OnServiceChanged() {
        if(RequirementMet()) {
            CollectReward();
        }
    }

    protected override bool RequirementMet() {
        if(!base.RequirementMet()) {
            return false;
        }

        if(SceneManager.GetActiveScene().name != "MainMenu") {
            return false;
        }

        if(layerManager == null) {
            return false;
        }

        // Passes only when the LoadingScreen layer is set to the empty string.
        if(!layerManager.IsSet("LoadingScreen", string.Empty)) {
            return false;
        }

		if( layerManager.IsSet( "Screens", "TapToStart")) {
			return false;
		}

		// Any non-empty tutorial name blocks collection.
		if (!string.IsNullOrEmpty (tutorialManager.tutorial)) {
			return false;
		}

        return true;
    }
}
