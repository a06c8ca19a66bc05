using TordeRel;
using UnityEngine;

/// <summary>
/// Turns the wall-slide dust emitter: the wall-contact logic sets up each frame while the character slides.
/// </summary>
public class SetUpVectorWhenOnWall : InitializationBehaviour
{
	/// <summary>
	/// The emitter's up direction; setting it turns this object.
	/// </summary>
	public Vector3 up
	{
		get { return transform.up; }
		set { transform.up = value; }
	}
}
