using UnityEngine;

public class Port : MonoBehaviour
{
	public string title;
	public AudioClip music;
	public ShipFake[] ships;
	public float radius = 20;
	// False at first, so a ship that starts inside enters only after it has left.
	bool outside;

	protected void Update()
	{
		Controller c = Controller.sharedController;
		if (c && c.ship)
		{
			Vector3 d = c.ship.position - transform.position;
			d.y = 0;
			bool inside = d.magnitude < radius;
			if (inside && outside)
			{
				c.ShipPortEnter(this);
				AndroidAdMob.ShowInterstitialAd();
			}
			outside = !inside;
		}
	}
}
