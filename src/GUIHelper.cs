using UnityEngine;

public static class GUIHelper
{
	public static Rect Scale(Rect r, float k)
	{
		return new Rect(r.x * k, r.y * k, r.width * k, r.height * k);
	}

	/// <summary>A w by h rect at the fraction (ax, ay) of bounds: (0, 0) top left, (1, 1) bottom right.</summary>
	public static Rect Resize(Rect bounds, float ax, float ay, float w, float h)
	{
		return new Rect(bounds.x + (bounds.width - w) * ax, bounds.y + (bounds.height - h) * ay, w, h);
	}

	public static Rect Inset(Rect r, float d)
	{
		return Inset(r, d, d, d, d);
	}

	public static Rect Inset(Rect r, float left, float top, float right, float bottom)
	{
		return new Rect(r.x + left, r.y + top, r.width - left - right, r.height - top - bottom);
	}
}
