/*
 * Builds the game's two levels in code. Register hands Host one build callback per level.
 * BuildMenu creates the objects that persist from the menu, and BuildSail creates the sea scene.
 * Fill uses reflection to give each empty public asset field a placeholder. BuildSail has to run
 * its steps in order: the missile prefabs come first because every ship takes them, the ships come
 * before the ports that offer them for sale and before the pirate copies, and the quests and
 * controller states come before the Controller that receives them.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds level 0 (the main menu) and level 1 ('Sail') in code from the game's
/// own classes, with blank placeholder textures and clips named after the fields they fill.
/// </summary>
public static class Levels
{
	public static void Register()
	{
		// Program loads index 0 first, so the menu must be registered under 0.
		Host.RegisterLevel(0, "Menu", BuildMenu);
		Host.RegisterLevel(1, "Sail", BuildSail);
	}

	/// <summary>Fills every empty Texture, AudioClip, GUISkin and Material field with a placeholder named after it.</summary>
	static T Fill<T>(T c) where T : Component
	{
		// GetFields without binding flags returns public fields only, so private fields such as
		// Game.music are left alone. Types are compared exactly, so a Texture[] or a
		// subclass-typed field is never filled; arrays are set through Textures instead.
		foreach (FieldInfo f in c.GetType().GetFields())
			if (f.GetValue(c) == null)
			{
				// The null check keeps anything already assigned, so Fill can run before or after
				// wiring. Only GUISkin placeholders get no name.
				if (f.FieldType == typeof(Texture)) f.SetValue(c, new Texture(f.Name));
				else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip(f.Name));
				else if (f.FieldType == typeof(GUISkin)) f.SetValue(c, new GUISkin());
				else if (f.FieldType == typeof(Material)) f.SetValue(c, new Material { name = f.Name });
			}
		return c;
	}

	/// <summary>
	/// Builds names by appending the index, so Textures("textureGoods", 9) yields textureGoods0
	/// through textureGoods8, one for each of the nine Good slots.
	/// </summary>
	static Texture[] Textures(string prefix, int count)
	{
		Texture[] r = new Texture[count];
		for (int i = 0; i < count; i++) r[i] = new Texture(prefix + i);
		return r;
	}

	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		GameObject go = Host.Prefab(name);
		// The parent is set before localPosition so that the offset is measured from the parent
		// rather than from the world origin.
		go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	static void BuildMenu()
	{
		GameObject game = new GameObject("Game");
		// Game plays music through its own object's audio component, so the AudioSource has to
		// live on this same object.
		game.AddComponent<AudioSource>();
		Fill(game.AddComponent<Game>());
		Fill(new GameObject("MainMenu").AddComponent<MainMenu>());
		new GameObject("AndroidInApp").AddComponent<AndroidInApp>();
		new GameObject("AndroidAdMob").AddComponent<AndroidAdMob>();
		new GameObject("FullScreenAd").AddComponent<FullScreenAd>();
		GameObject ads = new GameObject("InterAdCheck");
		CountryDetection detection = ads.AddComponent<CountryDetection>();
		// InterAdCheck is given the CountryDetection that sits on its own object.
		ads.AddComponent<InterAdCheck>().countryDetection = detection;
	}

	static Missile MakeMissile(string name)
	{
		GameObject go = Host.Prefab(name);
		go.AddComponent<Renderer>();
		return go.AddComponent<Missile>();
	}

	static Ship MakeShip(string title, float life, float speed, int capacity, int cannons, float damage, int level, int price, Missile[] ammo)
	{
		GameObject go = Host.Prefab(title);
		go.AddComponent<Renderer>();
		Ship ship = go.AddComponent<Ship>();
		ship.title = title;
		ship.life = life;
		ship.speed = speed;
		ship.cargoCapacity = capacity;
		ship.cannonCount = cannons;
		ship.cannonDamage = damage;
		ship.requiredLevel = level;
		ship.price = price;
		ship.radar = go.AddComponent<Radar>();
		// The array length equals cannonCount, so Shoot fires exactly this many cannons.
		ship.cannons = new Cannon[cannons];
		for (int i = 0; i < cannons; i++)
		{
			// Even indices go on the left (x = -1.5) and odd ones on the right (1.5). Integer
			// division pairs the rows: for a 6-cannon brig, z runs -1, -1, 0, 0, 1, 1.
			GameObject c = Child(go, "Cannon", new Vector3(i % 2 == 0 ? -1.5f : 1.5f, 1, i / 2 - 1));
			Cannon cannon = c.AddComponent<Cannon>();
			cannon.fireEmiter = Child(c, "Fire", Vector3.zero).AddComponent<ParticleEmitter>();
			cannon.smokeEmiter = Child(c, "Smoke", Vector3.zero).AddComponent<ParticleEmitter>();
			ship.cannons[i] = cannon;
		}
		// ammo needs at least four entries in the order Ball, Knippel, Carcass, Bomb. Every ship
		// shares the same four missile prefabs.
		ship.ballSource = ammo[0];
		ship.knippelSource = ammo[1];
		ship.carcassSource = ammo[2];
		ship.bombSource = ammo[3];
		Child(go, "Mast", new Vector3(0, 4, 0)).AddComponent<Cinematic>();
		Child(go, "Hull", Vector3.zero).AddComponent<Cinematic>();
		// The ship is registered under its title, which is the string Ship.OnEncode writes as
		// "resource". That lets Coder2.Load find it again.
		Host.RegisterResource(title, go);
		return ship;
	}

	static Quest MakeQuest(string name, Vector3 position, string title, string description, string task, int points, string next)
	{
		GameObject go = Host.Prefab(name);
		go.transform.position = position;
		Quest q = Fill(go.AddComponent<Quest>());
		// Fill gave these four Texture fields placeholders, so they are cleared again here. If
		// failSlide stayed set, Quest.ShipCrushed would take over the ship's loss for every
		// accepted quest, not only for quests with a failMessage.
		q.completeActor = q.descriptionSlide = q.completeSlide = q.failSlide = null;
		q.title = title;
		q.description = description;
		q.task = task;
		q.points = points;
		q.nextQuest = next;
		GameObject mark = Child(go, "Mark", new Vector3(0, 5, 0));
		mark.AddComponent<Renderer>();
		mark.AddComponent<Blink>();
		// The quest is registered under its object name, which Quest.OnEncode writes back without
		// "(Clone)". The nextQuest strings below must match these names.
		Host.RegisterResource(name, go);
		return q;
	}

	static Port MakePort(string title, Vector3 position, float heading)
	{
		GameObject go = new GameObject(title);
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0, heading, 0);
		Port port = go.AddComponent<Port>();
		port.title = title;
		// An empty array rather than null means a port with nothing for sale still has a usable
		// ships list.
		port.ships = new ShipFake[0];
		return port;
	}

	static T State<T>(string name) where T : ControllerState
	{
		return Fill(Host.Prefab(name).AddComponent<T>());
	}

	static void BuildSail()
	{
		GameObject main = new GameObject("Main Camera");
		main.tag = "MainCamera";
		// Unity's Camera.main looks cameras up by the "MainCamera" tag.
		main.AddComponent<CameraOperator>().fieldOfView = 60;
		GameObject guiCamera = new GameObject("GUI Camera");
		Cursor cursor = Fill(guiCamera.AddComponent<Cursor>());
		cursor.guiCamera = guiCamera.AddComponent<Camera>();
		cursor.markerSource = Host.Prefab("Marker").AddComponent<Renderer>().transform;
		cursor.lifebarSource = Host.Prefab("Lifebar").AddComponent<Renderer>().transform;
		new GameObject("World").AddComponent<World>();
		GameObject splash = Host.Prefab("Splash");
		splash.AddComponent<ParticleEmitter>();
		new GameObject("Water").AddComponent<Water>().splashSource = splash;

		// This order must match the indices MakeShip reads from ammo.
		Missile[] ammo = { MakeMissile("Ball"), MakeMissile("Knippel"), MakeMissile("Carcass"), MakeMissile("Bomb") };
		// The arguments are title, life, speed, capacity, cannons, damage, required level, price
		// and ammo. The sloop is the starting ship, given to the Controller below.
		Ship sloop = MakeShip("Sloop", 100, 5, 100, 2, 10, 0, 5000, ammo);
		Ship brig = MakeShip("Brig", 250, 6, 300, 6, 12, 16, 40000, ammo);
		Ship frigate = MakeShip("Frigate", 500, 7, 600, 10, 15, 20, 120000, ammo);
		Ship pirate = MakeShip("Pirate", 80, 4, 50, 2, 8, 0, 3000, ammo);
		pirate.gameObject.AddComponent<ShipAI>();
		// The other ships keep group 0. Radar treats a different group as an opponent, so pirates
		// and the player fight each other.
		pirate.group = 1;

		Port north = MakePort("Northport", new Vector3(0, 0, 150), 180);
		MakePort("Eastbay", new Vector3(300, 0, -100), 270);
		MakePort("Westcove", new Vector3(-300, 0, 300), 90);
		// These two slots replace the empty array MakePort set. The display ships stand at x = 30
		// and 45, z = 150, beside Northport.
		north.ships = new ShipFake[2];
		Ship[] forSale = { brig, frigate };
		for (int i = 0; i < forSale.Length; i++)
		{
			GameObject fake = new GameObject("ShipFake");
			fake.transform.position = new Vector3(30 + 15 * i, 0, 150);
			fake.transform.parent = north.transform;
			north.ships[i] = fake.AddComponent<ShipFake>();
			north.ships[i].shipSource = forSale[i];
		}
		// Two copies of the pirate prefab are placed in the world. The prefab itself stays as the
		// source.
		Object.Instantiate(pirate, new Vector3(250, 0, 0), Quaternion.identity);
		Object.Instantiate(pirate, new Vector3(-250, 0, 150), Quaternion.identity);

		// The quests chain through nextQuest: StartQuest, then Delivery, then Patrol, which ends
		// with null.
		Quest start = MakeQuest("StartQuest", Vector3.zero, "A new captain", "The harbour master of Northport waits for you.", "Sail to Northport.", 500, "Delivery");
		start.mandatory = true;
		start.completeMessage = "Welcome to Northport, captain.";
		Quest delivery = MakeQuest("Delivery", new Vector3(280, 0, -90), "Delivery", "A merchant needs a letter taken to Eastbay.", "Take the letter to Eastbay.", 40000, "Patrol");
		delivery.completeMessage = "The merchant pays you well.";
		// A failMessage makes this quest take over the ship's loss in Quest.ShipCrushed.
		Quest patrol = MakeQuest("Patrol", new Vector3(-280, 0, 280), "Patrol", null, "Patrol the sea and report to Westcove.", 1000, null);
		patrol.failMessage = "Your ship is lost, and the patrol with it.";

		GameObject message = Host.Prefab("Message");
		message.AddComponent<GUIText>();
		message.AddComponent<MessageFade>();
		GameObject explosion = Host.Prefab("Explosion");
		explosion.AddComponent<ParticleEmitter>();

		ControllerSail sail = State<ControllerSail>("Sail");
		GameObject sailGui = Child(sail.gameObject, "SailGui", Vector3.zero);
		sail.sailGui = Fill(sailGui.AddComponent<SailGui>());
		sail.sailGui.lifeBar = Child(sailGui, "LifeBar", Vector3.zero).AddComponent<Bar>();
		ControllerMap map = State<ControllerMap>("Map");
		map.textureGoods = Textures("textureGoods", 9);
		ControllerMarket market = State<ControllerMarket>("Market");
		// Map and market each get their own array of the same names.
		market.textureGoods = Textures("textureGoods", 9);
		ControllerPort port = State<ControllerPort>("Port");
		port.sailMusic = new AudioClip[] { new AudioClip("sailMusic0"), new AudioClip("sailMusic1") };
		ControllerHelp help = State<ControllerHelp>("Help");
		help.images = Textures("images", 3);
		help.infos = new string[] { "Steer with the wheel and fire when an enemy is near.", "Buy goods cheap and sell them dear in the market.", "Repair, upgrade or buy ships in the shipyard." };

		GameObject controller = new GameObject("Controller");
		Controller c = controller.AddComponent<Controller>();
		// The player starts with 20000 money.
		c.moneys = 20000;
		c.sourceShip = sloop;
		c.startQuestSource = start;
		c.messageSource = message.GetComponent<GUIText>();
		c.startExplosionSource = explosion.transform;
		c.states = new ControllerState[] { State<ControllerSelectDifficult>("Difficult"), sail, map, port, market,
			State<ControllerShipyard>("Shipyard"), State<ControllerUpgrade>("Upgrade"), State<ControllerBuy>("Buy"),
			State<ControllerBuyCoins>("BuyCoins"), help, State<ControllerQuest>("Quest"), State<ControllerFail>("Fail") };
	}
}
