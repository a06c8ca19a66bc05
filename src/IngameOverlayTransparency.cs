/*
 * Fades the in-game overlay toward minTransparency as the character nears the top of the screen,
 * but only while the "Screens" layer has no state. OnServiceChanged switches fading on or off from
 * the layer state, and Update computes the alpha each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TordeRel;

public class IngameOverlayTransparency : LevelStateListeningInitializationBehaviour
{
	private CanvasGroup canvasGroup;
	private CharacterPhysics charPhysics;
	private LayerManager layerManager;

	private bool fade;

	private float characterMinOffsetFromTop = -1;
	
	public float minTransparency = 0.3f;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll (base.AwakeEx(), GetService(ref layerManager));

		charPhysics = FindObjectOfType<CharacterPhysics>();
		canvasGroup = GetComponent<CanvasGroup>();

		// The fade zone is the top quarter of the screen, computed with integer division, so a
		// height of 1920 gives 480.
		characterMinOffsetFromTop = Screen.height / 4;
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		
		if (!string.IsNullOrEmpty(layerManager.GetLayerState("Screens")))
		{
			canvasGroup.alpha = 1.0f;
			fade = false;
		}
		else
		{
			fade = true;
		}
	}

	private void Update()
	{
		if (fade)
		{
			// The character may not exist yet, so it is searched for again each frame until it is
			// found.
			if (charPhysics == null)
			{
				charPhysics = FindObjectOfType<CharacterPhysics>();
			}
			else
			{
				float distanceToTopScreenBorder = Screen.height - Camera.main.WorldToScreenPoint(charPhysics.transform.position).y;
				
				if (distanceToTopScreenBorder < characterMinOffsetFromTop)
				{
					// With an offset of 480 and a distance of 120, t is 0.75 and alpha is 1 - 0.75
					// * 0.7 = 0.475. A character above the screen gives t > 1, which Mathf.Lerp
					// clamps to minTransparency.
					canvasGroup.alpha = Mathf.Lerp(1.0f, minTransparency, (characterMinOffsetFromTop - distanceToTopScreenBorder) / characterMinOffsetFromTop);
				}
				else
				{
					canvasGroup.alpha = 1.0f;
				}
			}
		}
	}
}
