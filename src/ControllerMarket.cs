/*
 * Runs the port market as a two-step trade. initGoods takes a snapshot of each hold slot's count,
 * together with a price from the Charisma skill and the ship position. The up and down buttons
 * change only each Res.delta, and nothing reaches the hold or the money until trade commits.
 * Compose recomputes the pending cargo total and money on every draw, and those values decide when
 * buy buttons appear. The No button or Escape leaves for the Port state and applies no delta.
 */
using UnityEngine;
using System;

public class ControllerMarket : GuiControllerState {
	
	/// <summary>
	/// Pending change for one good: count is the hold amount when the screen opened, delta is the
	/// uncommitted change (positive for buying), and count + delta is the amount shown.
	/// </summary>
	private class Res {
		public Good good;
		public string name;
		public int price;
		public int count;
		public int delta;
		public void Sell() { Sell(10); }
		public void Buy() { Buy(10); }
		/// <summary>
		/// Caps the sale at the amount shown, so the total never drops below zero. Example: count
		/// 5, delta 0, Sell(10) trims to 5 and sets delta to -5.
		/// </summary>
		public void Sell(int acount) {
			acount = Mathf.Min(acount, count+delta);
			int a = delta - acount;
			if (count+a >= 0)
				delta = a;
		}
		/// <summary>
		/// Has no limits of its own; drawGood decides when the buy button appears.
		/// </summary>
		public void Buy(int acount) {
			int a = delta + acount;
			delta = a;
		}
	}
	
	public AudioClip audioTrade;
	public Texture wallpaper;
	public Texture[] textureGoods;
	public Texture textureUp;
	public Texture textureDown;
	public Texture textureLine;
	
	Res[] goods;
	private Rect scrollRect;
	private Vector2 scrollPosition;
	
	protected override void Start() {
		base.Start();
		
		// The camera looks at the port from the ship's side, tilted up by adding Vector3.up, and
		// sits 20 units from the port.
		Vector3 direction = (ship.position - port.transform.position).normalized
			+Vector3.up;
		oper.look = port.transform.position;
		oper.point = oper.look+direction*20;
		oper.render = false;
		
		initGoods();
		AndroidAdMob.hideBanner(true);
	}
	
	protected override void OnDisable() {
		oper.render = true;
		base.OnDisable();
	}
	
	/// <summary>
	/// count and moneys are the pending cargo total and pending money from Compose; div is how many
	/// units one press moves.
	/// </summary>
	void drawGood(Good good, Rect rect, int count, int moneys, int div) {
		int index = (int)good;
		Res res = goods[index];
		
		float W = rect.height;
		float w = rect.height*0.7f;
		float a = (W-w)/2;
		
		Texture tex = textureGoods[index];
		Rect iRect = new Rect(rect.x+w, rect.y, W, W);
		GUI.DrawTexture(iRect, tex, ScaleMode.ScaleToFit);
		Rect nameRect = new Rect(iRect.xMax+5, rect.y, 180, rect.height);
		GUI.Label(nameRect, good.ToString(), "LabelBig");
		Rect countRect = new Rect(nameRect.xMax+5, rect.y, 90, rect.height);
		GUI.Label(countRect, string.Format("{0}", res.count + res.delta), "LabelRight");
		Rect priceRect = new Rect(countRect.xMax+5, rect.y, 190, rect.height);
		GUI.Label(priceRect, string.Format("${0}", res.price), "LabelRight");
		
		// Buy appears only while the pending total is under capacity and the pending money covers
		// one step, e.g. div 10 at price 3 needs at least 30.
		if (count < ship.cargoCapacity && moneys >= div * res.price &&
			GUI.Button(new Rect(rect.x, rect.y+a, w, w), textureUp)) {
			PlayTap();
			res.Buy(div);
		}
		
		if ((res.count + res.delta) > 0 && 
			GUI.Button(new Rect(rect.xMax-w, rect.y+a, w, w), textureDown)) {
			PlayTap();
			res.Sell(div);
		}
	}
	
	protected override void Update() {
		base.Update();
		updateScrollPosition(scrollRect, ref scrollPosition);
	}
	
	protected override void Compose(Rect bounds) {
		// Money left after pending trades: with 100 and a pending buy of 10 at price 3, this shows
		// 70.
		int count = goodsCount();
		int moneys = controller.moneys - moneysDelta();

		GUI.DrawTexture(bounds, wallpaper);
		GUI.Label(GUIHelper.Resize(bounds, 0, 0, 300, 100), 
			string.Format("{0}/{1}", count, ship.cargoCapacity), "LabelRight");
		GUI.Label(GUIHelper.Resize(bounds, 1, 0, 400, 100), 
			string.Format("{0}$", moneys), "LabelRight");
		
		scrollRect = GUIHelper.Inset(bounds,30,100,30,100);
		Rect scrollViewRect = scrollRect;
		scrollViewRect.height = 1400;
		scrollViewRect.width -= 14;
		scrollViewRect.x = 0;
		scrollViewRect.y = 0;
		
		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition,
			scrollViewRect, false, true);
		
		var rect = new Rect(0, 0, scrollViewRect.width, 120);
		var line = new Rect(0, 130, scrollViewRect.width, 2);
		for (int i = 0; i < hold.items.Length; i++) {
			Good good = (Good)System.Enum.ToObject(typeof(Good), i);
			drawGood(good, rect, count, moneys, Hold.GetDivider(good));
			GUI.DrawTexture(line, textureLine);
			rect.y += 144;
			line.y += 144;
		}
			
		GUI.EndScrollView();
		
		if (GUI.Button(GUIHelper.Resize(
			GUIHelper.Inset(bounds, 200, 0, 200, 0), 
			0, 1, 140, 140), textureYes)) {
			Google.analytics.logButtonEvent("Trade Yes");
			Game.PlayClipAtPoint(audioTrade, Vector3.zero);
			trade();
		}
		
		if (GUI.Button(GUIHelper.Resize(GUIHelper.Inset(bounds, 200, 0, 200, 0), 
			1, 1, 140, 140), textureNo)) {
			Google.analytics.logButtonEvent("Trade No");
			PlayTap();
			exit();
		}		
		if (Input.GetKeyUp(KeyCode.Escape)){
		PlayTap();
		exit();
		}
	}
	
	void exit() {
		Google.analytics.logPageView("Port");
		controller.SetState("Port");
	}
	
	/// <summary>
	/// Prices are fixed here, once per opening, so later moves or skill changes do not reprice an
	/// open market.
	/// </summary>
	void initGoods() {
		int charisma = controller.GetSkill(Skills.Charisma);
		goods = new Res[hold.items.Length];
		Vector3 pos = ship.transform.position;
		for (int i = 0; i < hold.items.Length; i++) {
			Res res = new Res();
			Good good = (Good)System.Enum.ToObject(typeof(Good), i);
			res.good = good;
			res.price = Hold.GetPrice(charisma, good, pos);
			res.name = Hold.GetName(good);
			res.count = hold.items[i];
			goods[i] = res;
		}
	}
	
	int goodsCount() {
		int count = 0;
		foreach (var good in goods)
			count += good.count + good.delta;
		return count;
	}
	
	int moneysDelta() {
		int res = 0;
		foreach (var good in goods)
			res += good.delta * good.price;
		return res;
	}
	
	/// <summary>
	/// Subtracts the net cost (a net sale gives a negative cost and adds money), writes count +
	/// delta into each hold slot, then calls OnTrade and leaves.
	/// </summary>
	void trade() {
		controller.moneys -= moneysDelta();
		for (int i = 0; i < goods.Length; i++) {
			if(goods[i].delta != 0){
				Google.analytics.logEventAction("Trade "+goods[i].name+" amount "+ goods[i].delta);
			}
			hold.items[i] = goods[i].count + goods[i].delta;
		}
		controller.OnTrade();
		exit();
	}
}
