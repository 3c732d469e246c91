/*
 * Runs the in-voyage menu screen. Start turns off oper.render, nearly stops game time and picks
 * the first page, and OnDisable undoes both changes. Pages are chosen by assigning the inherited
 * gui field to normalGui (the world map), journalGui, holdGui or skillsGui. Each page sets
 * scrollRect and then calls drawButtons, whose side buttons reassign gui or hand control to the
 * Sail state. Update passes the scrollRect of the last drawn page to updateScrollPosition, so drag
 * scrolling follows whichever page is showing. The ship and quest markers both take their place
 * from calculateMapPosition.
 */
using UnityEngine;

public class ControllerMap : GuiControllerState
{
	public Texture backgroundTexture;
	public Texture mapTexture;
	public Texture journalTexture;
	public Texture holdTexture;
	public Texture skillsTexture;
	public Texture skillPlusTexture;
	public Texture backTexture;
	public Texture exitTexture;
	public Texture paperTexture;
	public Texture map;
	public Texture mapIcon;
	public Texture shipIcon;
	public Texture questIcon;
	public Texture textureSetSail;
	public Texture[] textureGoods;
	public Texture textureDown;
	public Texture textureLine;
	public Texture questJournalTexture;
	
	/// <summary>
	/// Cached in Start so every map redraw reads the ship's position without looking the transform
	/// up again.
	/// </summary>
	Transform shipTransform;
	/// <summary>
	/// Written by whichever page drew last and read in Update, so a page must set it before it
	/// draws or scrolling acts on another page's area.
	/// </summary>
	Rect scrollRect;
	/// <summary>
	/// One offset for all pages, so switching pages keeps the scroll offset left by the previous
	/// page.
	/// </summary>
	Vector2 scrollPosition;
	/// <summary>
	/// Kept across frames so the journal remembers the chosen quest; it stays empty until the
	/// journal first lists a quest.
	/// </summary>
	Quest selectedQuest;
	
	protected override void Start() {
		base.Start();
		shipTransform = ship.transform;
		oper.render = false;
		// Near zero rather than zero, so time-scaled game logic slows almost to a stop while the
		// menu is open; OnDisable sets it back to 1.
		Time.timeScale = 0.0001f;
		// With unspent skill points the screen opens on the skills page instead of the default
		// page.
		if (controller.skillPoints > 0)
			gui = skillsGui;
	
		AndroidAdMob.hideBanner(true);
	}
	
	protected override void OnDisable() {
		// Restores the rendering and time scale that Start changed, whenever this screen is left.
		oper.render = true;
		Time.timeScale = 1f;
		base.OnDisable();
	}
	
	protected override void Update() {
		base.Update();
		updateScrollPosition(scrollRect, ref scrollPosition);
	}
	
	protected void drawButtons() {
		// The background strip is anchored to the right edge, then shifted 100 pixels further
		// right.
		Rect buttonRect = GUIHelper.Resize(bounds, 1, 0, 283, 640);
		buttonRect.x += 100;
		GUI.DrawTexture(buttonRect, backgroundTexture);
		
		// The buttons form a column of 128-pixel slots down the right side; a press only reassigns
		// gui, so the page changes without leaving this state.
		buttonRect = GUIHelper.Resize(GUIHelper.Inset(bounds, 0, 0, 5, 0), 1, 0, 128, 128);
		if (GUI.Button(buttonRect, mapIcon)) {
			Google.analytics.logButtonEvent("Map Show map"); Google.analytics.logPageView("Map");
			Game.sharedGame.PlayTap();
			gui = normalGui;
		}
		buttonRect.y += 128;
		if (GUI.Button(buttonRect, journalTexture)) {
			Google.analytics.logButtonEvent("Map Show quest"); Google.analytics.logPageView("Map Quest");
			Game.sharedGame.PlayTap();
			gui = journalGui;
		}
		buttonRect.y += 128;
		if (GUI.Button(buttonRect, holdTexture)) {
			Google.analytics.logButtonEvent("Map Show goods"); Google.analytics.logPageView("Map Goods");
			Game.sharedGame.PlayTap();
			gui = holdGui;
		}
		buttonRect.y += 128;
		if (GUI.Button(buttonRect, skillsTexture)) {
			Google.analytics.logButtonEvent("Map Show skills"); Google.analytics.logPageView("Map Skills");
			Game.sharedGame.PlayTap();
			gui = skillsGui;
		}
		buttonRect.y += 128;
		// GetKeyDown is true only on the frame of the press, so the question opens once.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Google.analytics.logButtonEvent("Map Exit game"); Google.analytics.logPageView("Map Exit game");
			Game.sharedGame.PlayTap();
			// Yes shows a full-screen ad and loads scene index 0; No returns to the map page.
			YesNoQuestion("Do you really want to quit the game?", delegate(bool result) {
				if (result) {
				  Google.analytics.logButtonEvent("Map Quit Yes"); Google.analytics.logPageView("Main");
                    FullScreenAd.showFullScreen();
					Application.LoadLevel(0);
				} else {
				  Google.analytics.logButtonEvent("Map Quit No"); Google.analytics.logPageView("Map");
					gui = normalGui;
				}
			});
		}
		// Set Sail takes the fifth slot and hands control to the Sail state.
		if (GUI.Button(buttonRect, textureSetSail)) {
			Google.analytics.logButtonEvent("Map Back"); Google.analytics.logPageView("Sail");
			Game.sharedGame.PlayTap();
			controller.SetState("Sail");
		}
	}
	
	protected override void normalGui(Rect bounds) {
        // mapRect is the scroll content, sized as the texture size times mut; scrollRect leaves
        // 150 pixels on the right for the button column.
        float mut = 1.1671733f;
		Rect mapRect = new Rect(0, 0, 1015 * mut, 658 * mut);
		scrollRect = GUIHelper.Resize(bounds, 0, 0, bounds.width-150, 660);
				
		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, mapRect, false, false);
		
		GUI.DrawTexture(mapRect, mapTexture);
		
		Vector2 shipPos = calculateMapPosition(mapRect, shipTransform.position);
		// Markers are 48-pixel squares, centred on the computed point by subtracting 24 from each
		// coordinate.
		GUI.Label(new Rect(shipPos.x - 24, shipPos.y - 24, 48, 48), shipIcon, "Image");
		
		// Every Quest component under the controller gets a marker, so the quest set on the map
		// follows the controller's hierarchy.
		foreach (Quest quest in controller.GetComponentsInChildren<Quest>()) {
			Vector2 pos = calculateMapPosition(mapRect, quest.transform.position);
			GUI.Label(new Rect(pos.x - 24, pos.y - 24, 48, 48), questIcon, "Image");
		}
		
		GUI.EndScrollView();
		
		drawButtons();		
	}
	
	/// <summary>
	/// Draws one skill row. The level is a clickable button only while points remain and the level
	/// is below 8, so 8 is the highest level this screen can reach; otherwise the level is a plain
	/// label.
	/// </summary>
	void drawSkill(Skills skill, string description) {
		string level = string.Format("{0}", controller.GetSkill(skill));
		GUILayout.BeginHorizontal();
		if (controller.skillPoints > 0 && controller.GetSkill(skill) < 8) {
			if (GUILayout.Button(level, "skillButton")) {
				PlayTap();
				controller.IncSkill(skill);
			}
		} else {
			GUILayout.Label(level, "skillLabel");
		}
		GUILayout.Space(10);
		GUILayout.Label(skill.ToString(), "skillTitle");
		GUILayout.Space(1);
		GUILayout.Label(description, "skillDescription");
		GUILayout.Space(80);
		GUILayout.EndHorizontal();
	}
	
	protected void skillsGui(Rect bounds) {
		GUI.DrawTexture(bounds, paperTexture);
		// Same rectangle as the layout area below, so touch scrolling matches the visible list.
		scrollRect = GUIHelper.Inset(bounds, 60, 30, 150, 80);
		
		GUILayout.BeginArea(GUIHelper.Inset(bounds, 60, 30, 150, 80));
		
		GUILayout.Label(string.Format("Points: {0}", controller.skillPoints));
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		drawSkill(Skills.Agility, "Increases the agility of the ship.");
		drawSkill(Skills.Accuracy, "Improves the accuracy of a hit");
		drawSkill(Skills.Sailing, "Increases the speed of the ship");
		drawSkill(Skills.CritRate, "Increases the critical strike chance");
		drawSkill(Skills.Repair, "Reduces the cost of repairs");
		drawSkill(Skills.Luck, "Increases amount of trophies");
		drawSkill(Skills.Charisma, "Increases the price of goods for sale");
		drawSkill(Skills.Armor, "Improves the protection of ship");
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		
		drawButtons();
	}
	
	/// <summary>
	/// Example with a 120-pixel row: the icon is 120 square, the throw button is w = 84 wide and is
	/// centred vertically by a = 18. The button shows only when amount is above 0, and it passes
	/// the good's divider to hold.Dec.
	/// </summary>
	void drawGood(Good good, Rect rect, int div) {
		int index = (int)good;
		
		float W = rect.height;
		float w = rect.height*0.7f;
		float a = (W-w)/2;
		
		int amount = hold.GetCount(good);
		Texture tex = textureGoods[index];
		Rect iRect = new Rect(rect.x, rect.y, W, W);
		GUI.DrawTexture(iRect, tex, ScaleMode.ScaleToFit);
		Rect nameRect = new Rect(iRect.xMax+10, rect.y,220, rect.height);
		GUI.Label(nameRect, good.ToString(), "LabelBig");
		Rect countRect = new Rect(nameRect.xMax+10, rect.y, 90, rect.height);
		GUI.Label(countRect, string.Format("{0}", amount), "LabelRight");
		
		if (amount > 0 && GUI.Button(new Rect(rect.xMax-w, rect.y+a, w, w), textureDown)) {
			Google.analytics.logButtonEvent("Throw " + good.ToString());
			PlayTap();
			hold.Dec(good, div);
		}
	}
	
	protected void holdGui(Rect bounds) {
		GUI.DrawTexture(bounds, paperTexture);
		GUI.Label(new Rect(60, 20, 500, 100), string.Format("Hold: {0}/{1}", hold.GetCount(), ship.cargoCapacity));
		
		// The content is a fixed 1400 high and 14 narrower than the viewport, leaving room for the
		// vertical scrollbar that this call always shows.
		scrollRect = GUIHelper.Inset(bounds, 80, 80, 200, 90);
		Rect viewRect = scrollRect;
		viewRect.height = 1400;
		viewRect.width -= 14;
		viewRect.x = 0;
		viewRect.y = 0;
		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, viewRect, false, true);

		var rect = new Rect(0, 0, viewRect.width, 120);
		var line = new Rect(0, 130, viewRect.width, 2);
		// One 144-pixel row per hold slot. Slot i is treated as Good value i, so textureGoods must
		// hold at least as many textures as hold.items has entries.
		for (int i = 0; i < controller.hold.items.Length; i++) {
			Good good = (Good)System.Enum.ToObject(typeof(Good), i);
			drawGood(good, rect, Hold.GetDivider(good));
			GUI.DrawTexture(line, textureLine);
			rect.y += 144;
			line.y += 144;
		}
		GUI.EndScrollView();
		
		drawButtons();
	}
	
	/// <summary>
	/// Maps world X/Z onto the map. Adding half the world size puts the world centre at the map
	/// centre, Z is flipped because GUI y grows downward, and the result is clamped into mapRect.
	/// Example: with a 1000 by 1000 world and a 1000 by 600 map, worldPos (0, y, 0) gives pos (500,
	/// 500) and map point (500, 600 - 300) = (500, 300).
	/// </summary>
	Vector2 calculateMapPosition(Rect mapRect, Vector3 worldPos) {
		Vector2 worldSize = new Vector2(World.bounds.width, World.bounds.height);
		Vector2 pos = new Vector2(worldPos.x, worldPos.z);
		pos += worldSize/2;
		Vector2 mapPos = new Vector2(pos.x * mapRect.width / worldSize.x, 
			mapRect.height - pos.y * mapRect.height / worldSize.y);
		if (mapPos.x < mapRect.x) mapPos.x = mapRect.x;
		if (mapPos.x > mapRect.xMax) mapPos.x = mapRect.xMax;
		if (mapPos.y < mapRect.y) mapPos.y = mapRect.y;
		if (mapPos.y > mapRect.yMax) mapPos.y = mapRect.yMax;
		return mapPos;
	}
	
	protected void journalGui(Rect bounds)
	{
		GUI.DrawTexture(bounds, questJournalTexture);
		print("inside journleGUI");
		// Drag scrolling covers the whole page, not only the text column.
		scrollRect = bounds;
		Rect scrollBounds = GUIHelper.Inset(bounds,20,30,200,30);
		
		GUILayout.BeginArea(scrollBounds);
		GUILayout.BeginHorizontal();
		
		GUILayout.BeginVertical(GUILayout.Width(150));
		//menu pane with quest titles
		foreach (Quest quest in controller.GetComponentsInChildren<Quest>())
		{
			// The first listed quest becomes the selection when nothing is chosen, including after
			// the chosen quest object is destroyed, since Unity's == treats destroyed objects as
			// null.
			if (selectedQuest==null)
			{
				selectedQuest=quest;  //default selection	
			}
			if (GUILayout.Button(quest.title, "buttonJournal", GUILayout.Width(150)))
			{
				selectedQuest=quest;
			}
		}
		
		GUILayout.EndVertical();
		
		GUILayout.Space(40f);
		
		// Unity's bool conversion is false for null or destroyed objects, so the detail pane is
		// skipped when no quest exists.
		if (selectedQuest) 
		{
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);
			
			if (selectedQuest.actor) //the quest may have no image
			GUILayout.Label(selectedQuest.actor, GUILayout.Width(128), GUILayout.Height(128));
			if (selectedQuest.description!=null)
			GUILayout.Label(selectedQuest.description,GUILayout.MaxWidth(650));
			GUILayout.Label(string.Format("Task:\n{0}",selectedQuest.task),GUILayout.MaxWidth(650));	
			
			GUILayout.EndScrollView();
		
		}	
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		drawButtons();
	}
	
}
