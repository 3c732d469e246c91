/*
 * Turns the screen to whichever landscape way the device is held; for any other device orientation
 * it keeps a screen that is already landscape, or else falls back to LandscapeLeft.
 */
using UnityEngine;

public static class iPhone
{
	/// <summary>Keeps the screen landscape, turned the way the device is held.</summary>
	public static void CheckLandscapeOrientation()
	{
		DeviceOrientation d = Input.deviceOrientation;
		if (d == DeviceOrientation.LandscapeLeft)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		else if (d == DeviceOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeRight;
		else if (Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
}
