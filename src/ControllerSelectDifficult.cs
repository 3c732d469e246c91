/*
 * Difficulty picker shown with game time nearly stopped: each of three buttons stores 0, 1 or 2 in
 * controller.difficult and starts a new game.
 */
using UnityEngine;

public class ControllerSelectDifficult : GuiControllerState {

	protected override void Start () {
		base.Start();
		Time.timeScale = 0.001f;
	}

	protected override void OnDisable () {
		base.OnDisable();
		Time.timeScale = 1;
	}
	
	protected override void normalGui (Rect bounds) {
		base.normalGui (bounds);
		GUI.DrawTexture(bounds, textureQuest);
		GUILayout.BeginArea(GUIHelper.Inset(bounds, 100f));
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Easy", "ButtonBig")) {
                Google.analytics.logButtonEvent("Diffecult Easy");
                PlayTap();
				controller.difficult = 0;
				exit();
			}
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Normal", "ButtonBig")) {
                Google.analytics.logButtonEvent("Diffecult Normal");
                PlayTap();
				controller.difficult = 1;
				exit();
			}
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Hard", "ButtonBig")) {
                Google.analytics.logButtonEvent("Diffecult Hard");
                PlayTap();
				controller.difficult = 2;
				exit();
			}
			GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Each button stores the difficulty first, so BeginNewGame runs with the chosen value already
	/// on the controller.
	/// </summary>
	private void exit() {
		controller.BeginNewGame();
	}
	
}
