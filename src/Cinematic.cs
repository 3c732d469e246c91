/*
 * Animates a thrown object. Throw moves it by hand under gravity while spinning, until it drops
 * below y = 0. It then reports the splash to the scene's Water, and Float bobs the object at the
 * waterline indefinitely.
 */
using UnityEngine;
using System.Collections;

public class Cinematic : MonoBehaviour
{
	public GameObject waterExplosion;
	public bool isFloating;
	public float waterline;

	void Start ()
	{
		useGUILayout = false;
	}

	public virtual void Throw (Vector3 velocity)
	{
		// Cancels any running throw or float, so only one motion drives the transform.
		StopAllCoroutines ();
		StartCoroutine (throwAction (velocity));
	}

	IEnumerator throwAction (Vector3 velocity)
	{
		Transform trans = transform;
		Vector3 rot = Random.onUnitSphere;

		while (trans.position.y >= 0)
		{
			velocity += Physics.gravity * Time.deltaTime;
			trans.position += velocity * Time.deltaTime;
			trans.RotateAround (rot, Time.deltaTime * 5);
			yield return new WaitForEndOfFrame ();
		}
		
		// Float starts only after the splash, so isFloating is not set by this coroutine during
		// the flight.
		Water water = (Water) FindObjectOfType(typeof(Water));
		water.Hit (trans.position);
		Float ();
	}

	public virtual void Float ()
	{
		StartCoroutine (floatAction ());
	}

	IEnumerator floatAction ()
	{
		isFloating = true;
		float lifeTime = 0;
		Transform trans = transform;
		while (true)
		{
			lifeTime += Time.deltaTime;
			// Adding the x position offsets the phase, so objects at different x bob out of step.
			// y swings 0.3 around waterline, roll swings ±20°, and yaw swings ±180° over about 126
			// s of lifeTime.
			float angle = Time.timeSinceLevelLoad + trans.position.x;
			Vector3 pos = trans.position;
			pos.y = Mathf.Sin (angle) * 0.3f + waterline;
			trans.position = pos;
			
			Vector3 euler = trans.eulerAngles;
			euler.z = Mathf.Cos (angle) * 20;
			euler.y = Mathf.Sin (lifeTime / 20) * 180;
			trans.eulerAngles = euler;
			
			yield return new WaitForEndOfFrame ();
		}
	}
}
