// Stand-in for the Messenger event-bus script: dispatches by message name.
using System;
using System.Collections.Generic;

public static class Messenger
{
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>();
	static Action Get(string name) => table.TryGetValue(name, out var a) ? a : null;
	public static void AddListener(string name, Action a) => table[name] = Get(name) + a;
	public static void RemoveListener(string name, Action a) => table[name] = Get(name) - a;
	public static void Invoke(string name) => Get(name)?.Invoke();
}
