using UnityEngine;

/// <summary>
/// Sets the canvas plane distance to the depth distance between the main camera and the level rect, plus an offset.
/// </summary>
[ExecuteInEditMode]
public class SetCanvasPlaneDistanceFromLevelRect : MonoBehaviour
{
	Canvas canvas;
	public LevelRect levelRect;

	[Range(-2.0f, 2.0f)]
	public float zoffset = -0.1f;


	/// <summary>
	/// Fetched on enable so the canvas is available while running in edit mode too.
	/// </summary>
	private void OnEnable()
	{
		canvas = GetComponent<Canvas>();
	}

	void Update()
	{
        
		//If there is a target we should set the plane distance.
		if (levelRect != null)
		{
			//We calculate the depth distance between the main camera and the target rect.
			canvas.planeDistance = Vector3.Distance( new Vector3(0, 0, Camera.main.transform.position.z), new Vector3(0, 0, levelRect.transform.position.z)) + zoffset;
		}
	}
}
