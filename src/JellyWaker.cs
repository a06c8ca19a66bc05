/*
 * Sets the animator's wake-up trigger when any collider enters this trigger, and its sleep trigger
 * when any collider leaves it.
 */
using UnityEngine;
using TordeRel;

public class JellyWaker : LevelStateListeningInitializationBehaviour
{
    public Animator animator;
	void OnTriggerEnter2D(Collider2D other)
	{
        animator.SetTrigger("wakeUp");
	}

    void OnTriggerExit2D(Collider2D collision)
    {
        animator.SetTrigger("sleep");
    }

}
