/*
 * Shows a value from 0 to 1 by scaling this object's x between zero and the x scale it had at
 * Awake; the bar starts at half.
 */
using UnityEngine;

public class Bar : MonoBehaviour
{
	private Transform _transform;
	private float maxScaleX;
	private float _progress = 0.5f;

	// Use this for initialization
	protected void Awake ()
	{
		_transform = transform;
		maxScaleX = _transform.localScale.x;
		updateProgress ();
	}

	private void updateProgress ()
	{
		Vector3 scale = _transform.localScale;
		scale.x = Mathf.Lerp (0, maxScaleX, _progress);
		_transform.localScale = scale;
	}

	public float progress
	{
		get
		{
			return _progress;
		}
		set
		{
			// Compares the raw value with the stored clamped one, then clamps to 0..1. With an
			// initial x scale of 4, setting 0.25 gives x = 1.
			if (progress != value)
			{
				_progress = Mathf.Min (Mathf.Max (0, value), 1);
				updateProgress ();
			}
		}
	}
}
