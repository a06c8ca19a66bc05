using UnityEngine;

namespace OldFingerGestures
{
	/// <summary>
	/// Abstract recognizer that computes its average finger position using a centroid strategy
	/// </summary>
	public abstract class AveragedGestureRecognizer : GestureRecognizer
	{
		/// <summary>
		/// Number of fingers (default=1) and because this is an averaged recognizer class we are allowed to use more than 1 finger.
		/// </summary>
		public int RequiredFingerCount = 1;

		/// <summary>
		/// StartPosition and Position stay at zero until a subclass sets them.
		/// </summary>
		Vector2 startPos = Vector2.zero;
		/// <summary>
		/// Normalized viewport position of this recognizer, when the required fingers are pressed down
		/// </summary>
		public Vector2 StartPosition
		{
			get { return startPos; }
			protected set { startPos = value; }
		}

		Vector2 pos = Vector2.zero;
		/// <summary>
		/// Normalized viewport position of this recognizer
		/// </summary>
		public Vector2 Position
		{
			get { return pos; }
			protected set { pos = value; }
		}

        /// <summary>
        /// Any count can be returned here because the position is averaged over all required
        /// fingers.
        /// </summary>
        protected override int GetRequiredFingerCount()
        {
            return RequiredFingerCount;
        }
    }
}
