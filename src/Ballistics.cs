/*
 * Static projectile helpers based on the magnitude of Physics.gravity: a distance and speed pair
 * for a launch angle, a launch velocity toward a point, and an intercept point for a moving
 * target.
 */
using UnityEngine;

public static class Ballistics
{
	/// <summary>
	/// Returns 2·v²·sin(2θ)/g; at 45° and speed 10 that is 200/9.81 ≈ 20.4.
	/// </summary>
	public static float GetDistance (float angleDeg, float speed)
	{
		float x = Mathf.Sin (2 * angleDeg * Mathf.Deg2Rad);
		return (2 * speed * speed * x / Physics.gravity.magnitude);
	}
	
	/// <summary>
	/// Inverse of GetDistance: GetSpeed(20.4, 45) gives √(20.4·9.81/2) ≈ 10. At 0° or 90° the sine
	/// is zero and the division yields infinity.
	/// </summary>
	public static float GetSpeed (float distance, float angleDeg)
	{
		float x = Mathf.Sin (2 * angleDeg * Mathf.Deg2Rad);
		float speed = Mathf.Sqrt ((distance * Physics.gravity.magnitude) / (x * 2));
		return speed;
	}
	
	/// <summary>
	/// Keeps the horizontal speed fixed and takes flight time as horizontal distance over speed. It
	/// solves for the vertical speed that covers the height change under gravity in that time, then
	/// scales it by 0.8. At distance 20, speed 10 and equal heights, t = 2 and y = 9.81·0.8 ≈ 7.85.
	/// </summary>
	public static Vector3 Velocity2 (Vector3 source, Vector3 target, float speed)
	{
		Vector3 dir = target - source;
		dir.y = 0;
		float time = dir.magnitude / speed;
		float upwards = Physics.gravity.magnitude * time / 2 - (source.y - target.y) / time;
		Vector3 velocity = dir.normalized * speed;
		velocity.y = upwards * 0.8f;
		return velocity;
	}

	/// <summary>
	/// Solves |delta + vel·t| = speed·t in the XZ plane as a·t² + b·t + c = 0. When the target is
	/// slower than speed, a is negative and (-b - sq)/(2a) is the positive root. The target's
	/// position after t seconds, including vel.y, is returned.
	/// </summary>
	public static Vector3 GetCollision (Vector3 tar, Vector3 vel, Vector3 source, float speed)
	{
		Vector3 delta = tar - source;
		
		float a = -speed * speed + vel.x * vel.x + vel.z * vel.z;
		
		float b = 2 * delta.x * vel.x + 2 * delta.z * vel.z;
		
		float c = delta.x * delta.x + delta.z * delta.z;

		float sq = Mathf.Sqrt (b * b - 4 * a * c);
		
		float t = (-b - sq) / (2 * a);
		
		return tar + vel * t;
	}
}
