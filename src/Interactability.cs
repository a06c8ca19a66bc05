/*
 * Toggles a CanvasGroup's interactability and alpha for subclasses, optionally inverted; the group
 * is cached in AwakeEx, so SetInteractable must come after it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using TordeRel;

public class Interactability : InitializationBehaviour
{
	private CanvasGroup canvasGroup;
	
	[SerializeField]
	protected bool invert;

	[SerializeField, Tooltip ("Alpha when not interactable. If interactable the alpha is 1.")]
	float nonInteractableAlpha = 1f;

	protected override IEnumerable AwakeEx()
	{
		canvasGroup = GetComponent<CanvasGroup>();

		return base.AwakeEx();
	}

	protected void SetInteractable (bool isInteractable)
	{
		// With invert set, true becomes false and false becomes true.
		var isInteractableInverted = isInteractable ^ invert;
		
		canvasGroup.interactable = isInteractableInverted;

		if( isInteractableInverted )
		{
			canvasGroup.alpha = 1f;
		}
		else
		{
			canvasGroup.alpha = nonInteractableAlpha;
		}
	}
}
