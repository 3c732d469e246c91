/*
 * Runs the port screen. Start frames the camera on the port, stops the ship, picks music and frees
 * unused assets. Compose draws the port title, money and buttons, and each button hands control to
 * another state by name through controller.SetState. Setting sail also turns the ship to face the
 * port's forward direction, saves and starts a random sailing track.
 */
using UnityEngine;

public class ControllerPort : GuiControllerState
{	
	public Texture wallpaper;
	public Texture textureMarket;
	public Texture textureShipyard;
	public Texture textureSetSail;
	public Texture textureInfo;
	public Texture textureBuyCoins;

	public AudioClip music;
	public AudioClip[] sailMusic;
		
	protected override void Start() {
		base.Start();
		
		Vector3 direction = (ship.position - port.transform.position).normalized
			+Vector3.up;
		oper.look = port.transform.position;
		// Places the camera 30 units out, farther than the market's 20.
		oper.point = oper.look+direction*30;
		ship.Stop();
		ship.group = 0;
		
		// A port's own music takes priority over the controller's default track.
		if (port.music) {
			 print("Play port music");
			Game.sharedGame.PlayMusic(port.music);
		} else {
			print("Play controller music");
			Game.sharedGame.PlayMusic(music);
		}
		
		// Unloads assets that nothing references any more, such as those left over from the
		// previous screen.
		Resources.UnloadUnusedAssets();
		AndroidAdMob.hideBanner(true);
		print("!!!!!!!!!!!!!!!!!!!! enter port");
	}
	
	protected override void Compose(Rect bounds) {
		GUI.DrawTexture(GUIHelper.Resize(bounds, 1, 0, 298, bounds.height), wallpaper);
		GUI.Label(new Rect(40,40, 660, 100), port.title, "LabelTitle");
		GUI.Label(GUIHelper.Resize(GUIHelper.Inset(bounds, 20), 0.3f, 1, 200, 100),
			string.Format("$ {0}", controller.moneys), "LabelTitle");

		if (GUI.Button(new Rect(bounds.xMax-330, 0, 200, 200), textureMarket)) {
			Google.analytics.logButtonEvent("Port Market"); Google.analytics.logPageView("Market");
			PlayTap();
			market();
		}
		if (GUI.Button(new Rect(bounds.xMax-255, 210, 200, 200), textureShipyard)) {
			Google.analytics.logButtonEvent("Port Shipyard");Google.analytics.logPageView("Shipyard");
			PlayTap();
			shipyard();
		}
		if (GUI.Button(new Rect(bounds.xMax-150, 100, 150, 150), textureBuyCoins)) {
			Google.analytics.logButtonEvent("Port BuyCoins");Google.analytics.logPageView("BuyCoins");
			PlayTap();
			controller.SetState("BuyCoins");
		}
		GUI.Label(new Rect(bounds.xMax-120, 60, 150, 40), "Get more");
		GUI.Label(new Rect(bounds.xMax-110, 85, 150, 40), "coins");
		
		// The warning appears below 30 percent life; the ship check skips it when the ship object
		// is missing or destroyed.
		if (ship && ship.GetLifeProgress() < 0.3f)
			GUI.Label(new Rect(bounds.xMax-900, 210, 650, 200), "You should to repair the ship.", "LabelTitle");
		
		if (GUI.Button(new Rect(bounds.xMax-250, 420, 200, 200), textureSetSail)) {
			Google.analytics.logButtonEvent("Port Back");Google.analytics.logPageView("Sail");
			PlayTap();
			sail();
		}
		
		// Acts on the release, so a key held down on the previous screen does not set sail.
		if (Input.GetKeyUp(KeyCode.Escape)){
		  Google.analytics.logButtonEvent("Port Back android");Google.analytics.logPageView("Sail");
			PlayTap();
			sail();
		}
		
		if (GUI.Button(new Rect(20, 420, 200, 200), textureInfo)) {
			Google.analytics.logButtonEvent("Port Help");Google.analytics.logPageView("Help");
			PlayTap();
			controller.SetState("Help");
		}
	}
	
	void sail() {
		Vector3 direction = port.transform.forward;
		// Zeroing y keeps the ship upright even if the port's forward vector tilts up or down.
		direction.y = 0;
		ship.transform.rotation = Quaternion.LookRotation(direction);
		
		controller.Save();
		controller.SetState("Sail");
		// sailMusic must hold at least one clip; the int form of Random.Range excludes its upper
		// bound, so any index it returns is in range.
		Game.sharedGame.PlayMusic(sailMusic[Random.Range(0,sailMusic.Length)]);
	}
	
	void market() {
		controller.SetState("Market");
	}
	
	void shipyard() {
		controller.SetState("Shipyard");
	}
	
	void buyFullVersion() {
		Game.sharedGame.BuyFullVersion();
	}
}
