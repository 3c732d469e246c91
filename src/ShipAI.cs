using UnityEngine;

/// <summary>Drives an enemy ship toward its nearest opponent and fires when in range.</summary>
public class ShipAI : MonoBehaviour
{
	Ship ship;

	protected void Start()
	{
		ship = GetComponent<Ship>();
	}

	protected void Update()
	{
		Target t = ship.radar.Nearest(Mathf.Infinity);
		if (!t)
		{
			ship.Stop();
			return;
		}
		Vector3 d = t.position - ship.position;
		float a = Mathf.DeltaAngle(ship.transform.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
		ship.turnSpeed = Mathf.Clamp(a, -30, 30);
		ship.Moving();
		// Fire does nothing while the opponent is out of range.
		ship.Fire();
	}
}
