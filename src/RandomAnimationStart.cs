/*
 * Starts the object's current animation state at a random point with a randomly scaled speed, so
 * identical objects do not animate in sync.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RandomAnimationStart : MonoBehaviour {

    [Tooltip("Index of the layer of the default state")]
    public int _layerIndex; //the index of the default state

    void Start()
    {
        Animator animator = this.GetComponent<Animator>();
        var state = animator.GetCurrentAnimatorStateInfo(_layerIndex);
        // Normalized time from 0 to 1 picks the start point anywhere in the state's cycle.
        animator.Play(state.fullPathHash, -1, Random.Range(0f, 1f));
        animator.speed *= Random.Range(.5f, 1.5f);
    }
}
