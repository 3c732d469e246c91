/*
 * A Target that sails, fires and carries upgrades. While moving, Update turns the ship by
 * turnSpeed and moves it at a speed raised by levelSail and the player's Sailing skill. All four
 * kinds of shot share one reload timer and aim every cannon at the nearest opponent within ball
 * range. Incoming damage is cut by armor and the player's skills, and a crushed ship throws off
 * its Cinematic parts. The upgrade levels and damage are saved with the title as the resource.
 */
using UnityEngine;

public class Ship : Target
{
	public string title;
	public float speed;
	public int cargoCapacity;
	public int cannonCount;
	public float cannonDamage;
	public int requiredLevel;
	public int price;
	public float ballSpeed = 20;
	public float reloadTime = 2;

	public int levelCannon;
	public int levelArmor;
	public int levelSail;
	public float turnSpeed;
	public Radar radar;
	public Cannon[] cannons;
	public Missile ballSource;
	public Missile knippelSource;
	public Missile carcassSource;
	public Missile bombSource;

	bool moving;
	float reload;

	/// <summary>The player's skill level; 0 for ships without a controller.</summary>
	int Skill(Skills s)
	{
		// Skills apply only when a Controller is set, which Target says is the player's ship.
		return controller ? controller.GetSkill(s) : 0;
	}

	float currentSpeed
	{
		// With speed 5, levelSail 2 and Sailing 4, the result is 5 × 1.2 × 1.2 = 7.2.
		get { return speed * (1 + 0.1f * levelSail) * (1 + 0.05f * Skill(Skills.Sailing)); }
	}

	public override Vector3 velocity
	{
		get { return moving ? transform.forward * currentSpeed : Vector3.zero; }
	}

	public void Moving()
	{
		moving = true;
	}

	public void Stop()
	{
		moving = false;
	}

	protected void Update()
	{
		float dt = Time.deltaTime * World.timeScale;
		// Reload keeps counting down while the ship is stopped and may go negative. Any value of 0
		// or less allows a shot.
		reload -= dt;
		if (moving)
		{
			// turnSpeed is in degrees per second around the up axis, and each Agility level adds
			// 10%.
			transform.rotation = Quaternion.AngleAxis(turnSpeed * dt * (1 + 0.1f * Skill(Skills.Agility)), Vector3.up) * transform.rotation;
			transform.position += velocity * dt;
		}
	}

	public float GetBallRange()
	{
		return Ballistics.GetDistance(Cannon.CANNON_ANGLE, ballSpeed);
	}

	public void Fire()
	{
		Shoot(ballSource, 1, null, 0);
	}

	public void FireKnippel(Hold hold)
	{
		Shoot(knippelSource, 2, hold, Good.Knippel);
	}

	public void FireCarcass(Hold hold)
	{
		Shoot(carcassSource, 3, hold, Good.Carcass);
	}

	public void FireBomb(Hold hold)
	{
		Shoot(bombSource, 5, hold, Good.Bomb);
	}

	/// <summary>Fires every cannon at the nearest opponent in range, spending one unit of good when hold is given.</summary>
	void Shoot(Missile source, float k, Hold hold, Good good)
	{
		Target t = radar.Nearest(GetBallRange());
		// Short-circuiting means the good is taken from the hold only after the reload and target
		// checks pass, and the shot goes ahead only if Dec returns 1. Fire passes no hold, so its
		// good argument is unused.
		if (reload > 0 || !t || hold != null && hold.Dec(good, 1) != 1) return;
		// Aim spread is ±1.5 units at Accuracy 0 and ±0.5 at Accuracy 2.
		float s = 1.5f / (1 + Skill(Skills.Accuracy));
		foreach (Cannon c in cannons)
		{
			Vector3 p = Ballistics.GetCollision(t.position, t.velocity, c.transform.position, ballSpeed);
			p += new Vector3(Random.Range(-s, s), 0, Random.Range(-s, s));
			// A brig with damage 12 and levelCannon 2 firing a bomb deals 12 × 1.5 × 5 = 90 per
			// cannon.
			c.Fire(p, cannonDamage * (1 + 0.25f * levelCannon) * k, ballSpeed, gameObject, source);
		}
		reload = reloadTime;
		if (controller) controller.ShipFired(t.position);
	}

	public void Repair(float points)
	{
		damage = Mathf.Max(0, damage - points);
	}

	protected override float Damage(float power, Controller by)
	{
		// Each CritRate level of the attacker adds a 5% chance of doubling the damage.
		if (by && Random.value < 0.05f * by.GetSkill(Skills.CritRate)) power *= 2;
		power /= 1 + 0.25f * levelArmor;
		if (controller)
		{
			// With Armor 2 and difficult 1, damage is multiplied by 0.95² ≈ 0.90. A difficult of 0
			// halves the damage.
			power *= Mathf.Pow(0.95f, Skill(Skills.Armor)) * (0.5f + 0.5f * controller.difficult);
			controller.ShipHited();
		}
		return power;
	}

	protected override void Crush(Controller by)
	{
		// The reward is a tenth of the price raised 10% per Luck level, so a 3000 pirate at Luck 0
		// pays 300.
		if (by) by.moneys += Mathf.RoundToInt(price / 10f * Mathf.Pow(1.1f, by.GetSkill(Skills.Luck)));
		foreach (Cinematic w in GetComponentsInChildren<Cinematic>())
		{
			// Parts are detached before base.Crush, which may destroy the ship, so they survive
			// and fall away for 20 seconds.
			w.transform.parent = null;
			w.Throw(new Vector3(Random.Range(-3f, 3f), Random.Range(5f, 10f), Random.Range(-3f, 3f)));
			Destroy(w.gameObject, 20);
		}
		base.Crush(by);
	}

	public void OnEncode(Coder2 c)
	{
		c.Encode("resource", title);
		c.Encode("damage", damage);
		c.Encode("levelCannon", levelCannon);
		c.Encode("levelArmor", levelArmor);
		c.Encode("levelSail", levelSail);
	}

	public void OnDecode(Coder2 c)
	{
		// The title is not read back, because the ship is recreated from the resource named by its
		// title.
		damage = c.DecodeFloat("damage");
		levelCannon = c.DecodeInt("levelCannon");
		levelArmor = c.DecodeInt("levelArmor");
		levelSail = c.DecodeInt("levelSail");
	}
}
