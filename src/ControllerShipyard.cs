/*
 * Shipyard menu in port: places the camera beside the ship, then draws buttons for repair,
 * upgrades, buying coins, buying a ship and going back. Upgrade, coins and buy switch controller
 * state; repair runs a confirm dialog whose callbacks set gui back to normalGui when done.
 */
using UnityEngine;

public class ControllerShipyard : GuiControllerState {
	
	public Texture wallpaper;
	public Texture textureUpgrade;
	public Texture textureRepair;
	public Texture textureBuy;
	public Texture textureExit;
    public Texture textureBuyCoins;

	protected override void Start() {
		base.Start();
		// The camera looks at a point 2 up and 3 ahead of the ship, from 6 to its right, 4 ahead
		// and 2 up of that point.
		oper.look = ship.transform.position + new Vector3(0, 2, 0) + ship.transform.forward * 3;
		oper.point = oper.look + ship.transform.right * 6 + ship.transform.forward * 4 + Vector3.up * 2;
		gui = normalGui;
        AndroidAdMob.hideBanner(true);
	}
	
	protected override void normalGui(Rect bounds) {
		GUI.DrawTexture(GUIHelper.Resize(bounds, 1f, 0, 298, bounds.height), wallpaper);
		// The repair button appears only for a damaged ship and the buy button only when the port
		// has ships; && short-circuits, so hidden buttons are never drawn or clicked.
		if(ship.damage > 0 && GUI.Button(new Rect(bounds.xMax - 320, -20, 200, 200), textureRepair)) {
            Google.analytics.logButtonEvent("Port Repair");
            Google.analytics.logPageView("Repair");
            PlayTap();
            repairQuestion();
		}
		if(GUI.Button(new Rect(bounds.xMax - 240, 140, 200, 200), textureUpgrade)) {
            Google.analytics.logButtonEvent("Port Upgrade");
            Google.analytics.logPageView("Repair");
            PlayTap();
			upgrade();
		}

        if (GUI.Button(new Rect(bounds.xMax - 140, 60, 150, 150), textureBuyCoins)) {
            Google.analytics.logButtonEvent("Port shipyard buy coins");
            Google.analytics.logPageView("Buy coins");
            PlayTap();
            controller.SetState("BuyCoins");
        }
        GUI.Label(new Rect(bounds.xMax - 120, 20, 150, 40), "Get more");
        GUI.Label(new Rect(bounds.xMax - 110, 45, 150, 40), "coins");

		if(port.ships != null && port.ships.Length > 0 && GUI.Button(new Rect(bounds.xMax - 200, 300, 200, 200), textureBuy)) {
            Google.analytics.logButtonEvent("Shipyard buy ship");
            Google.analytics.logPageView("Buy Ship");
            PlayTap();
			buy();	
		}

		if(GUI.Button(new Rect(bounds.xMax-200, 460, 200, 200), textureExit)) {
            Google.analytics.logButtonEvent("Shipard back");
            Google.analytics.logPageView("Port");
            PlayTap();
			exit();
		}
	}
	
	private void exit() {
		controller.SetState("Port");
	}
	
	/// <summary>
	/// The price is 30% of the ship price times the damaged fraction, cut 8% per Repair skill
	/// level. Example: price 1000, damage 50 of life 100, skill 0 gives 150; skill 2 gives about
	/// 127.
	/// </summary>
	private int getRepairPrice() {
        float p = 0.3f * Mathf.Pow(0.92f, controller.GetSkill(Skills.Repair));
		return Mathf.RoundToInt((p * ship.damage / ship.life) * ship.price);
	}
	
	
	private void repairQuestion() {
		// Damage below 0.1 counts as none. With no money the player is told so; otherwise the
		// price is offered, or a partial repair for all the money left when the price exceeds it.
		if(ship.damage < 0.1f) {
			ShowMessage("Your ship does not need repairs.", delegate() {
				gui = normalGui;				
			});
		} else if(controller.moneys == 0) {
			ShowMessage("You have no money for repairs.", delegate() {
				gui = normalGui;
			});
		} else {
			int sump = getRepairPrice();
			string msg = string.Format("Do you want to repair the ship for $ {0}?", sump);
			if(sump > controller.moneys) {
				msg = string.Format("You want to repair the ship in part for $ {0}?", controller.moneys);
			}
			YesNoQuestion(msg, delegate(bool result) {
				if(result) {
                    Google.analytics.logButtonEvent("Repair Yes ship");
                    repair();
				} else {
                    Google.analytics.logButtonEvent("Repair No ship");
					gui = normalGui;
				}
			});
		}
	}
	
	private void repair() {
		// The price is recomputed at confirmation and capped at the player's money, so a partial
		// repair spends everything and restores proportionally less. Continuing the 150 example:
		// repair amount 150*4*100/1000 = 60.
		int sump = getRepairPrice();
		sump = Mathf.Min(controller.moneys, sump);
		controller.moneys -= sump;
		// Repair points are 4 * life / price per unit of money, divided by the Repair skill's
		// discount, so a full payment repairs all the damage.
		ship.Repair(sump * 4 * ship.life / ship.price / Mathf.Pow(0.92f, controller.GetSkill(Skills.Repair)));
		ShowMessage("Your ship repaired!", delegate() {
			gui = normalGui;
		});
	}
	
	private void upgrade() {
		controller.SetState("Upgrade");
	}
	
	private void buy() {
		controller.SetState("Buy");
	}

}
