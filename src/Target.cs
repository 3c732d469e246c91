/*
 * Anything shots can hit. Start and OnDestroy tell World to refresh its target list. Hit looks up
 * the shooter's controller and adds damage through the overridable Damage. Once damage reaches
 * life, it crushes the target exactly once, awarding points equal to its life and then either
 * reporting to its own controller or destroying itself.
 */
using UnityEngine;

/// <summary>Something that shots can hit and crush; the base of Ship.</summary>
public class Target : MonoBehaviour
{
	public int group;
	public bool peace;
	public float life = 100;
	public float damage;
	public Controller controller;
	public float radius = 5;

	public Vector3 position
	{
		get { return transform.position; }
	}

	public virtual Vector3 velocity
	{
		get { return Vector3.zero; }
	}

	protected void Start()
	{
		if (World.sharedWorld) World.sharedWorld.NeedUpdate();
	}

	protected void OnDestroy()
	{
		if (World.sharedWorld) World.sharedWorld.NeedUpdate();
	}

	public float GetLifeProgress()
	{
		// Damage above life clamps to 0, so damage 150 against life 100 gives 0.
		return Mathf.Clamp01(1 - damage / life);
	}

	public void Hit(Missile m)
	{
		// Already crushed targets ignore further hits, which keeps Crush from running twice.
		if (damage >= life) return;
		// The shooter's controller is set only for the player's ship.
		Target s = m.sender ? m.sender.GetComponent<Target>() : null;
		Controller by = s ? s.controller : null;
		damage += Damage(m.power, by);
		if (damage >= life) Crush(by);
	}

	protected virtual float Damage(float power, Controller by)
	{
		return power;
	}

	protected virtual void Crush(Controller by)
	{
		// Points are life rounded, so crushing a pirate with life 80 gives 80.
		if (by) by.IncPoints(Mathf.RoundToInt(life));
		if (controller) controller.TargetCrushed(this);
		else Destroy(gameObject);
	}
}
