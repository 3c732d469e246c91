using UnityEngine;

/// <summary>Fades the message text out over duration seconds, then destroys it.</summary>
public class MessageFade : MonoBehaviour
{
	public float duration = 3;
	float time;

	void Update()
	{
		time += Time.deltaTime;
		Color c = guiText.material.color;
		c.a = Mathf.Clamp01(1 - time / duration);
		guiText.material.color = c;
		if (time >= duration)
			Destroy(gameObject);
	}
}
