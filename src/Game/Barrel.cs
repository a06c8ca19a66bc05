/*
 * Drives a barrel that catches and fires the character, reacting to changes of the
 * CharacterPhysics service while the level is Playing. When the character becomes connected
 * through this barrel's collider, a TRIGGER barrel plays its load animation, particles and sound.
 * Once the character is no longer connected and the collider is a trigger, the barrel plays its
 * shoot animation and sound and starts CheckColliderActivation, which makes the collider solid
 * again after the character has left. OnLevelReset returns the collider, animator and particles to
 * their idle state.
 */
using System.Collections;
using TordeRel;
using TordeRel.Coroutines;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace Game
{
    [SerializeWithLevel]
    public class Barrel : LevelStateListeningInitializationBehaviour
    {
        public enum BarrelType
        {
            INSTANT,
            TRIGGER
        }

        [SerializeEx]
        public float barrelShootStrength = 10f;

        [SerializeEx]
        public BarrelType barrelType = BarrelType.TRIGGER;

        //yes, keep public
        public ParticleSystem loadedSystem;

        private CharacterPhysics characterPhysics;
        private Collider2D _collider;
        private CoroutineEx colliderActivateCoroutine;

        private Animator barrelAnimator;

        protected override IEnumerable AwakeEx()
        {
            yield return WaitForServiceAlive<CharacterPhysics>();
            yield return WaitAll(base.AwakeEx(),

                GetService(out characterPhysics));

            // The collider is looked up under the parent, so it may sit on a sibling rather than
            // on this object.
            _collider = transform.parent.GetComponentInChildren<Collider2D>();
            barrelAnimator = GetComponent<Animator>();
        }

        public override void OnLevelReset()
        {
            _collider.isTrigger = false;

            this.colliderActivateCoroutine = null;
            if (barrelAnimator != null)
            {
                // Reset fires only when the animator is initialized and has left Idle, so an idle
                // barrel is not retriggered.
                if (!barrelAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && barrelAnimator.isInitialized)
                {
                    barrelAnimator.SetTrigger("Reset");
                }
            }

            if (loadedSystem != null)
            {
                this.loadedSystem.Stop();
            }
        }

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();

            if (this.HasChanged(characterPhysics) && this.levelStateManager.State == LevelStateManager.LevelState.Playing)
            {
                if (characterPhysics.ConnectedTo != null && characterPhysics.ConnectedTo.Value.incomingCollider == _collider)
                {
                    if (barrelType == BarrelType.TRIGGER)
                    {
                        if (barrelAnimator != null)
                        {
                            barrelAnimator.SetTrigger("Load");
                        }

                        this.loadedSystem.Play();
                        AudioController.Play("barrel_suck", this.transform);
                    }
                }
                else
                {
                    if (barrelType == BarrelType.TRIGGER)
                    {
                        this.loadedSystem.Stop();
                    }

                    // Checking the stored coroutine keeps repeated service changes from starting a
                    // second shot while one is still pending.
                    if (_collider.isTrigger && this.colliderActivateCoroutine == null)
                    {
                        if (barrelAnimator != null)
                        {
                            barrelAnimator.SetTrigger("Shoot");
                        }

                        if (this.barrelType == BarrelType.TRIGGER)
                        {
                            AudioController.Play("barrel_fire", this.transform);
                        }
                        else if (this.barrelType == BarrelType.INSTANT)
                        {
                            AudioController.Play("instantbarrel_fire", this.transform);
                        }

                        this.colliderActivateCoroutine = StartCoroutine(this.CheckColliderActivation());
                    }
                }
            }
        }

        /// <summary>
        /// Waits one fixed step, then as long as the character's collider touches the barrel, then
        /// one more step before making the collider solid, so it does not turn solid while the
        /// character is still inside it.
        /// </summary>
        private IEnumerable CheckColliderActivation()
        {
            yield return new WaitForFixedUpdate();

            while (Physics2D.IsTouching(characterPhysics.characterCollider, _collider))
            {
                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForFixedUpdate();

            _collider.isTrigger = false;
            this.colliderActivateCoroutine = null;
        }

        private void OnDrawGizmos()
        {
            if (!Application.isPlaying)
            {
                // Draws only in edit mode, along the barrel's up axis, with a length equal to
                // barrelShootStrength.
                Gizmos.DrawLine(this.transform.position, this.transform.position + this.transform.up * this.barrelShootStrength);
            }
        }
    }
}
