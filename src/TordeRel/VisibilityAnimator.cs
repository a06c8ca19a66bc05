using System;
using System.Collections;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Base of EmergeVisibilityAnimator and VanishVisibilityAnimator: StartAnimation scales this object's transform,
    /// over duration seconds of unscaled time along curve, between nothing and the scale it had on Awake (its rest
    /// scale). An animation always ends at the rest scale; then OnAnimationFinished runs and raises
    /// OnNextAnimationEnded. A Visibility on the same object plays these when it shows and hides its content.
    /// </summary>
    public abstract class VisibilityAnimator : InitializationBehaviour
    {
        [SerializeField, Tooltip("Seconds the animation takes, in unscaled time.")]
        private float duration = 0.25f;

        [SerializeField, Tooltip("Progress of the animation (0 to 1) over its normalised time (0 to 1).")]
        private AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

        private Vector3 restScale;
        private CoroutineEx playing;

        /// <summary>
        /// Raised once when the next animation has played to its end; its handlers are dropped before they run, so
        /// callers subscribe again for each animation. An animation cut short does not raise it.
        /// </summary>
        public event Action OnNextAnimationEnded;

        /// <summary>True while an animation plays.</summary>
        internal bool IsPlaying { get; private set; }

        /// <summary>The scale, as a fraction of the rest scale, at the given progress of the animation.</summary>
        protected abstract float ScaleAt(float progress);

        protected override void Awake()
        {
            restScale = transform.localScale;
            base.Awake();
        }

        /// <summary>
        /// Plays the animation from its start, dropping one under way without finishing it. An inactive object
        /// cannot play it, so there it finishes at once.
        /// </summary>
        public virtual void StartAnimation()
        {
            if (playing != null)
                playing.Stop();
            if (!gameObject.activeInHierarchy)
            {
                Finish();
                return;
            }
            IsPlaying = true;
            StartCoroutine(Animate(), ref playing);
        }

        /// <summary>Runs when an animation has played to its end: raises OnNextAnimationEnded.</summary>
        public virtual void OnAnimationFinished()
        {
            var handlers = OnNextAnimationEnded;
            OnNextAnimationEnded = null;
            if (handlers != null)
                handlers();
        }

        private IEnumerable Animate()
        {
            for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
            {
                transform.localScale = restScale * ScaleAt(curve.Evaluate(time / duration));
                yield return null;
            }
            playing = null;
            Finish();
        }

        private void Finish()
        {
            if (IsPlaying)
                transform.localScale = restScale;
            IsPlaying = false;
            OnAnimationFinished();
        }

        /// <summary>Deactivating the object cuts the animation short: it returns to the rest scale unfinished.</summary>
        internal override void Disabled()
        {
            base.Disabled();
            if (!IsPlaying)
                return;
            if (playing != null)
                playing.Stop();
            playing = null;
            IsPlaying = false;
            transform.localScale = restScale;
        }
    }
}
