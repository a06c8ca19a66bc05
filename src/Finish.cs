/*
 * Ends a level when a collider on the "Character" layer enters this trigger during play. It
 * records a not-yet-done level target and selects the next level, moves LevelStateManager to Win,
 * pins the character's body to this object with a short spring joint, and spawns an effect after a
 * delay. AwakeEx must complete before any trigger or reset, since the joint, character physics and
 * services are only set there. OnLevelReset undoes the joint, the rotation freeze, the spawned
 * effect and any pending spawn.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class Finish : LevelStateListeningInitializationBehaviour
{
    public GameObject finishEffect;
    private GameObject instantiatedFinishEffect;
    private TordeRel.Coroutines.CustomCoroutines.CoroutineEx instantiateFinishEffectCo;
    private IBinding<LevelTargetInfo> levelBinding;
    private LevelPackages levelPackages;
    private Rating rating;
    private SpringJoint2D joint;
    private CharacterPhysics charPhysics;
    [SerializeField]
    private GameObject editorMarker;
    public float finishEffectDelay = 3f;

    protected override IEnumerable AwakeEx()
    {
        Poolable.Preload(finishEffect);
        editorMarker.SetActive(false);

        // Waits until the CharacterPhysics service is alive before requesting it along with the
        // other services.
        yield return WaitForServiceAlive<CharacterPhysics>();

        yield return WaitAll(
            base.AwakeEx(),
            GetService(out charPhysics),
            GetService(out levelPackages),
            GetService(out levelBinding),
            GetService(out rating)
        );

        joint = GetComponent<SpringJoint2D>();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Because FinReached switches the state to Win, later entries are ignored until the level
        // plays again, so the finish fires once per run.
        if (levelStateManager.State != LevelStateManager.LevelState.Playing) return;

        if (coll.gameObject.layer == LayerMask.NameToLayer("Character"))
        {
            FinReached();
            AudioController.Play("finish_portal", transform);
        }
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        // Detaches the character before unfreezing rotation, so a reset body is free again.
        joint.connectedBody = null;
        charPhysics.RigidBody2D.freezeRotation = false;

        if (instantiatedFinishEffect != null)
        {
            // Removed at once rather than at frame end, so no old effect lingers into the
            // restarted level.
            DestroyImmediate(instantiatedFinishEffect);
        }

        if (instantiateFinishEffectCo != null)
        {
            // Stops a spawn still waiting out its delay; without this, the effect would appear in
            // the reset level.
            instantiateFinishEffectCo.Stop();
            instantiateFinishEffectCo = null;
        }
    }

    public void FinReached()
    {
        var levelTarget = levelBinding.Data;
        // Only a target not yet done advances the package's selection and becomes the newest
        // finished level; replaying a done target still wins but changes neither.
        if (levelTarget != null && !levelTarget.IsTargetDone())
        {
            levelPackages.SelectedLevelPackage.SelectNextLevelOnNextSceneLoad();
            rating.lastNewlyFinishedLevel = levelTarget;
        }

        levelStateManager.FinishReached();
        CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.FinishAnim;

        // A 0.005 distance with auto-configuration off holds the body almost on this object's
        // anchor, and frozen rotation keeps it upright during the finish animation.
        joint.connectedBody = charPhysics.RigidBody2D;
        joint.distance = 0.005f;
        joint.autoConfigureDistance = false;
        charPhysics.RigidBody2D.freezeRotation = true;

        instantiateFinishEffectCo = StartCoroutine(spawnEffect(finishEffect));
    }

    public IEnumerable spawnEffect(GameObject go)
    {
        if (finishEffect == null) yield break;

        yield return new WaitForSeconds(finishEffectDelay);
        instantiatedFinishEffect = GameObjectHelper.Instantiate(go, null, transform.position, null, null, null, ActivationType.Activate);
        // Clears the handle so a later reset does not try to stop a coroutine that has already
        // finished.
        instantiateFinishEffectCo = null;
    }
}
