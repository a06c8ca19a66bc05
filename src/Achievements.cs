/*
 * Reports the achievement with the given id as 100 percent complete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TordeRel;

public class Achievements : InitializationBehaviour
{
	void Report (string id)
	{
		TordeRel.GamersNetwork.GamersNetwork.ReportAchievement (id, 100f);
	}
}
