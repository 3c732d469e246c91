/*
 * Help screen with a scrolling list that pairs each image with the text at the same index in
 * infos, followed by a fixed note about buying coins. The exit button returns to the Port state.
 * The drawn area is stored on each pass so that Update can drive the scroll position.
 */
using UnityEngine;

public class ControllerHelp : GuiControllerState
{
	
	public Texture[] images;
    public string[] infos;

    public Texture textureExit;
	public Texture textureBuyCoins;
	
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
		
		scrollRect = GUIHelper.Inset(bounds,80,100,80,80);
		GUILayout.BeginArea(GUIHelper.Inset(bounds,80,100,80,80));
		
	
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		
		
        // infos needs at least as many entries as images, since both arrays are read with the same
        // index.
        for (int i = 0; i < images.Length; i++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(images[i], GUILayout.Width(150), GUILayout.Height(150));
            GUILayout.Space(20);
            GUILayout.Label(infos[i]);
            GUILayout.EndHorizontal();
        }
		
		GUILayout.BeginHorizontal();
        GUILayout.Label(textureBuyCoins, GUILayout.Width(120), GUILayout.Height(120));
        GUILayout.Space(50);
        GUILayout.Label("Purchase more coins to buy new ships,waepons etc..");
        GUILayout.EndHorizontal();

        
		
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		if (GUI.Button(new Rect(bounds.xMax-200,460,200,200),textureExit))
		{
			Google.analytics.logButtonEvent("Help Back");
			Google.analytics.logPageView("Port");
			PlayTap();
			controller.SetState("Port");
		}
        // Escape or the Android back key returns to the port when it is released, so the port does
        // not see it still held.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Google.analytics.logButtonEvent("Help Back android");
            Google.analytics.logPageView("Port");
            PlayTap();
            controller.SetState("Port");
        }
	}
}
