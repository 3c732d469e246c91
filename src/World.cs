using System.Collections.Generic;
using UnityEngine;

public class World : MonoBehaviour
{
	public static World sharedWorld;
	/// <summary>X/Z extent of the sea, centred on the origin.</summary>
	public static Rect bounds = new Rect(-500, -500, 1000, 1000);
	/// <summary>Sailing speed-up set by ControllerSail.</summary>
	public static float timeScale = 1;
	List<Target> _targets;

	void Awake()
	{
		sharedWorld = this;
	}

	public void NeedUpdate()
	{
		_targets = null;
	}

	/// <summary>Targets found at the last update; may hold destroyed ones.</summary>
	public List<Target> targets
	{
		get
		{
			if (_targets == null)
			{
				_targets = new List<Target>();
				foreach (Target t in FindObjectsOfType(typeof(Target)))
					_targets.Add(t);
			}
			return _targets;
		}
	}
}
