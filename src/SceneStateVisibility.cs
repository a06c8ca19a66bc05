/*
 * Shows this object only while the shared SceneState equals the configured state. The check runs
 * again whenever a service reports a change.
 */
using System.Collections;
using UnityEngine;

public class SceneStateVisibility : TordeRel.Visibility {
    SceneState sceneState;
    [SerializeField]
    SceneState.State state;

    protected override IEnumerable AwakeEx() {
		return TordeRel.InitializationBehaviour.WaitAll (base.AwakeEx (),
			GetService( ref sceneState )
		);
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        SetVisible(sceneState.state == state);
    }
}
