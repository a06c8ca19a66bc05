/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using TordeRel;
using TordeRel.LocalNotification;

namespace Game
{
	public class TestNotificationScheduler : MonoBehaviour
	{
	}
}
