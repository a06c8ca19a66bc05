/*
 * Sets 60 fps while the attached ScrollRect scrolls faster than a small physical speed, and 30
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapScrollingFramerateSetter : TordeRel.InitializationBehaviour
{
	ScrollRect scrollRect;
	float dotsPerCentimeter;

	protected override IEnumerable AwakeEx()
	{
		scrollRect = GetComponent<ScrollRect>();

		dotsPerCentimeter = ScreenDimension.GetDotsPerCentimeter();
		return base.AwakeEx();
	}

	void Update()
	{
		// Dividing by dots per centimetre turns the velocity into centimetres per second, so the
		// threshold does not depend on screen density.
		float velocityInCentimetresPerSeconds = scrollRect.velocity.magnitude / dotsPerCentimeter;
		if (velocityInCentimetresPerSeconds > 0.1f)
		{
			Application.targetFrameRate = 60;
		}
		else
		{
			Application.targetFrameRate = 30;
		}
	}
}
