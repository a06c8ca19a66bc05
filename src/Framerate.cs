/*
 * Applies the selected target frame rate once, at Start, through Unity's
 * Application.targetFrameRate.
 */
using UnityEngine;

public class Framerate : MonoBehaviour
{
	public enum Fr { _30, _60 }
	public Fr framerate = Fr._60;

	void Start() 
	{
		switch (framerate)
		{
			case Fr._30: 
				Application.targetFrameRate = 30; 
				break;
			case Fr._60: 
				Application.targetFrameRate = 60; 
				break;
		}
	}
}
