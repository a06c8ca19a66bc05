/*
 * Abstract base for objects the character can make disappear; subclasses decide when by setting
 * IsVisible to false. AwakeEx gathers the colliders the character can connect to, after any
 * collider-creating children have finished syncing, and hooks a switch whose state sets
 * visibility. Every IsVisible write calls SetChanged, which is how visibility listeners learn of
 * it. A level reset restores the configured initial visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vanishing object.
/// Vanishing objects can be deactivated by colliding over the collider x times.
/// </summary>
[SerializeWithLevel]
public abstract class VanishingObject : LevelStateListeningInitializationBehaviour
{
    protected List<Collider2D> colls;
    protected CharacterPhysics charPhysics;
    protected SwitchSystem switchSystem;

    [Tooltip("Sets the object to visible again when switch is pressed. empty if no reset!")]
    [SerializeFieldWithLevel(0)]
    public SwitchSystem.SwitchName resetOnSwitchWithName;

    private bool _visible;

    /// <summary>
    /// Sets or gets the object's visibility.
    /// </summary>
    /// <value><c>true</c> if is visible; otherwise, <c>false</c>.</value>
    public bool IsVisible
    {
        get
        {
            return _visible;
        }
        protected set
        {
            _visible = value;
            SetChanged();
        }
    }

    [SerializeField]
    [SerializeFieldWithLevel(1)]
    [Tooltip("Visibility-State from Object. when the state changes SetChanged() gets called")]
    private bool initialVisibility = true;

    protected override IEnumerable AwakeEx()
    {
        // Creators are collected before the wait. Each must also be a SyncInitializationBehaviour,
        // or the cast below throws.
        IColliderCreator[] colliderCreators = this.GetComponentsInChildren<IColliderCreator>();

        yield return WaitAll(
            base.AwakeEx(),
            this.GetService(ref this.charPhysics),
            this.GetService(ref this.switchSystem)
        );

        foreach( IColliderCreator cc in colliderCreators)
        {
            yield return WaitForServiceSync((SyncInitializationBehaviour)cc);
        }

        // Taken only after the creators have finished, and including inactive children, so
        // generated colliders are in the list.
        this.colls = this.GetComponentsInChildren<Collider2D>(true).ToList();

        switchSystem.RegisterOnSwitch(resetOnSwitchWithName, OnSwitch);
    }

    private void OnSwitch(bool on)
    {
        IsVisible = on;
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        IsVisible = this.initialVisibility;
    }
}
