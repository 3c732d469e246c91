using UnityEngine;

/// <summary>Finds a ship's opponents: live targets of another group, not at peace, within range.</summary>
public class Radar : MonoBehaviour
{
	public float range = 120;

	public void EachOpponent(System.Action<Target> f)
	{
		Target me = GetComponent<Target>();
		foreach (Target t in World.sharedWorld.targets)
		{
			if (t && t != me && t.group != me.group && !t.peace && t.damage < t.life
				&& Vector3.Distance(t.position, me.position) < range)
				f(t);
		}
	}

	/// <summary>The nearest opponent closer than distance, or null.</summary>
	public Target Nearest(float distance)
	{
		Target r = null;
		Vector3 p = transform.position;
		EachOpponent(delegate(Target t)
		{
			float d = Vector3.Distance(t.position, p);
			if (d < distance)
			{
				distance = d;
				r = t;
			}
		});
		return r;
	}

	public bool HasOpponent()
	{
		return Nearest(range) != null;
	}

	public bool HasOpponentOnStrikeDistance(float distance)
	{
		return Nearest(distance) != null;
	}
}
