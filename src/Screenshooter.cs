/*
 * Holds inspector settings for screenshots: the cameras and canvas scalers, a list of width and
 * height resolutions, a shoot toggle, a pause-after-shot option, and the output directory and file
 * prefix.
 */
using System;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class Screenshooter : InitializationBehaviour
{
	private CameraMover cameraMover;
	
	[Serializable]
	public class Resolution
	{
		public int width;
		public int height;
	}

	[SerializeField]
	private Camera[] cameras;
	[SerializeField]
	private CanvasScaler[] canvasScalers;
	[SerializeField]
	private Resolution[] resolutions;
	[SerializeField]
	private bool shoot;
	[SerializeField]
	private bool pauseAfterShot;
	[SerializeField]
	private string directory = "Screenshots";
	[SerializeField]
	private string prefix = "Screenshot";

	private bool isShooting;
}
