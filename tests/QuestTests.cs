/*
 * Checks the quest flow: the delayed offer, accepting and declining, completion on entering a goal
 * port, the map journal, a ship loss taken over by a quest, and level-ups from a reward. Add
 * clones a quest asset from Resources, sets its state and parents it under the controller. Quests
 * then finds it with GetComponentsInChildren, which in the stub skips inactive objects.
 */
using System.Linq;
using UnityEngine;

namespace Tests;

using Xunit;

public class QuestTests : Play
{
	static Quest Add(string name, Quest.State state = Quest.State.Normal)
	{
		Quest q = (Quest)Object.Instantiate(Resources.Load(name, typeof(Quest)));
		q.state = state;
		// Parenting under the controller is what lets Quests() see the clone. Parent is set after
		// state, and the setter keeps the clone's world position.
		q.transform.parent = controller.transform;
		return q;
	}

	static Quest[] Quests() { return controller.GetComponentsInChildren<Quest>(); }

	[Fact]
	public void ANewGameOffersTheStartQuestAfterThreeSecondsAndAcceptTakesIt()
	{
		NewGame();
		Host.Run(2.5f);
		Assert.False(Shows("label: A new captain"));
		// Nothing is offered at 2.5 seconds but the offer is there at 3.0 seconds, which puts the
		// delay in that last half second.
		Host.Run(0.5f);
		Assert.True(Shows("label: Objective: Sail to Northport."));
		Click("textureYes");
		Assert.False(Shows("label: A new captain"));
		Assert.Equal(Quest.State.Accepted, Quests().Single().state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AQuestWithADescriptionIsOfferedAndOneWithoutIsTakenWithItsTaskShown()
	{
		Sail();
		Quest patrol = Add("Patrol");
		Quest delivery = Add("Delivery");
		Host.Run(3);
		Assert.Equal(Quest.State.Accepted, patrol.state);
		Assert.True(Shows("text: Patrol the sea and report to Westcove."));
		Assert.Equal(Quest.State.Normal, delivery.state);
		Assert.True(Shows("label: A merchant needs a letter taken to Eastbay."));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DecliningDropsAQuestButAMandatoryOneHasNoDecline()
	{
		NewGame();
		Host.Run(3.5f);
		// The mandatory start quest shows only the accept button. The Delivery quest added next
		// can be declined.
		Assert.True(Shows("button: textureYes"));
		Assert.False(Shows("button: textureNo"));
		Click("textureYes");
		Add("Delivery");
		Host.Run(3);
		Click("textureNo");
		Host.Run(3);
		Assert.False(Shows("label: Delivery"));
		Assert.Equal("A new captain", Quests().Single().title);
	}

	[Fact]
	public void EnteringTheGoalPortCompletesTheQuestThenOffersTheNextOne()
	{
		Sail();
		Enter("Northport");
		Assert.True(Shows("label: Welcome to Northport, captain."));
		Assert.Equal(500, controller.points);
		Click("textureYes");
		Assert.True(Shows("label: Northport"));
		Host.Run(3);
		Assert.True(Shows("label: A merchant needs a letter taken to Eastbay."));
		Assert.Equal("Delivery", Quests().Single().title);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheMapJournalListsTheQuestsAndTheMapShowsTheirMarks()
	{
		Sail();
		Add("Delivery", Quest.State.Accepted);
		Press(KeyCode.Tab);
		Assert.Equal(2, Count("label: questIcon"));
		Click("journalTexture");
		Assert.True(Shows("label: The harbour master of Northport waits for you."));
		Click("Delivery");
		Assert.True(Shows("label: A merchant needs a letter taken to Eastbay."));
		Assert.True(Shows("button: A new captain"));
	}

	[Fact]
	public void AQuestThatTakesOverTheShipsLossShowsItsFailMessageAndReloadsTheLevel()
	{
		Sail();
		Add("Patrol", Quest.State.Accepted);
		Controller before = controller;
		// A 1000-power hit with no sender sinks the ship. After the fail message is confirmed, a
		// new Controller shows that the level was reloaded, and the patrol quest is still
		// accepted.
		Shoot(ship, 1000);
		Host.Run(0.2f);
		Assert.True(Shows("label: Your ship is lost, and the patrol with it."));
		Click("textureYes");
		Host.Run(0.2f);
		Assert.NotSame(before, controller);
		Assert.Equal(Quest.State.Accepted, Quests().Single().state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AQuestRewardWorthTwoLevelsRaisesTheLevelTwiceEachAtItsOwnPrice()
	{
		Sail();
		Add("Delivery", Quest.State.Accepted);
		Enter("Eastbay");
		// The reward crosses two thresholds: the level ends at 16, six skill points are expected,
		// and the expected points subtract the cost at level 16 and add back the cost at level 14.
		Assert.Equal(16, controller.level);
		Assert.Equal(40000 - Controller.GetLevelCost(16) + Controller.GetLevelCost(14), controller.points);
		Assert.Equal(6, controller.skillPoints);
	}
}
