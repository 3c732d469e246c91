/*
 * Fires a missile from this cannon toward a point. Ballistics.Velocity2 gives the launch velocity
 * and the cannon turns to face it. A copy of the source missile is spawned with that velocity,
 * damage and sender, and both particle emitters fire once.
 */
using UnityEngine;

public class Cannon : MonoBehaviour
{
	public ParticleEmitter fireEmiter;
	public ParticleEmitter smokeEmiter;
	private Transform myTransform;

	public const float CANNON_ANGLE = 25;

	void Start ()
	{
		useGUILayout = false;

		myTransform = transform;
		smokeEmiter.emit = false;
	}

	public void Fire (Vector3 point, float damage, float speed, GameObject sender, Missile source)
	{
		// Fire can be called before Start has cached the transform.
		if (!myTransform)
		{
			myTransform = transform;
		}
		
		Vector3 vel = Ballistics.Velocity2 (myTransform.position, point, speed);
		myTransform.rotation = Quaternion.LookRotation (vel);
		
		Missile missile = (Missile) Instantiate (source, 
												 myTransform.position, Quaternion.identity);
		
		missile.velocity = vel;
		missile.power = damage;
		missile.sender = sender;
		// Pushes the spawn point 0.1 to 0.3 seconds of flight along the velocity.
		missile.position += missile.velocity * Random.Range (0.1f, 0.3f);

		fireEmiter.Emit ();
		smokeEmiter.Emit ();
	}
}
