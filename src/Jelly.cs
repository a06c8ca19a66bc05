/*
 * Runs a collectible that adds to the player's jelly count. When the character's collider touches
 * it, it is marked collected and Set applies that. Set hides the renderers, disables the collider,
 * plays a sound and an effect, raises the static Collected event, reports to analytics and adds
 * JellyCount through PlayerLevelManager. The flag is saved on each checkpoint event. A full reset
 * always shows the jelly again, while a checkpoint reset calls Set only when the flag differs from
 * the saved one.
 */
using UnityEngine;
using TordeRel;
using System;
using System.Collections;

public class Jelly : LevelStateListeningInitializationBehaviour
{
    public Renderer[] rend;

    public int JellyCount = 1;

    public static event Action<Jelly> Collected;

    protected override IEnumerable AwakeEx()
    {
        // The effect prefab is preloaded before waiting on services, so it is ready by the time of
        // the first collection.
        Poolable.Preload(collectEffectPrefab);
        yield return(WaitAll(base.AwakeEx(), GetService(ref charPhysics), GetService(ref playerLevelManager)));

        coll = GetComponent<CircleCollider2D>();

        LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
    }

    void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
    {
        collectedCP = collected;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
        // There is no state check here; turning the collider off during collection stops any
        // further triggers.
        if (other == charPhysics.characterCollider)
        {
            collected = true;
            Set();
        }
    }

    void Set()
    {
        // Set handles both directions, so resets can use it to show the jelly again as well as to
        // collect it.
        if (collected)
        {
            coll.enabled = false;
            
            for (int i = 0; i < rend.Length; i++)
            {
                rend[i].enabled = false;
            }
            
            AudioController.Play ("collect_lum_single", this.transform);

            if (collectEffectPrefab != null)
                GameObjectHelper.Instantiate(collectEffectPrefab, null, transform.position, null, null, null, ActivationType.Activate);

            // The null check covers the case where nothing has subscribed to the static event.
            if (Collected != null)
                Collected(this);

            LevelAnalytic.CollectJelly(this);
            playerLevelManager.AddJellies(JellyCount);
        }
        else
        {
            coll.enabled = true;
            for (int i = 0; i < rend.Length; i++)
            {
                rend[i].enabled = true;
            }
        }
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        collected = false;
        Set();
    }

    public override void OnLevelResetFromCheckpoint()
    {
        // For example, a jelly collected after the last checkpoint has collected true and
        // collectedCP false, so it is shown again. A jelly whose flag already matches the saved
        // one is left alone.
        if (collected != collectedCP)
        {
            collected = collectedCP;
            Set();
        }
    }

    private bool collected;
    /// <summary>
    /// Holds the collected flag as it was at the last triggered checkpoint.
    /// </summary>
    private bool collectedCP;

    #region private
    private CircleCollider2D coll;
    private CharacterPhysics charPhysics;
    private PlayerLevelManager playerLevelManager;

	[SerializeField]
    private GameObject collectEffectPrefab;
    #endregion
}
