/*
 * After initialization, sets the event system's pixel drag threshold from a distance in
 * centimeters.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using TordeRel;

public class EventSystemPixelDragThresholdSetter : InitializationBehaviour
{
	[SerializeField]
	private float thresholdInCentimeters = 0.03f;

	protected override IEnumerable AwakeEx()
	{
		EventSystem eventSystem = null;

		yield return WaitAll( base.AwakeEx(), GetService<EventSystem>( ref eventSystem ) );

		// Rounds up: 0.03 cm at 40 dots per centimeter is 1.2, giving 2.
		eventSystem.pixelDragThreshold = Mathf.CeilToInt( thresholdInCentimeters * ScreenDimension.GetDotsPerCentimeter() );
	}
}
