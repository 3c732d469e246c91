/*
 * Pulses the alpha of this renderer's material between 0 and 1, taking one second each way, while
 * the object is on screen.
 */
using UnityEngine;
using System.Collections;

public class Blink : MonoBehaviour
{
	private IEnumerator blink ()
	{
		// Reading renderer.material gives this renderer its own material copy, so the fade does
		// not change other objects sharing the material.
		Material mat = renderer.material;
		Color color = mat.color;
		float alpha = 0;
		color.a = alpha;
		
		while (true)
		{
			while (alpha < 1)
			{
				alpha += Time.deltaTime;
				color.a = alpha;
				mat.color = color;
				yield return new WaitForEndOfFrame ();
			}
			
			while (alpha > 0)
			{
				alpha -= Time.deltaTime;
				color.a = alpha;
				mat.color = color;
				yield return new WaitForEndOfFrame ();
			}
		}
	}

	protected void OnBecameVisible ()
	{
		StartCoroutine (blink ());
	}

	protected void OnBecameInvisible ()
	{
		// Stopping discards the current alpha; the next OnBecameVisible restarts the pulse at 0.
		StopAllCoroutines ();
	}
}
