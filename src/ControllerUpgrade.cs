/*
 * Upgrade screen: for cannon, armor and sail it draws four stars showing the current level, the
 * price of the next level, and a button that buys it when affordable. Buying deducts the price and
 * raises that ship level by one; exit returns to the shipyard.
 */
using UnityEngine;

public class ControllerUpgrade : GuiControllerState {

	public Texture wallpaper;
	public Texture textureSail;
	public Texture textureArmor;
	public Texture textureCannon;
	public Texture textureExit;
	public Texture textureStar;
	public Texture textureStarBW;
    public Texture textureBuyCoins;

	protected override void Start() {
		base.Start();
		oper.look = ship.transform.position + new Vector3(0, 2, 0) + ship.transform.forward * 2;
		oper.point = oper.look + ship.transform.right * 4 + ship.transform.forward * 2 + Vector3.up * 2;
		AndroidAdMob.hideBanner(true);
	}
	
	/// <summary>
	/// The price doubles per level, starting from a sixteenth of the ship price: with price 1600,
	/// levels 0 to 3 cost 100, 200, 400 and 800.
	/// </summary>
	private int getPrice(int level) {
		return ship.price * (1 << level) / 16;
	}
	
	
	/// <summary>
	/// Stars below value are coloured, the rest grey, and the star at index value carries the next
	/// price. When value is 4 no star gets a label, cost stays 0 and the icon is drawn as a plain
	/// texture. Maxed or unaffordable upgrades therefore cannot be clicked.
	/// </summary>
	private bool skill(float x, float y, int value, Texture tex) {
		Rect rtex = new Rect(x, y, 200, 200);
		int cost = 0;
		float cx = x - 80 * 6 - 40;
		for(int i = 0; i < 4; i ++) {
			Texture ctex = textureStar;
			if(i >= value) {
				ctex = textureStarBW;
			}
			Rect rs = new Rect(cx, y, 200, 200);
			GUI.DrawTexture(rs, ctex);
			if(i == value) {
				cost = getPrice(i);
				GUI.Label(rs, string.Format("$ {0}", cost), "LabelMiddleCenter");
			}
			cx += 120;
		}
		if(value < 4 && controller.moneys >= cost) {
			return GUI.Button(rtex, tex);
		} else {
			GUI.DrawTexture(rtex, tex);
			return false;
		}
	}
	
	
	protected override void Compose(Rect bounds) {
		GUI.DrawTexture(GUIHelper.Resize(bounds, 1f, 0, 298, bounds.height), wallpaper);
		GUI.Label(new Rect(0, bounds.yMax - 100, 300, 100), string.Format("$ {0}", controller.moneys), "LabelTitle");
		if(skill(bounds.xMax - 320, -20, ship.levelCannon,  textureCannon)) {
            PlayTap();
			// The cost is taken from the level before the increment, matching the price skill
			// showed.
			int cost = getPrice(ship.levelCannon);
			controller.moneys -= cost;
            Google.analytics.logButtonEvent("Upgrade Cannon " + cost);
			ship.levelCannon++;
		}
		if(skill(bounds.xMax - 240, 140, ship.levelArmor, textureArmor)) {
            PlayTap();
			int cost = getPrice(ship.levelArmor);
			controller.moneys -= cost;
            Google.analytics.logButtonEvent("Upgrade Armor " + cost);
			ship.levelArmor++;
		}
		if(skill(bounds.xMax - 200, 300, ship.levelSail, textureSail)) {
            PlayTap();
			int cost = getPrice(ship.levelSail);
			controller.moneys -= cost;
            Google.analytics.logButtonEvent("Upgrade Sail " + cost);
			ship.levelSail++;
		}
		
        if (GUI.Button(new Rect(bounds.xMax - 140, 60, 150, 150), textureBuyCoins)) {
            Google.analytics.logButtonEvent("Upgrade Buy coins");
            Google.analytics.logPageView("Buy coins");
            PlayTap();
            controller.SetState("BuyCoins");
        }
        GUI.Label(new Rect(bounds.xMax - 120, 20, 150, 40), "Get more");
        GUI.Label(new Rect(bounds.xMax - 110, 45, 150, 40), "coins");

		if(GUI.Button(new Rect(bounds.xMax - 200, 460, 200, 200), textureExit)) {
            Google.analytics.logButtonEvent("Upgrade back");
            Google.analytics.logPageView("Shipyard");
            PlayTap();
			exit();
		}
	}
	
	private void exit() {
		controller.SetState("Shipyard");
	}
	
	private void repair() {
		
	}
	
	private void buy() {
		controller.SetState("Buy");
	}

}
