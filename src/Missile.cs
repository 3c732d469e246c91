/*
 * Moves a shot with semi-implicit Euler: gravity first updates velocity, and the new velocity then
 * moves the position. Each frame it checks live targets other than the sender. A hit needs
 * horizontal distance under the target's radius and height below 4 above it. On a hit the target
 * takes it and the shot is destroyed. Dropping below y = 0 makes a water splash instead.
 */
using UnityEngine;

/// <summary>A shot flying under gravity until it hits a target or the sea.</summary>
public class Missile : MonoBehaviour
{
	public Vector3 velocity;
	public float power;
	public GameObject sender;

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	protected void Update()
	{
		velocity += Physics.gravity * Time.deltaTime;
		position += velocity * Time.deltaTime;
		Vector3 p = position;
		foreach (Target t in World.sharedWorld.targets)
		{
			// Skipping the sender keeps the firing ship from hitting itself. Skipping crushed
			// targets lets the shot pass over wrecks.
			if (!t || t.gameObject == sender || t.damage >= t.life) continue;
			Vector3 d = t.position - p;
			d.y = 0;
			if (d.magnitude < t.radius && p.y < t.position.y + 4)
			{
				t.Hit(this);
				Destroy(gameObject);
				return;
			}
		}
		if (p.y < 0)
		{
			Water w = (Water)FindObjectOfType(typeof(Water));
			if (w) w.Hit(p);
			Destroy(gameObject);
		}
	}
}
