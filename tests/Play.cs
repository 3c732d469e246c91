using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

using Xunit;

/// <summary>Starts the program as the start does, on fresh PlayerPrefs, and plays it through its screens.</summary>
public abstract class Play : IDisposable
{
	protected Play()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Restart();
	}

	public void Dispose()
	{
		Host.Reset();
		File.Delete(PlayerPrefs.path);
	}

	/// <summary>Ends the program and starts it again; PlayerPrefs stay.</summary>
	protected static void Restart()
	{
		Host.Reset();
		AndroidInApp.isSuccess = false;
		AndroidInApp.inAppProgress = true;
		AndroidAdMob.portEnterAmount = 0;
		AdLog.log.Clear();
		Levels.Register();
		Host.LoadLevel(0);
		Host.Run(0.2f);
	}

	protected static void Click(string name, int ordinal = 0)
	{
		Assert.True(Host.Click(name, ordinal), "no button " + name + " on:\n" + string.Join("\n", Host.screen));
		Host.Run(0.2f);
	}

	protected static void Press(KeyCode key)
	{
		Host.Press(key);
		Host.Run(0.2f);
	}

	/// <summary>Holds the key down for some frames, then lets it go.</summary>
	protected static void HoldThenRelease(KeyCode key)
	{
		Host.Hold(key);
		Host.Run(0.2f);
		Host.Release(key);
		Host.Run(0.2f);
	}

	protected static bool Shows(string line) { return Host.screen.Contains(line); }
	protected static int Count(string line) { return Host.screen.Count(s => s == line); }
	protected static Controller controller { get { return Controller.sharedController; } }
	protected static Ship ship { get { return controller.ship; } }

	/// <summary>Play, the first slot, a difficulty: the new game's ship sails with the start quest offered.</summary>
	protected static void NewGame(string difficulty = "Easy", int slot = 0)
	{
		Click("Play");
		Click("Empty", slot);
		Host.Run(0.2f);
		Click(difficulty);
	}

	protected static void AcceptStartQuest()
	{
		Host.Run(3.5f);
		Click("textureYes");
	}

	/// <summary>A new game whose start quest is accepted: the ship sails.</summary>
	protected static void Sail()
	{
		NewGame();
		AcceptStartQuest();
	}

	/// <summary>Puts the ship just outside the port and sails it in.</summary>
	protected static void Enter(string title)
	{
		Port port = UnityEngine.Object.FindObjectsOfType(typeof(Port)).Cast<Port>().First(p => p.title == title);
		ship.transform.position = port.transform.position - new Vector3(0, 0, port.radius + 2);
		ship.transform.rotation = Quaternion.identity;
		Host.Run(1);
	}

	/// <summary>Enter, where the Port screen opens.</summary>
	protected static void SailInto(string title)
	{
		Enter(title);
		Assert.True(Shows("label: " + title), string.Join("\n", Host.screen));
	}

	/// <summary>A shot of that power, from sender, lands on the target.</summary>
	protected static void Shoot(Target target, float power, Ship sender = null)
	{
		Missile shot = new GameObject("Ball").AddComponent<Missile>();
		shot.power = power;
		shot.sender = sender ? sender.gameObject : null;
		target.Hit(shot);
	}

	/// <summary>An enemy ship 30 units ahead of the player's.</summary>
	protected static Ship EnemyAhead()
	{
		Ship enemy = UnityEngine.Object.FindObjectsOfType(typeof(Ship)).Cast<Ship>().First(s => s != ship);
		enemy.transform.position = ship.position + ship.transform.forward * 30;
		World.sharedWorld.NeedUpdate();
		return enemy;
	}
}
