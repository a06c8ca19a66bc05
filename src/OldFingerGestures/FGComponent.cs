/*
 * Base for components that receive touch input each frame: enabling subscribes to
 * FingerGestures.OnFingersUpdated, disabling unsubscribes, and every update passes
 * FingerGestures.Touches to the subclass's OnUpdate.
 */
using UnityEngine;

namespace OldFingerGestures
{
	public abstract class FGComponent : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnEnable()
		{
			FingerGestures.OnFingersUpdated += FingerGestures_OnFingersUpdated;
		}

		protected virtual void OnDisable()
		{
			FingerGestures.OnFingersUpdated -= FingerGestures_OnFingersUpdated;
		}

		void FingerGestures_OnFingersUpdated()
		{
			OnUpdate(FingerGestures.Touches);
		}

		public delegate void EventDelegate<T>(T source) where T : FGComponent;

		protected abstract void OnUpdate(FingerGestures.IFingerList touches);
	}
}
