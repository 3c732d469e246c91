using UnityEngine;

public static class Mathx
{
	/// <summary>Dead zone: 0 while |value| is below barrier, else value.</summary>
	public static float Berrier(float value, float barrier)
	{
		return Mathf.Abs(value) < barrier ? 0 : value;
	}
}
