/*
 * Sets the shared SceneState to the configured state whenever this object is enabled, using the
 * SceneState obtained during awake.
 */
using System.Collections;

public class SceneStateSetter : TordeRel.InitializationBehaviour {
    public SceneState.State state;
    SceneState sceneState;

    protected override IEnumerable AwakeEx() {
		return TordeRel.InitializationBehaviour.WaitAll (base.AwakeEx (),
			GetService( ref sceneState )
		);
    }

    protected override void OnEnableEx() {
        base.OnEnableEx();

        sceneState.state = state;
    }
}
