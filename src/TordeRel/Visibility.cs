using System.Collections;
using System.Collections.Generic;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Shows or hides the content of its object, the child objects, by the rule of the subclass, which calls
    /// SetVisible on each change. Showing activates every child, hiding deactivates them; the object itself stays
    /// active, so the rule keeps running while its content is hidden. invert swaps showing and hiding. An
    /// EmergeVisibilityAnimator and a VanishVisibilityAnimator on this object animate the changes.
    /// </summary>
    public abstract class Visibility : InitializationBehaviour
    {
        /// <summary>Hides the content when the rule says visible and shows it when the rule says hidden.</summary>
        [SerializeField]
        protected bool invert;

        /// <summary>
        /// Syncs to wait for before the content is shown; an entry with resetAndStart is interrupted, reset and
        /// started first.
        /// </summary>
        public List<SyncIniResetSruct> servicesToWaitForBeforeEmerging = new List<SyncIniResetSruct>();

        /// <summary>
        /// The value of the last SetVisible, before invert; null before the first. A subclass sets it to null so
        /// that the next SetVisible applies even when it repeats the value.
        /// </summary>
        protected bool? IsVisible { get; set; }

        /// <summary>Counts the changes; a pending step acts only while its change is the latest.</summary>
        private int change;

        /// <summary>The state the children get when the change under way completes; null when none is under way.</summary>
        private bool? pendingContent;

        private CoroutineEx waitBeforeEmerging;

        /// <summary>
        /// Applies the rule's result: does nothing when it equals the last one. Otherwise it replaces a change
        /// still under way and shows or hides the content:
        /// hiding plays the VanishVisibilityAnimator, if any, and deactivates the children as it finishes;
        /// showing waits for a vanish animation still playing and for servicesToWaitForBeforeEmerging, then
        /// activates the children and plays the EmergeVisibilityAnimator, if any. Null counts as hidden.
        /// </summary>
        protected void SetVisible(bool? visible)
        {
            if (IsVisible == visible)
                return;
            IsVisible = visible;
            int current = ++change;
            if (waitBeforeEmerging != null)
                waitBeforeEmerging.Stop();
            waitBeforeEmerging = null;
            pendingContent = null;
            if ((visible == true) != invert)
                Emerge();
            else
                Vanish(current);
        }

        private void Emerge()
        {
            var vanish = GetComponent<VanishVisibilityAnimator>();
            bool mustWait = (vanish != null && vanish.IsPlaying) || servicesToWaitForBeforeEmerging.Count > 0;
            // An inactive object runs no routine, and nothing can be seen waiting there.
            if (!mustWait || !gameObject.activeInHierarchy)
            {
                ShowContent();
                return;
            }
            pendingContent = true;
            StartCoroutine(WaitThenShow(vanish), ref waitBeforeEmerging);
        }

        private IEnumerable WaitThenShow(VanishVisibilityAnimator vanish)
        {
            while (vanish != null && vanish.IsPlaying)
                yield return null;
            foreach (var entry in servicesToWaitForBeforeEmerging)
            {
                if (entry.resetAndStart)
                {
                    entry.behaviour.InterruptAndResetSyncronization();
                    entry.behaviour.StartSyncronization();
                }
            }
            foreach (var entry in servicesToWaitForBeforeEmerging)
                yield return WaitForServiceSync(entry.behaviour);
            waitBeforeEmerging = null;
            pendingContent = null;
            ShowContent();
        }

        private void ShowContent()
        {
            SetContentActive(true);
            var emerge = GetComponent<EmergeVisibilityAnimator>();
            if (emerge != null)
                emerge.StartAnimation();
        }

        private void Vanish(int current)
        {
            var vanish = GetComponent<VanishVisibilityAnimator>();
            if (vanish == null)
            {
                SetContentActive(false);
                return;
            }
            pendingContent = false;
            vanish.OnNextAnimationEnded += () =>
            {
                if (current != change)
                    return;
                pendingContent = null;
                SetContentActive(false);
            };
            vanish.StartAnimation();
        }

        private void SetContentActive(bool active)
        {
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActive(active);
        }

        /// <summary>
        /// Deactivating the object stops its routines and cuts its animations short, so a change under way
        /// completes at once, without animation.
        /// </summary>
        internal override void Disabled()
        {
            base.Disabled();
            if (pendingContent == null)
                return;
            change++;
            if (waitBeforeEmerging != null)
                waitBeforeEmerging.Stop();
            waitBeforeEmerging = null;
            bool active = pendingContent.Value;
            pendingContent = null;
            SetContentActive(active);
        }
    }
}
