/*
 * Serializable pairing of a 2D rigidbody with a float offset.
 */
using System;
using UnityEngine;

[Serializable]
public class OffsetAnimation {
	public OffsetAnimation(Rigidbody2D rb, float offset) {
		this.rb = rb;
		this.offset = offset;
	}

	public Rigidbody2D rb;
	public float offset;
}
