/*
 * Drives the game through its menus and voyages to check saving. Entering a port writes the game
 * into a slot, a restart lists that slot by port name and date, and picking the slot restores the
 * ship, captain, hold and quests. The fail screen's reload returns to the last save, and a slot is
 * deleted only after its confirmation. Each test ends by asserting the host logged no errors.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Tests;

using Xunit;

public class SaveTests : Play
{
	/// <summary>
	/// The port name, a space, then the current date's three-letter month and two-digit day,
	/// matching the title a slot button carries.
	/// </summary>
	static string Title(string port) { return string.Format("{0} {1:MMM-dd}", port, DateTime.Now); }

	[Fact]
	public void EnteringAPortSavesToTheChosenSlot()
	{
		NewGame(slot: 1);
		AcceptStartQuest();
		SailInto("Westcove");
		Restart();
		Click("Play");
		Assert.True(Shows("button: " + Title("Westcove")));
		// NewGame was given slot 1, yet the title lands in GetSlotTitle(2) while GetSlotTitle(1)
		// stays "Empty", so the two calls number slots one apart.
		Assert.Equal(Title("Westcove"), Game.GetSlotTitle(2));
		Assert.Equal("Empty", Game.GetSlotTitle(1));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ChoosingASavedSlotAfterARestartBringsTheGameBack()
	{
		NewGame("Hard");
		AcceptStartQuest();
		// The ship is swapped for a Brig before the save, so the load must restore the bought ship
		// and not the starting one.
		controller.NewShip((Ship)Resources.Load("Brig", typeof(Ship)));
		ship.Moving(); // Sail started the old ship moving
		ship.damage = 30;
		ship.levelCannon = 1;
		ship.levelArmor = 2;
		ship.levelSail = 3;
		controller.moneys = 1234;
		controller.points = 321;
		controller.skillPoints = 2;
		controller.skills[(int)Skills.Luck] = 4;
		controller.hold.items[(int)Good.Silk] = 70;
		Quest delivery = (Quest)UnityEngine.Object.Instantiate(Resources.Load("Delivery", typeof(Quest)));
		delivery.transform.parent = controller.transform;
		delivery.state = Quest.State.Completed;
		SailInto("Westcove");
		Vector3 at = ship.position;
		Restart();
		Click("Play");
		Click(Title("Westcove"));
		Assert.Equal("Brig", ship.title);
		// The reload only needs to land within 10 units of where the ship entered the port.
		Assert.True(Vector3.Distance(at, ship.position) < 10);
		Assert.Equal(new float[] { 30, 1, 2, 3 }, new[] { ship.damage, ship.levelCannon, ship.levelArmor, ship.levelSail });
		// Level 14 and difficulty 2 are not set here; they come from the starting state and the
		// "Hard" choice.
		Assert.Equal(new[] { 1234, 14, 321, 2, 4, 2, 70 }, new[] { controller.moneys, controller.level, controller.points,
			controller.skillPoints, controller.GetSkill(Skills.Luck), controller.difficult, controller.hold.GetCount(Good.Silk) });
		Assert.Equal(new[] { "A new captain Accepted", "Delivery Completed" },
			controller.GetComponentsInChildren<Quest>().Select(q => q.title + " " + q.state));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheFailScreensReloadGoesBackToTheLastSave()
	{
		Sail();
		Vector3 at = ship.position;
		// The ship is moved 100 units and money set to 5 after the last save, so the reload must
		// put both back.
		ship.transform.position += new Vector3(100, 0, 0);
		controller.moneys = 5;
		Shoot(ship, 1000);
		Host.Run(0.2f);
		Assert.True(Shows("label: You died..."));
		Click("textureYes");
		Host.Run(0.2f);
		Assert.Equal(20000, controller.moneys);
		Assert.True(Vector3.Distance(at, ship.position) < 5);
		Assert.Equal(Quest.State.Accepted, controller.GetComponentsInChildren<Quest>().Single().state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DeletingASlotAfterItsConfirmationEmptiesItAndNoKeepsIt()
	{
		Sail();
		Restart();
		Click("Play");
		// On the slot list "textureNo" starts a deletion; the first No on the question keeps the
		// slot, and the later Yes deletes it.
		Click("textureNo");
		Assert.True(Shows("label: Do you really want to delete a saved game?"));
		Click("textureNo");
		Assert.True(Shows("button: " + Title("Sea")));
		Click("textureNo");
		Click("textureYes");
		// After the deletion every slot button reads Empty and the slot's stored data is the empty
		// string.
		Assert.Equal(4, Count("button: Empty"));
		Assert.Equal("", Game.GetSlotData(1));
		Assert.Empty(Host.errors);
	}
}
