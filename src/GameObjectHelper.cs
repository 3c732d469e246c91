using UnityEngine;

public static class GameObjectHelper
{
	/// <summary>The T on the direct child named name, or null.</summary>
	public static T FindChildren<T>(GameObject go, string name) where T : Component
	{
		foreach (Transform child in go.transform)
		{
			if (child.name == name)
				return child.GetComponent<T>();
		}
		return null;
	}
}
