/*
 * Plays voyages at sea to check steering by keys, wheel buttons and tilt, firing and ammunition,
 * kills and levelling, ports, the market, the shipyard's repair, upgrade and purchase, the
 * player's death, and difficulty. Helpers read the ship's signed heading, count missiles sent by
 * the player's ship, and bring the ship into the Eastbay shipyard. Most tests start with Sail()
 * and end by asserting the host logged no errors.
 */
using System.Linq;
using UnityEngine;

namespace Tests;

using Xunit;

public class VoyageTests : Play
{
	/// <summary>
	/// DeltaAngle maps the 0 to 360 euler angle into -180 to 180, so a ship turned 10 degrees left
	/// reads -10, not 350.
	/// </summary>
	static float Heading() { return Mathf.DeltaAngle(0, ship.transform.eulerAngles.y); }

	/// <summary>
	/// Only missiles whose sender is the player's ship count, so enemy fire does not inflate the
	/// number.
	/// </summary>
	static int Shots() { return Object.FindObjectsOfType(typeof(Missile)).Count(m => ((Missile)m).sender == ship.gameObject); }

	static void Shipyard()
	{
		Sail();
		SailInto("Eastbay");
		Click("textureShipyard");
	}

	[Fact]
	public void TheArrowKeysSailAndTurnTheShip()
	{
		Sail();
		Vector3 p = ship.position;
		Host.Hold(KeyCode.RightArrow);
		Host.Run(1);
		Host.Release(KeyCode.RightArrow);
		Host.Run(0.2f);
		float h = Heading();
		Assert.True(h > 5);
		Host.Run(1);
		// After the key is released and 0.2 seconds pass, the heading must hold to three decimals,
		// so turning stops on release.
		Assert.Equal(h, Heading(), 3);
		Host.Hold(KeyCode.LeftArrow);
		Host.Run(1);
		Assert.True(Heading() < h - 5);
		Assert.True(Vector3.Distance(p, ship.position) > 10);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OnAndroidTheWheelButtonsTurnTheShip()
	{
		Sail();
		Application.platform = RuntimePlatform.Android;
		Click("textureWheelRight");
		Host.Run(1);
		Assert.True(Heading() > 5);
		Click("textureWheelLeft");
		Click("textureWheelLeft");
		float h = Heading();
		Host.Run(1);
		Assert.True(Heading() < h - 5);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OnAndroidWithTiltControlTheShipTurnsByTilt()
	{
		Click("Options");
		// The Wheel button toggles the control scheme to Tilt.
		Click("Wheel");
		Assert.True(Shows("button: Tilt"));
		Click("textureExit");
		Sail();
		Application.platform = RuntimePlatform.Android;
		// A tilt of -0.5 in y turns the ship right and +0.5 turns it left, past zero within two
		// seconds.
		Input.acceleration = new Vector3(0, -0.5f, 0);
		Host.Run(1);
		// Under tilt control the wheel buttons are not drawn.
		Assert.False(Shows("button: textureWheelRight"));
		Assert.True(Heading() > 5);
		Input.acceleration = new Vector3(0, 0.5f, 0);
		Host.Run(2);
		Assert.True(Heading() < 0);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SpaceFiresAtAnEnemyInRange()
	{
		Sail();
		Ship enemy = EnemyAhead();
		Press(KeyCode.Space);
		Assert.True(Shots() > 0);
		Host.Run(3);
		Assert.True(enemy.GetLifeProgress() < 1);
		// Behind the camera and to its right, the enemy is marked on the screen's right edge.
		Transform eye = Camera.main.transform;
		// The enemy is put 5 units behind the camera and 2 to its right.
		enemy.transform.position = eye.position - eye.forward * 5 + eye.right * 2;
		Host.Frame();
		Cursor cursor = (Cursor)Object.FindObjectOfType(typeof(Cursor));
		// The cursor keeps two children per target, so a target's marker is the child at twice its
		// index.
		Transform marker = cursor.transform.Cast<Transform>().ElementAt(2 * cursor.targets.IndexOf(enemy));
		Vector3 v = cursor.guiCamera.WorldToViewportPoint(marker.position);
		// Viewport x of 1 is the right edge; y between 0.4 and 0.6 keeps it near the middle.
		Assert.Equal(1, v.x, 3);
		Assert.InRange(v.y, 0.4f, 0.6f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ACrushedEnemyRaisesPointsAndLevelAndGivesSkillPoints()
	{
		Sail();
		// 50 points short of two levels; the pirate's life, 80, is the points it gives.
		controller.points = Controller.GetLevelCost(16) - Controller.GetLevelCost(14) - 50;
		Ship enemy = EnemyAhead();
		// One point of life is left so a single volley sinks the pirate.
		enemy.damage = enemy.life - 1;
		Press(KeyCode.Space);
		Host.Run(3);
		// A destroyed Unity object compares as false.
		Assert.False(enemy);
		Assert.Equal(16, controller.level);
		Assert.Equal(30, controller.points);
		Assert.Equal(6, controller.skillPoints);
		Assert.True(controller.moneys > 20000);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheAmmunitionKeysSpendAmmunitionFromTheHold()
	{
		Sail();
		Ship enemy = EnemyAhead();
		// A large life keeps the enemy afloat through all three volleys.
		enemy.life = 10000;
		Hold hold = controller.hold;
		hold.items[(int)Good.Knippel] = hold.items[(int)Good.Carcass] = hold.items[(int)Good.Bomb] = 1;
		for (int i = 0; i < 3; i++)
		{
			// Keypad1 to Keypad3 spend Knippel, Carcass and Bomb in turn, which needs those goods
			// to be consecutive in Good.
			Press(KeyCode.Keypad1 + i);
			Assert.Equal(0, hold.items[(int)Good.Knippel + i]);
			Assert.True(Shots() > 0);
			Host.Run(3);
		}
		Assert.True(enemy.damage > 0);
		// With the hold's ammunition spent, Keypad1 fires nothing.
		Press(KeyCode.Keypad1);
		Assert.Equal(0, Shots());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SailingIntoAPortOpensThePortScreen()
	{
		Sail();
		SailInto("Eastbay");
		Assert.Equal("Eastbay", controller.port.title);
		Assert.True(Shows("button: textureMarket"));
		Assert.Equal(1, PlayerPrefs.GetInt("EnterPortAmount"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AShipLeavingAPortDoesNotEnterItAgainUntilItHasBeenOutside()
	{
		Sail();
		SailInto("Eastbay");
		Click("textureSetSail");
		Host.Run(0.5f);
		// Half a second after leaving, the port's name is gone and the entry count is still 1; the
		// second SailInto then checks the port can be entered again.
		Assert.False(Shows("label: Eastbay"));
		Assert.Equal(1, PlayerPrefs.GetInt("EnterPortAmount"));
		SailInto("Eastbay");
	}

	[Fact]
	public void TheMarketBuysSellsTradesAndCancels()
	{
		Sail();
		SailInto("Eastbay");
		Hold hold = controller.hold;
		hold.items[(int)Good.Rum] = 20;
		Click("textureMarket");
		int grain = Hold.GetPrice(0, Good.Grain, ship.position), rum = Hold.GetPrice(0, Good.Rum, ship.position), knippel = Hold.GetPrice(0, Good.Knippel, ship.position);
		// Up on Grain buys 10, Down on the second row sells 10 Rum, and Up on Knippel buys 1.
		Click("textureUp");
		Click("textureDown", 1);
		Click("textureUp", (int)Good.Knippel);
		int money = 20000 - 10 * grain + 10 * rum - knippel;
		Assert.True(Shows("label: " + money + "$"));
		// Cargo is 20 - 10 + 10 + 1 = 21 of 100.
		Assert.True(Shows("label: 21/100"));
		// Money changes only when the deal is confirmed.
		Assert.Equal(20000, controller.moneys);
		Click("textureYes");
		Assert.Equal(money, controller.moneys);
		Assert.Equal(new[] { 10, 10, 0, 0, 0, 0, 1, 0, 0 }, hold.items);
		Assert.True(Shows("button: textureMarket"));
		Click("textureMarket");
		Click("textureUp");
		// No cancels the deal, so money and cargo stay as they were.
		Click("textureNo");
		Assert.Equal(money, controller.moneys);
		Assert.Equal(21, hold.GetCount());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheShipyardRepairsTheShip()
	{
		Shipyard();
		ship.damage = 0.05f;
		Click("textureRepair");
		Assert.True(Shows("label: Your ship does not need repairs."));
		Click("textureYes");
		ship.damage = 50;
		controller.moneys = 0;
		Click("textureRepair");
		Assert.True(Shows("label: You have no money for repairs."));
		Click("textureYes");
		// Half the Sloop's life costs 0.3 * 0.5 * 5000; $300 repairs 300 * 4 * 100 / 5000 points.
		controller.moneys = 300;
		Click("textureRepair");
		Assert.True(Shows("label: You want to repair the ship in part for $ 300?"));
		Click("textureYes");
		Assert.Equal(0, controller.moneys);
		// The $300 repairs 24 points, so damage falls from 50 to 26.
		Assert.Equal(26, ship.damage, 3);
		Click("textureYes");
		controller.moneys = 20000;
		Click("textureRepair");
		// The remaining 26 points cost 0.3 * 0.26 * 5000 = 390, leaving 20000 - 390 = 19610.
		Assert.True(Shows("label: Do you want to repair the ship for $ 390?"));
		Click("textureYes");
		Assert.True(Shows("label: Your ship repaired!"));
		Assert.Equal(19610, controller.moneys);
		Assert.Equal(0, ship.damage);
		// Repair skill 3 lowers the price to $584; paying it in full still repairs all the damage.
		Click("textureYes");
		controller.skillPoints = 3;
		for (int i = 0; i < 3; i++) controller.IncSkill(Skills.Repair);
		ship.damage = 50;
		Click("textureRepair");
		Assert.True(Shows("label: Do you want to repair the ship for $ 584?"));
		Click("textureYes");
		Assert.Equal(0, ship.damage);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheUpgradeRaisesALevelForAPriceThatDoublesPerLevel()
	{
		Shipyard();
		Click("textureUpgrade");
		// The Sloop's price is 5000; a level costs 5000 / 16, then doubles.
		Assert.Equal(3, Count("label: $ 312"));
		Click("textureCannon");
		Click("textureCannon");
		Click("textureSail");
		// Cannon twice costs 312 then 625, and Sail once costs 312; the next Cannon level shows $
		// 1250.
		Assert.Equal(20000 - 312 - 625 - 312, controller.moneys);
		Assert.Equal(2, ship.levelCannon);
		Assert.Equal(1, ship.levelSail);
		Assert.True(Shows("label: $ 1250"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BuyingAShipReplacesTheOldWhereItWas()
	{
		Sail();
		controller.skills[(int)Skills.Charisma] = 2;
		controller.moneys = 50000;
		// Without its quest, entering Northport opens the Port screen, not the quest's end.
		Object.Destroy(controller.GetComponentsInChildren<Quest>()[0].gameObject);
		SailInto("Northport");
		Click("textureShipyard");
		// The first Buy opens the ship list and the second buys the Brig.
		Click("textureBuy");
		Ship old = ship;
		Vector3 p = ship.position;
		Click("textureBuy");
		// 40000 less 5% twice
		Assert.True(Shows("label: A you sure want to buy Brig for 36100$?"));
		Click("textureYes");
		Assert.Equal("Brig", ship.title);
		Assert.Equal(p, ship.position);
		Assert.False(old);
		// 50000 - 36100 leaves 13900.
		Assert.Equal(13900, controller.moneys);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ThePlayersShipCrushedOpensTheFailScreenWhoseButtonReloadsTheLevel()
	{
		Sail();
		SailInto("Eastbay");
		Click("textureSetSail");
		// One point of life is left so the enemy's fire sinks the player within five seconds.
		ship.damage = ship.life - 1;
		EnemyAhead();
		Host.Run(5);
		Assert.Null(controller.ship);
		Assert.True(Shows("label: You died..."));
		Click("textureYes");
		Host.Run(1);
		// The reload brings back an undamaged ship.
		Assert.Equal(0, ship.damage);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DifficultyScalesTheDamageEnemiesDoToThePlayer()
	{
		Sail();
		Ship enemy = EnemyAhead();
		float[] done = new float[3];
		for (int d = 0; d < 3; d++)
		{
			controller.difficult = d;
			ship.damage = 0;
			// The same 10-point shot from the enemy is repeated at difficulty 0, 1 and 2, and the
			// damage taken must rise with each.
			Shoot(ship, 10, enemy);
			done[d] = ship.damage;
		}
		Assert.True(done[0] < done[1] && done[1] < done[2]);
		Shoot(enemy, 10, ship);
		// Damage the player deals is not scaled: a 10-point shot does exactly 10.
		Assert.Equal(10, enemy.damage);
		// A life bar takes a progress as soon as it is made, before the player loop has run it.
		Bar bar = new GameObject("Bar").AddComponent<Bar>();
		bar.progress = 0.25f;
		Assert.Equal(0.25f, bar.transform.localScale.x, 3);
	}
}
