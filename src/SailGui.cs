/*
 * Updates the sailing HUD and touch controls. Each frame Update sets the life bar from the ship
 * and hands the Cursor a fresh list of radar opponents. OnGUI draws buttons only on Android and
 * iPhone, in GuiControllerState's scaled space. The wheel buttons step turn by 15 within ±15, and
 * the fire buttons call Ship's shot methods, with the special shots spending from the Controller's
 * hold.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>The Sail screen's life bar, cursor targets and touch controls.</summary>
public class SailGui : MonoBehaviour
{
	public Ship ship;
	public float turn;
	public bool overviewDown;
	public Bar lifeBar;
	public Texture textureWheelLeft;
	public Texture textureWheelRight;
	public Texture textureOverview;
	public Texture textureFire;
	public Texture textureKnippel;
	public Texture textureCarcass;
	public Texture textureBomb;
	Cursor cursor;

	protected void Start()
	{
		cursor = (Cursor)FindObjectOfType(typeof(Cursor));
	}

	protected void Update()
	{
		if (ship)
		{
			if (lifeBar) lifeBar.progress = ship.GetLifeProgress();
			// A new list is built every frame, so opponents that leave range drop off the cursor.
			List<Target> l = new List<Target>();
			ship.radar.EachOpponent(l.Add);
			if (cursor) cursor.targets = l;
		}
	}

	bool Button(float x, float y, float size, Texture t)
	{
		// The x and y arguments are anchor fractions, so (1, 1) places the button in the bottom
		// right corner.
		return GUI.Button(GUIHelper.Resize(GuiControllerState.bounds, x, y, size, size), t);
	}

	protected void OnGUI()
	{
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
		GUI.matrix = GuiControllerState.GuiMatrix();
		if (Game.UseWheel)
		{
			// Left from 0 gives -15, and a second press stays at -15. Right then returns to 0.
			if (Button(0, 1, 150, textureWheelLeft)) turn = Mathf.Max(turn - 15, -15);
			if (Button(0.15f, 1, 150, textureWheelRight)) turn = Mathf.Min(turn + 15, 15);
		}
		if (Button(0.5f, 1, 150, textureOverview)) overviewDown = !overviewDown;
		// The wheel and overview buttons work without a ship; the firing buttons need one.
		if (!ship) return;
		Hold h = Controller.sharedController.hold;
		if (Button(1, 1, 200, textureFire)) ship.Fire();
		if (Button(1, 0.1f, 120, textureKnippel)) ship.FireKnippel(h);
		if (Button(1, 0.35f, 120, textureCarcass)) ship.FireCarcass(h);
		if (Button(1, 0.6f, 120, textureBomb)) ship.FireBomb(h);
	}
}
