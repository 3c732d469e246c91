/*
 * Saves and restores a GameObject as a Hashtable. Save sends OnEncode, and each component writes
 * its keys into Hash. SaveChildren adds a "children" list with each child's name, world position
 * and rotation. Load decodes JSON into Hash and sends OnDecode to the object. It then instantiates
 * each child from its "resource" key, places it, parents it and sends it OnDecode with its own
 * Coder2, so a component reads the same keys it wrote.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>Save data of a GameObject: what its components write in OnEncode, plus its saved children.</summary>
public class Coder2
{
	public Hashtable Hash = new Hashtable();

	public static Coder2 Save(GameObject go)
	{
		Coder2 coder = new Coder2();
		go.SendMessage("OnEncode", coder, SendMessageOptions.DontRequireReceiver);
		return coder;
	}

	public static Coder2 Load(GameObject go, string json)
	{
		Coder2 coder = new Coder2();
		coder.Hash = (Hashtable)MiniJSON.JsonDecode(json);
		go.SendMessage("OnDecode", coder, SendMessageOptions.DontRequireReceiver);
		ArrayList children = coder.Hash["children"] as ArrayList;
		if (children != null)
		{
			foreach (Hashtable h in children)
			{
				Coder2 c = new Coder2();
				c.Hash = h;
				// Missing entries fall back to the origin and to the identity quaternion (0, 0, 0,
				// 1).
				float[] p = c.DecodeArray("position", new float[3]);
				float[] r = c.DecodeArray("rotation", new float[] { 0, 0, 0, 1 });
				// The child is created at its saved world position before it is parented. Setting
				// the parent keeps world placement, which matches the world values SaveChildren
				// stores.
				GameObject child = (GameObject)UnityEngine.Object.Instantiate(Resources.Load((string)h["resource"]),
					new Vector3(p[0], p[1], p[2]), new Quaternion(r[0], r[1], r[2], r[3]));
				child.name = (string)h["name"];
				child.transform.parent = go.transform;
				child.SendMessage("OnDecode", c, SendMessageOptions.DontRequireReceiver);
			}
		}
		return coder;
	}

	/// <summary>Saves each direct child that writes something, with its name, position and rotation.</summary>
	public static void SaveChildren(GameObject go, Coder2 coder)
	{
		ArrayList children = new ArrayList();
		foreach (Transform child in go.transform)
		{
			Coder2 c = Save(child.gameObject);
			// A child whose components write nothing is skipped. A child that writes nothing under
			// "resource" cannot be recreated by Load.
			if (c.Hash.Count == 0)
				continue;
			Vector3 p = child.position;
			Quaternion r = child.rotation;
			c.Encode("name", child.name);
			c.EncodeArray("position", new float[] { p.x, p.y, p.z });
			c.EncodeArray("rotation", new float[] { r.x, r.y, r.z, r.w });
			children.Add(c.Hash);
		}
		// This is set even when the list is empty, so Load always finds a list after a save.
		coder.Hash["children"] = children;
	}

	public void Encode(string key, int value)
	{
		Hash[key] = value;
	}

	public void Encode(string key, float value)
	{
		Hash[key] = value;
	}

	public void Encode(string key, string value)
	{
		Hash[key] = value;
	}

	public void EncodeArray<T>(string key, T[] values)
	{
		Hash[key] = new ArrayList(values);
	}

	/// <summary>0 when absent; JSON numbers come back as double.</summary>
	public int DecodeInt(string key)
	{
		// Convert rounds a double to the nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4.
		return Convert.ToInt32(Hash[key]);
	}

	public float DecodeFloat(string key)
	{
		return Convert.ToSingle(Hash[key]);
	}

	public T[] DecodeArray<T>(string key, T[] fallback)
	{
		IList list = Hash[key] as IList;
		if (list == null)
			return fallback;
		T[] a = new T[list.Count];
		for (int i = 0; i < a.Length; i++)
			a[i] = (T)Convert.ChangeType(list[i], typeof(T));
		return a;
	}
}
