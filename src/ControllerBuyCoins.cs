/*
 * Coin store screen built on two GUI delegates: normalGui lists the coin packs and purchaseAnswer
 * reports how a purchase went. A pack's buy button raises the shared in-progress flag, switches
 * gui to purchaseAnswer and starts the store purchase. purchaseAnswer shows a wait message until
 * that flag drops, then reads the success flag. Both views store the scroll area on each pass so
 * that Update can hand it to updateScrollPosition.
 */
using UnityEngine;

public class ControllerBuyCoins : GuiControllerState
{	
	public Texture textureExit;
	public Texture textureBuyCoins;
	public Texture textureBuyInApp;
	/// <summary>
	/// The scroll area as last drawn; Update reads it on the next frame, so it is empty until the
	/// first GUI pass.
	/// </summary>
	Rect scrollRect;
	Vector2 scrollPosition;
	protected override void Update () 
	{
		base.Update();
		updateScrollPosition(scrollRect,ref scrollPosition);

	}
	protected override void normalGui (Rect bounds)
	{
		base.normalGui (bounds);
		
		GUI.DrawTexture(bounds,textureQuest);
		
		// Same inset as the area begun below, so the scroll handling matches what is drawn.
		scrollRect = GUIHelper.Inset(bounds,80,100,80,80);
		GUILayout.BeginArea(GUIHelper.Inset(bounds,80,100,80,80));
		
	
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
				
		GUILayout.Space(50);
		GUILayout.BeginVertical();
		{
			
			GUILayout.BeginHorizontal();
			// These fixed rects are in the scroll view's content space, so icons and buttons move
			// with the rows; the layout spaces keep the rows apart and give the view its height.
			GUI.Button(new Rect(10,0 ,150,150),textureBuyCoins);
			GUILayout.Space(150);
			GUILayout.Label("100,000 coins for 0.99$");
			GUILayout.Space(200);
				
				
			if (GUI.Button(new Rect(500,30,130,75),textureBuyInApp))
			{
				Google.analytics.logPageView("IAP Answer");
				Google.analytics.logButtonEvent("IAP 0.99$ Button");
					
				PlayTap();
				// The flag is raised before the purchase starts so that the answer view opens in
				// its waiting state.
				AndroidInApp.inAppProgress = true;
				gui = purchaseAnswer;
				GoogleIAB.purchaseProduct("100kcoins");
				
			}
			GUILayout.EndHorizontal();
			
			GUILayout.Space(70);
			GUILayout.BeginHorizontal();
			GUI.Button(new Rect(0,120 ,150,150),textureBuyCoins);
			GUILayout.Space(150);
			GUILayout.Label("300,000 coins for 1.99$");
			GUILayout.Space(200);
				
				
			if (GUI.Button(new Rect(500,140,130,75),textureBuyInApp))
			{
				Google.analytics.logPageView("IAP Answer");
				Google.analytics.logButtonEvent("IAP 1.99$ Button");
				
				PlayTap();
				AndroidInApp.inAppProgress = true;
				gui = purchaseAnswer;
				GoogleIAB.purchaseProduct("300k_1");
				
			}
			GUILayout.EndHorizontal();
			
			
			GUILayout.Space(70);
			GUILayout.BeginHorizontal();
			GUI.Button(new Rect(0,240 ,150,150),textureBuyCoins);
			GUILayout.Space(150);
			GUILayout.Label("1,000,000 coins for 4.99$");
			GUILayout.Space(200);
				
				
			if (GUI.Button(new Rect(500,250,130,75),textureBuyInApp))
			{
				Google.analytics.logPageView("IAP Answer");
				Google.analytics.logButtonEvent("IAP 4.99$ Button");
				
				PlayTap();
				AndroidInApp.inAppProgress = true;
				gui = purchaseAnswer;
				GoogleIAB.purchaseProduct("1mk_1");
				
			}
			GUILayout.EndHorizontal();
			
			// The largest pack is offered only when the game records an earlier purchase.
			if (Game.sharedGame.anyItemPurchase)
			{
				GUILayout.Space(70);
				
				GUILayout.BeginHorizontal();
				
				GUI.Button(new Rect(0,360 ,150,150),textureBuyCoins);
				GUILayout.Space(150);
				GUILayout.Label("3,000,000 coins for 9.99$");
				GUILayout.Space(200);
				
				
				if (GUI.Button(new Rect(500,360,130,75),textureBuyInApp))
				{
					Google.analytics.logPageView("IAP Answer");
					Google.analytics.logButtonEvent("IAP 9.99$ Button");
				
					PlayTap();
					AndroidInApp.inAppProgress = true;
					gui = purchaseAnswer;
					GoogleIAB.purchaseProduct("3mk_1");
				
				}
				GUILayout.EndHorizontal();	
				
				GUILayout.Space(200);
			
			
			}
			
		}			
		GUILayout.EndVertical();
		
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		if (GUI.Button(new Rect(bounds.xMax-200,460,200,200),textureExit))
		{
			Google.analytics.logButtonEvent("IAP back Button");
			Google.analytics.logPageView("Port");
			PlayTap();
			controller.SetState("Port");
		}
	}
	
	void purchaseAnswer(Rect bounds)
	{
		base.normalGui (bounds);
		
		GUI.DrawTexture(bounds,textureQuest);
		
		scrollRect = GUIHelper.Inset(bounds,80,100,80,80);
		GUILayout.BeginArea(GUIHelper.Inset(bounds,80,100,80,80));
		
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		GUILayout.Space(200);
		GUILayout.BeginHorizontal();
		GUILayout.Space(200);
		// The purchase result is set outside this class; this view only reflects the shared flags
		// on each pass.
		if (AndroidInApp.inAppProgress)
		{
			GUILayout.Label("Please wait ....");
		}
		else
		{
			if (AndroidInApp.isSuccess)
			{
				Google.analytics.logPageView("IAP Success");
				GUILayout.Label("Thank you for your purchase");
				
			}
			else
			{
				Google.analytics.logPageView("IAP Failed");
				GUILayout.Label("Your purchase failed");
			}
			
		}
		GUILayout.EndHorizontal();

		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		
		if (GUI.Button(new Rect(bounds.xMax-200,460,200,200),textureExit))
		{
			Google.analytics.logPageView("Port");
			Google.analytics.logButtonEvent("IAP Answer Back");
			PlayTap();
			// Both flags are reset on leaving, so the next purchase starts from waiting and not
			// from this result.
			AndroidInApp.inAppProgress = true;
			AndroidInApp.isSuccess = false;
			controller.SetState("Port");
		}
	}	
}
