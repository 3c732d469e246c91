/*
 * Death screen that puts the time scale back to normal on start and on disable, shows a short
 * message beside an actor picture, and reloads scene 1 from its confirm button.
 */
using UnityEngine;

public class ControllerFail : GuiControllerState {
	
	public Texture slideBackground;
	Vector2 scrollPosition;
	public Texture actor;
	
	protected override void Start () 
	{ 
		base.Start();
		Time.timeScale = 1;
		AndroidAdMob.hideBanner(true);	
	}
	protected override void OnDisable() 
	{
		Time.timeScale = 1;
		base.OnDisable();
	}
	
	protected override void normalGui (Rect bounds)
	{
		GUI.DrawTexture(GUIHelper.Resize(bounds,0,1,bounds.width,160),slideBackground);
		
		GUI.DrawTexture(GUIHelper.Resize(GUIHelper.Inset(bounds,10),0,1,128,128),actor);
		
		GUILayout.BeginArea(GUIHelper.Resize(bounds,1,1,bounds.width-150,120));
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		GUILayout.Label("You died...","questLabel");
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		if (GUI.Button(GUIHelper.Resize(bounds,1,1,200,200),textureYes))
		{
			Google.analytics.logPageView("Port");
			PlayTap();
			Application.LoadLevel(1);
		}
	}
	
}
