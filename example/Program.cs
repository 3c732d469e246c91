using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: loads level 0, runs frames and reads typed commands from standard input, printing what the
/// screen shows after each one.
/// </summary>
public static class Program
{
	const string Help = "commands: click NAME [N] | press KEY | hold KEY | release KEY | wait SECONDS | tilt Y | platform NAME | show | quit";

	public static void Main()
	{
		Levels.Register();
		Host.LoadLevel(0);
		Host.Run(0.5f);
		Console.WriteLine(Help);
		Show();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			// Splitting into at most two parts keeps names that contain spaces whole. An empty
			// line gives an empty command, which falls to default.
			string[] w = line.Trim().Split(' ', 2);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			try
			{
				switch (w[0])
				{
					case "click":
						int n = 0;
						// For "click Buy 2", arg becomes "Buy" and n becomes 2. For "click Sail
						// away", TryParse fails and the whole text stays the name. Requiring space
						// > 0 keeps the name from being empty.
						int space = arg.LastIndexOf(' ');
						if (space > 0 && int.TryParse(arg.Substring(space + 1), out n)) arg = arg.Substring(0, space);
						if (!Host.Click(arg, n)) Console.WriteLine("no button: " + arg);
						Host.Run(0.5f);
						break;
					case "press": Host.Press(Key(arg)); Host.Run(0.5f); break;
					case "hold": Host.Hold(Key(arg)); Host.Run(0.5f); break;
					case "release": Host.Release(Key(arg)); Host.Run(0.5f); break;
					case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
					case "tilt": Input.acceleration = new Vector3(0, float.Parse(arg, CultureInfo.InvariantCulture), 0); Host.Run(0.5f); break;
					case "platform": Application.platform = Enum.Parse<RuntimePlatform>(arg); Host.Run(0.5f); break;
					case "show": break;
					case "quit": return;
					// Continue skips Show, so only the help text is printed.
					default: Console.WriteLine(Help); continue;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException)
			{
				// Unknown key or platform names throw ArgumentException, and bad numbers throw
				// FormatException. Both end up here without running frames or showing the screen.
				Console.WriteLine("bad command: " + line);
				continue;
			}
			Show();
		}
		Console.WriteLine("(quit)");
	}

	static KeyCode Key(string name) { return Enum.Parse<KeyCode>(name, true); }

	/// <summary>
	/// These count the entries already printed, so each URL and each error appears only once.
	/// </summary>
	static int errors, urls;

	static void Show()
	{
		Console.WriteLine("----");
		foreach (string s in Host.screen) Console.WriteLine(s);
		for (; urls < Host.openedUrls.Count; urls++) Console.WriteLine("opened: " + Host.openedUrls[urls]);
		for (; errors < Host.errors.Count; errors++) Console.WriteLine("error: " + Host.errors[errors]);
		Controller c = Controller.sharedController;
		if (c && c.ship)
		{
			Vector3 p = c.ship.position;
			// The {4:0%} format prints life progress as a percentage, so 0.75 shows as 75%.
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ship {0} at ({1:0}, {2:0}) heading {3:0}, life {4:0%}, level {5}, points {6}, money {7}",
				c.ship.title, p.x, p.z, c.ship.transform.eulerAngles.y, c.ship.GetLifeProgress(), c.level, c.points, c.moneys));
		}
		if (Game.sharedGame && Game.sharedGame.audio.isPlaying) Console.WriteLine("music: " + Game.sharedGame.audio.clip.name);
	}
}
