/*
 * Each frame, turns toward the object tagged Character when the direction lies inside a cone to
 * the left or right. It flips the local y scale when the z rotation lies between 90° and 270°.
 */
using UnityEngine;

public class LookAtCharacter : MonoBehaviour {
	Transform character;
	public Vector3 forwardVector = Vector3.forward;
	public float maxAngle = 90f;
	Vector3 flipVector = new Vector3(1,-1,1);

	// Use this for initialization
	void Start () {
		character = GameObject.FindGameObjectWithTag("Character").transform;

	}
	
	// Update is called once per frame
	void Update () {

		Vector3 dir = character.position - transform.position;
		var flip = transform.eulerAngles.z;
		float angle = Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg;
		// With maxAngle 90, angle magnitudes below 45° or above 135° pass. A character straight
		// above (90°) leaves the rotation unchanged.
		if (Mathf.Abs(angle) < Mathf.Abs(maxAngle) / 2 && Mathf.Abs(angle) >= 0 || 
		    Mathf.Abs(angle) > (180 - maxAngle / 2) && Mathf.Abs(angle) <= 180 )
		{
			transform.rotation = Quaternion.AngleAxis (angle, forwardVector);
		}

		transform.localScale = flip > 90f && flip < 270f? flipVector : Vector3.one;
		
	}
}
