/*
 * Estimates screen dots per centimeter from the reported dpi, falling back to screen width when
 * dpi is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ScreenDimension
{
	private const float centimetersPerInch = 2.54f;
	
	public static float GetDotsPerCentimeter ()
	{
		if( DeviceInput.IsPlatformWithTouchInput() )
		{
			// Fallback: a 930-pixel-wide touch screen gives 100 dots per centimeter.
			float dotsPerCentimeter = Screen.width / 9.3f;
		
			if( Screen.dpi != 0 )
			{
				dotsPerCentimeter = Screen.dpi / centimetersPerInch;
			}

			return dotsPerCentimeter;
		}
		else
		{
			float dotsPerCentimeter = Screen.width / 45.0f;

			if( Screen.dpi != 0 )
			{
				dotsPerCentimeter = Screen.dpi / centimetersPerInch;
			}

			return dotsPerCentimeter;
		}
	}
}
