/*
 * Copies splashSource at a given point, then destroys the copy two seconds later.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
	public GameObject splashSource;

	public void Hit(Vector3 point)
	{
		if (splashSource) Destroy(Instantiate(splashSource, point, Quaternion.identity), 2);
	}
}
