/*
 * Resets a group of child mini-game chests. When a chest opens and every chest is open, it waits
 * one second and resets them all, and it also resets them each time the object is enabled. AwakeEx
 * gathers the chests and subscribes to their open events once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Gundalf;
using TordeRel;

using Coroutine = TordeRel.Coroutines.CustomCoroutines.CoroutineEx;

public class MiniGameChestResetter : InitializationBehaviour
{
    private MiniGameChest[] chests;

    private Coroutine resetChestsAllOpenCoroutine;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        chests = GetComponentsInChildren<MiniGameChest>();

        for (int i = 0; i < chests.Length; i++)
            chests[i].ChestOpened += MiniGameChestResetter_ChestOpened;
    }

    private void MiniGameChestResetter_ChestOpened()
    {
        bool allChestOpen = true;

        // The loop stops at the first closed chest, since the result can no longer be true. An
        // empty array leaves the result true.
        for (int i = 0; i < chests.Length; i++)
        {
            allChestOpen &= chests[i].Open;
            if (!allChestOpen) break;
        }

        // The null check keeps at most one delayed reset pending, even when more open events
        // arrive.
        if (allChestOpen && resetChestsAllOpenCoroutine == null)
            resetChestsAllOpenCoroutine = StartCoroutine(DelayedChestReset());
    }

    private void ResetChests()
    {
        // chests stays null until AwakeEx has run.
        if (chests != null)
        {
            for (int i = 0; i < chests.Length; i++)
                chests[i].ResetChest();
        }
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();

        ResetChests();
    }

    protected override void OnDisableEx()
    {
        base.OnDisableEx();

        // A pending reset is dropped on disable, because the chests are reset anyway on the next
        // enable.
        if (resetChestsAllOpenCoroutine != null)
        {
            resetChestsAllOpenCoroutine.Stop();
            resetChestsAllOpenCoroutine = null;
        }
    }

    private IEnumerable DelayedChestReset()
    {
        yield return new WaitForSeconds(1f);

        ResetChests();

        // Clearing the handle lets the next time every chest is open start a new delayed reset.
        resetChestsAllOpenCoroutine = null;
    }    
}
