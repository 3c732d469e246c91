/*
 * Shows a quest dialog that is chosen by quest state: Start sets gui to the description, completed
 * or failed draw method and plays the matching music. Each draw shows either a full-screen slide
 * or a scrolling text panel. Its buttons act on the quest through the controller before exit
 * returns to Port or Sail. Draw methods store their scroll area in scrollRect for Update's
 * updateScrollPosition, and game time is nearly stopped until the component is disabled.
 */
using UnityEngine;

public class ControllerQuest : GuiControllerState {
	
	public Texture questBackground;
	public Texture slideBackground;
	
	private Rect scrollRect;
	private Vector2 scrollPosition;

	/// <summary>
	/// A quest state other than these three leaves gui and the music unchanged here.
	/// </summary>
	protected override void Start() {
		base.Start();
		if(quest.state == Quest.State.Failed) {
			print("Quest State Failed");
			gui = failedGui;
			Game.sharedGame.PlayMusic(quest.failMusic);
		} else if(quest.state == Quest.State.Completed) {
			print("Quest State Completed");
			gui = completedGui;
			Game.sharedGame.PlayMusic(quest.completeMusic);
		} else if(quest.state == Quest.State.Normal) {
			print("Quest State Normal");	
			gui = descriptionGui;
			Game.sharedGame.PlayMusic(quest.descriptionMusic);
		}
		Time.timeScale = 0.0001f;
		AndroidAdMob.hideBanner(true);
	}

	/// <summary>
	/// Restores normal time and clears controller.quest on every way out, including exit().
	/// </summary>
	protected override void OnDisable() {
		Time.timeScale = 1f;
		controller.quest = null;
		base.OnDisable();
	}
	
	protected override void Update() {
		base.Update();
		updateScrollPosition(scrollRect, ref scrollPosition);
	}
	
	/// <summary>
	/// The slide form offers only an accept button, so a quest with a description slide cannot be
	/// declined here.
	/// </summary>
	protected void descriptionGui(Rect bounds) {
		normalGui(bounds);
		if(quest.descriptionSlide) {
			drawSlide(bounds, quest.descriptionSlide, quest.description);
			if(GUI.Button(GUIHelper.Resize(bounds, 1f, 0f, 200f, 200f), textureYes)) {
					print("Accept Quest " + quest.title);
					PlayTap();
					// Accept comes before Save so the saved game includes the accepted quest; exit
					// runs last because it switches controller state.
					quest.Accept(controller);
					controller.Save();
					exit();
			}
		} else {
			drawQuest(bounds);
		}
	}
	
	protected void failedGui(Rect bounds) {
		drawQuestFailed(bounds);
	}
	
	protected void completedGui(Rect bounds) {
		// Confirming from the slide destroys the quest without the analytics event that
		// drawQuestCompleted logs.
		if(quest.completeSlide) {
			drawSlide(bounds, quest.completeSlide, quest.completeMessage);
			if(GUI.Button(GUIHelper.Resize(bounds, 1f, 0f, 200f, 200f), textureYes)) {
					PlayTap();
					controller.DestroyQuest(quest);
					exit();
			}
		} else {
			drawQuestCompleted(bounds);
		}
	}
	
	/// <summary>
	/// Does nothing when there is no quest; otherwise every Begin call is matched by an End, both
	/// on the normal path and on each early return.
	/// </summary>
	private void drawQuest(Rect bounds) {
		if(quest) {
			GUI.DrawTexture(bounds, questBackground);
			scrollRect =  GUIHelper.Inset(bounds, 150, 90, 80, 80);
			GUILayout.BeginArea(scrollRect);
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);
			GUILayout.BeginHorizontal();
			if(quest.actor) {
				GUILayout.Label(quest.actor, GUILayout.Width(128), GUILayout.Height(128));
			}
			GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
			GUILayout.EndHorizontal();
				GUILayout.Label(quest.description);
			GUILayout.Space(20);
				GUILayout.Label(string.Format("Objective: {0}",quest.task));
			GUILayout.Space(20);
				GUILayout.Label(string.Format("Reward: {0}",quest.points));
			GUILayout.Space(20);
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if(GUILayout.Button(textureYes, GUILayout.Width(200))) {
					PlayTap();
					quest.Accept(controller);
					controller.Save();
					exit();
					// Close the open groups and return right after exit so no further layout runs
					// this frame for a quest that has been handed off.
					GUILayout.EndHorizontal();
					GUILayout.EndScrollView();
					GUILayout.EndArea();
					return;
				}
				GUILayout.FlexibleSpace();
				// Mandatory quests show only the accept button.
				if(!quest.mandatory) {
					if(GUILayout.Button(textureNo, GUILayout.Width(200))) {
						PlayTap();
						quest.Cancel();
						exit();
						GUILayout.EndHorizontal();
						GUILayout.EndScrollView();
						GUILayout.EndArea();
						return;
					}
					GUILayout.FlexibleSpace();
				}
			GUILayout.EndHorizontal();
			GUILayout.EndScrollView();
			GUILayout.EndArea();	
		}
	}	

    private void drawQuestCompleted(Rect bounds) {
        GUI.DrawTexture(bounds, questBackground);
        scrollRect = GUIHelper.Inset(bounds, 150, 90, 80, 80);
        GUILayout.BeginArea(scrollRect);
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.BeginHorizontal();

        // Prefers the completion portrait and falls back to the quest's actor; with neither, the
        // title row has no image.
        Texture actor = quest.completeActor;

        if (!actor) {
            actor = quest.actor;
        }

        if (actor) {
            GUILayout.Label(actor, GUILayout.Width(128), GUILayout.Height(128));
        }
        GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
        GUILayout.EndHorizontal();
        GUILayout.Label(quest.completeMessage);
        GUILayout.Space(20);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(textureYes, GUILayout.Width(200))) {
            // The event name reads quest.title before DestroyQuest is called.
            Google.analytics.logButtonEvent("Quest " + quest.title + " completed");
            PlayTap();
            controller.DestroyQuest(quest);
            exit();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    private void drawQuestFailed(Rect bounds) {
		GUI.DrawTexture(bounds,questBackground);
		scrollRect = GUIHelper.Inset(bounds, 150, 90, 80, 80);
		GUILayout.BeginArea(scrollRect);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		GUILayout.BeginHorizontal();
			if(quest.actor) {
				GUILayout.Label(quest.actor, GUILayout.Width(128), GUILayout.Height(128));
			}
			GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
		GUILayout.EndHorizontal();
			GUILayout.Label(quest.failMessage);
		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The only button here hands the quest to ResetQuest rather than destroying it, so the
			// failure must be acknowledged to leave.
			if(GUILayout.Button(textureYes, GUILayout.Width(200))) {
                Google.analytics.logButtonEvent("Quest " + quest.title + " failed");
                PlayTap();
				controller.ResetQuest(quest);
				exit();
			}
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Draws the slide over all of bounds, then a 160-pixel-high backing band, a 128-pixel portrait
	/// and the message in a scroll view 150 pixels narrower than bounds. The portrait is always
	/// quest.actor, even on completion slides.
	/// </summary>
	private void drawSlide(Rect bounds, Texture slide, string message) {
		GUI.DrawTexture(bounds, slide);
		GUI.DrawTexture(GUIHelper.Resize(bounds, 0f, 1f, bounds.width, 160),  slideBackground);
		GUI.DrawTexture(GUIHelper.Resize(GUIHelper.Inset(bounds, 10f), 0f, 1f, 128, 128), quest.actor);
		
		Rect messageRect = GUIHelper.Resize(bounds, 1f, 1f, bounds.width - 150, 140);
		scrollRect = GUIHelper.Resize(bounds, 0f, 1f, bounds.width, 250);
		GUILayout.BeginArea(messageRect);
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);
				GUILayout.Label(message, "questLabel");
			GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

    /// <summary>
    /// Goes to Port when the controller still has a port, otherwise to Sail; ControllerSail.Start
    /// clears controller.port, so quests shown at sea return to sailing.
    /// </summary>
    private void exit() {
        if (controller.port) {
            Google.analytics.logPageView("Port");
            controller.SetState("Port");
        } else {
            Google.analytics.logPageView("Sail");
            controller.SetState("Sail");
        }
    }
}
