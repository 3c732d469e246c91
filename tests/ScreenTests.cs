/*
 * Checks the in-game screens by sailing, opening them with keys or clicks, and reading what the
 * host shows as "label: ..." and "button: ..." entries. Covered are the map, the hold, the skills
 * tab, the quit question, the port with its sub-screens, help, and touch scrolling of the skill
 * list. State is the name of the first ControllerState under the controller, which is how each
 * test tells which screen is active.
 */
using System.Reflection;
using UnityEngine;

namespace Tests;

using Xunit;

public class ScreenTests : Play
{
	static string State { get { return controller.GetComponentsInChildren<ControllerState>()[0].name; } }

	[Fact]
	public void TheMapShowsTheShipAndTheQuestsAndSetsSail()
	{
		Sail();
		Press(KeyCode.Tab);
		Assert.Equal("Map", State);
		Assert.True(Shows("label: shipIcon") && Shows("label: questIcon"));
		Click("textureSetSail");
		Assert.Equal("Sail", State);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheHoldListsTheGoodsAndThrowsOneLotAway()
	{
		Sail();
		controller.hold.items[(int)Good.Rum] = 30;
		controller.hold.items[(int)Good.Bomb] = 3;
		Press(KeyCode.Tab);
		Click("holdTexture");
		foreach (string good in System.Enum.GetNames(typeof(Good)))
			Assert.True(Shows("label: " + good), good);
		Assert.True(Shows("label: 30") && Shows("label: 3"));
		// Only Rum and Bomb are stocked, so seven counts show as 0.
		Assert.Equal(7, Count("label: 0"));
		// The two Down clicks throw away one lot of each stocked good: Rum falls by ten, from 30
		// to 20, and Bomb by one, from 3 to 2.
		Click("textureDown");
		Click("textureDown", 1);
		Assert.Equal(20, controller.hold.GetCount(Good.Rum));
		Assert.Equal(2, controller.hold.GetCount(Good.Bomb));
		Assert.True(Shows("label: 20"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheSkillsTabOpensFirstAndRaisesASkillUpToEight()
	{
		Sail();
		controller.skillPoints = 2;
		controller.skills[(int)Skills.Armor] = 7;
		Press(KeyCode.Tab);
		Assert.True(Shows("label: Points: 2"));
		// Skill values are buttons while points remain; clicking "7" raises Armor to 8, after
		// which it shows as a label.
		Click("7");
		Assert.Equal(8, controller.GetSkill(Skills.Armor));
		Assert.True(Shows("label: 8") && Shows("button: 0"));
		Click("0");
		Assert.Equal(1, controller.GetSkill(Skills.Agility));
		Assert.Equal(0, controller.skillPoints);
		Assert.Equal(6, Count("label: 0"));
		// With both points spent, no skill at 0 is still offered as a button.
		Assert.DoesNotContain(Host.screen, s => s.StartsWith("button: 0"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EscapeOnTheMapAsksWhetherToQuit()
	{
		Sail();
		// The first Escape opens the map from sailing; the second asks about quitting.
		Press(KeyCode.Escape);
		Assert.Equal("Map", State);
		Press(KeyCode.Escape);
		Assert.True(Shows("label: Do you really want to quit the game?"));
		Click("textureNo");
		Assert.True(Shows("label: shipIcon"));
		Press(KeyCode.Escape);
		Click("textureYes");
		// Yes on the quit question loads level 0, the main menu.
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Shows("button: Play"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ThePortLeadsToItsScreensAndSetsSailSaved()
	{
		Sail();
		ship.damage = 80;
		SailInto("Eastbay");
		Vector3 heading = controller.port.transform.forward;
		// Damage 80 is what makes the port show the repair advice.
		Assert.True(Shows("label: $ 20000") && Shows("label: You should to repair the ship."));
		// Pairs of a port button and the state it must open; after each one the test forces the
		// Port state back and runs 0.2 seconds.
		string[] buttons = { "textureMarket", "Market", "textureShipyard", "Shipyard", "textureInfo", "Help", "textureBuyCoins", "BuyCoins" };
		for (int i = 0; i < buttons.Length; i += 2)
		{
			Click(buttons[i]);
			Assert.Equal(buttons[i + 1], State);
			controller.SetState("Port");
			Host.Run(0.2f);
		}
		// Escape held on the market returns to the port when it is let go; the port does not set sail.
		Click("textureMarket");
		HoldThenRelease(KeyCode.Escape);
		Assert.Equal("Port", State);
		// The slot data is kept so the test can see that setting sail writes a new save.
		string saved = Game.GetSlotData(Game.sharedGame.slot);
		// Sounds are cleared so only what setting sail plays is checked.
		Host.sounds.Clear();
		Click("textureSetSail");
		Assert.Equal("Sail", State);
		Assert.NotEqual(saved, Game.GetSlotData(Game.sharedGame.slot));
		// The ship leaves facing the port's forward direction.
		Assert.True(Vector3.Distance(heading, ship.transform.forward) < 0.01f);
		Assert.Contains(Host.sounds, s => s == "music: sailMusic0" || s == "music: sailMusic1");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HelpShowsItsPairsAndReturnsToThePort()
	{
		Sail();
		SailInto("Eastbay");
		Click("textureInfo");
		ControllerHelp help = (ControllerHelp)Object.FindObjectOfType(typeof(ControllerHelp));
		for (int i = 0; i < help.infos.Length; i++)
			Assert.True(Shows("label: images" + i) && Shows("label: " + help.infos[i]));
		// Both the exit button and Escape must lead from help back to the port.
		Click("textureExit");
		Assert.Equal("Port", State);
		Click("textureInfo");
		Press(KeyCode.Escape);
		Assert.Equal("Port", State);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ATouchDragScrollsTheSkillListOnAScreenNot640High()
	{
		Sail();
		controller.skillPoints = 1;
		Press(KeyCode.Tab);
		// 10 GUI units above the list's bottom edge; flipping with Screen.height put it below the list.
		Rect list = GUIHelper.Inset(GuiControllerState.bounds, 60, 30, 150, 80);
		// GUI units assume a 640-high screen and a top origin, while touches use pixels from the
		// bottom: with Screen.height 960 and list.yMax 500, the y is (640 - 490) * 1.5 = 225.
		Vector2 touch = new Vector2(list.x + 100, 640 - (list.yMax - 10)) * Screen.height / 640f;
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = touch, deltaPosition = new Vector2(0, 90) } };
		Host.Frame();
		// Touches are cleared so later frames see no drag.
		Input.touches = new Touch[0];
		object map = Object.FindObjectOfType(typeof(ControllerMap));
		Vector2 scroll = (Vector2)typeof(ControllerMap).GetField("scrollPosition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map);
		// A 90-pixel drag scrolls 90 GUI units scaled to 640: on a 960-high screen that is 60.
		Assert.Equal(90 * 640f / Screen.height, scroll.y, 3);
	}
}
