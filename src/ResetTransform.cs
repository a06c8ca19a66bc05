/*
 * Resizes the object after a level is deserialized so that its world scale matches the serialized
 * scale, by correcting the local scale on each axis.
 */
using UnityEngine;
using TordeRel;
using GundalfProto;
using GundalfProtoLoader;


/// Rescales to have lossyScale == desired scale
[ExecuteInEditMode, SerializeWithLevel]
public class ResetTransform : MonoBehaviour, ILevelDeserializationListener {
	[SerializeFieldWithLevel(0)] public Vector3 scale = Vector3.one;

	public void OnLevelDeserialized() {
		UpdateScale();
	}
	
	public void OnObjectDeserialized() {
	}

	void UpdateScale() {
		// A zero vector leaves the scale untouched.
		if (scale != Vector3.zero) {
			// For example, scale (2,2,2) with lossyScale (4,4,4) and localScale (1,1,1) gives a
			// factor of 0.5 on each axis, so localScale becomes (0.5,0.5,0.5).
			transform.localScale = Vector3.Scale(new Vector3(scale.x / transform.lossyScale.x, scale.y / transform.lossyScale.y, scale.z / transform.lossyScale.z), transform.localScale);
		}
	}
}
