/*
 * Draws the main menu with immediate-mode GUI. The gui field holds the current screen method, and
 * OnGUI applies GuiControllerState's matrix, skin and bounds before calling it. Each screen's
 * buttons move to another screen by reassigning gui. From the slot list, the chosen slot goes
 * through startGameGui to StartGame, which loads the "Sail" scene. The remove-ads flow starts a
 * purchase and then polls the AndroidInApp flags in purchaseAnswer, and the store callback
 * handlers report results through message and messageGui.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
  public GUISkin skin;
  public AudioClip audioClick;
  public AudioClip audioBell;
  public AudioClip audioTap;
  public AudioClip music;
  public Texture wallpaper;
  public Texture textureQuest;
  public Texture textureNo;
  public Texture textureYes;
  public Texture textureExit;
  public Texture quaravoTexture;
  public Texture infoTexture;
  public Texture FBIcon;


  /// <summary>
  /// Holds the current screen; OnGUI skips the call when it is null.
  /// </summary>
  GuiControllerState.GuiHandler gui;
  string message;
  /// <summary>
  /// Holds the save slot chosen in selectSlotGui and passed to StartGame; it stays -1 until one is
  /// picked.
  /// </summary>
  int slot = -1;
  bool restoreButtonTapped;


  void Start() {
    Google.analytics.logPageView("Main");
    Game.sharedGame.PlayMusic(music);
    gui = normalGui;
  }

  void OnDisable() {
  }

  protected void PlayTap() {
    Game.sharedGame.PlayTap();
  }

  void normalGui(Rect bounds) {
    restoreButtonTapped = false;
    GUI.DrawTexture(new Rect(400, 0, 422, 640), wallpaper);
    GUILayout.BeginArea(new Rect(400, 250, 422, 390));
    // The area is ended before returning, which keeps BeginArea and EndArea paired in this GUI
    // pass.
    if (GUILayout.Button("Play", "ButtonBig")) {
      Google.analytics.logButtonEvent("MainMenu Play");
      Google.analytics.logPageView("Select Slot");
      PlayTap();
      gui = selectSlotGui;
      GUILayout.EndArea();
      return;
    }
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Options")) {
      Google.analytics.logButtonEvent("MainMenu Options");
      Google.analytics.logPageView("Options");
      PlayTap();
      gui = settingsGui;
    }
    GUILayout.FlexibleSpace();
    GUILayout.FlexibleSpace();
    GUILayout.EndArea();

    // The info button opens showInfoPage, a list of link buttons with Back returning to this
    // screen.
    if (GUI.Button(GUIHelper.Resize(GUIHelper.Inset(bounds, 10), 0, 1, 100, 100), infoTexture)) {
      Google.analytics.logButtonEvent("MainMenu Info");
      PlayTap();
      gui = showInfoPage;
    }
    if (GUI.Button(GUIHelper.Resize(GUIHelper.Inset(bounds, 10), 0.15f, 0.98f, 80, 80), FBIcon)) {
      Google.analytics.logButtonEvent("MainMenu FB");
      PlayTap();
      Application.OpenURL("http://social.example/studio");
    }
    // GetKey is true on every frame the key is held. The gui check skips quitting when a button
    // above has already moved to another screen in this pass.
    if (Input.GetKey(KeyCode.Escape) && gui == normalGui) {
      print("############## quit ");
      Application.Quit();
    }
  }

  void showInfoPage(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    GUI.DrawTexture(GUIHelper.Resize(GUIHelper.Inset(bounds, 80), 0.5f, 0, 256, 160), quaravoTexture);
    GUILayout.BeginArea(GUIHelper.Inset(bounds, 100, 220, 100, 100));
    if (GUILayout.Button("www.studio.example")) {
      Google.analytics.logButtonEvent("Info Site");
      PlayTap();
      Application.OpenURL("http://www.studio.example");
    }
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Write us")) {
      Google.analytics.logButtonEvent("Info WriteUs");
      PlayTap();
      Application.OpenURL("mailto:contact@studio.example");
    }
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Privacy policy")) {
      Google.analytics.logButtonEvent("Info Privacy");
      PlayTap();
      Application.OpenURL("http://www.studio.example/ageofwind/privacy");
    }
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("License")) {
      Google.analytics.logButtonEvent("Info License");
      PlayTap();
      Application.OpenURL("http://www.studio.example/ageofwind/license");
    }
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Back")) {
      PlayTap();
      gui = normalGui;
    }
    GUILayout.EndArea();
  }

  int removingSlot;

  /// <summary>
  /// Offers slots 1 to 4. A title of "Empty" marks an unused slot: it gets no delete button, but
  /// its main button still starts a game there and is logged as a new game.
  /// </summary>
  void selectSlotGui(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    GUILayout.BeginArea(GUIHelper.Inset(bounds, 100, 100, 100, 100));
    for (var i = 1; i < 5; i++) {
      var title = Game.GetSlotTitle(i);
      
      GUILayout.BeginHorizontal();
      if (GUILayout.Button(title)) {
        if (title != "Empty") {
          Google.analytics.logButtonEvent("Selectslot Start saved game");
        } else  {
          Google.analytics.logButtonEvent("Selectslot start new game");
        }
        PlayTap();
       
        slot = i;
        gui = startGameGui;
      }
      if (title != "Empty")
        if (GUILayout.Button(textureNo, GUILayout.MaxWidth(64), GUILayout.MaxHeight(64))) {
          Google.analytics.logButtonEvent("Selectslot Delete Slot");
          PlayTap();
          // The confirm screen reads this to know which slot to clear.
          removingSlot = i;
          gui = removeSlotGui;
        }
      GUILayout.EndHorizontal();
    }
    GUILayout.FlexibleSpace();
    if (GUILayout.Button("Back")) {
      Google.analytics.logPageView("Main");
      Google.analytics.logButtonEvent("SelectSlot back");
      PlayTap();
      gui = normalGui;
    }
    GUILayout.EndArea();
    // Acts on the release, so a held key does not reach the main screen's quit.
    if (Input.GetKeyUp(KeyCode.Escape)) {
      PlayTap();
      gui = normalGui;
    }

  }

  void connectingGui(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Connecting...", "LabelTitle");
  }

  /// <summary>
  /// Shows the loading text and starts the game in the same pass, using the slot set in
  /// selectSlotGui.
  /// </summary>
  void startGameGui(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Loading...", "LabelTitle");
    StartGame(slot);

  }

  void settingsGui(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    GUILayout.BeginArea(GUIHelper.Inset(bounds, 200, 150, 200, 150));
    GUILayout.BeginHorizontal();
    GUILayout.Label("Music:" , "LabelBig");
    // Each toggle's button shows the current setting and flips it when pressed; effects and
    // control mode below follow the same pattern.
    if (Game.Music) {
      if (GUILayout.Button("ON")) {
        Google.analytics.logButtonEvent("Options Music Off");
        Game.Music = false;
        PlayTap();
      }
    } else {
      if (GUILayout.Button("OFF")) {
        Google.analytics.logButtonEvent("Options Music On");
        Game.Music = true;
        PlayTap();
      }
    }
    GUILayout.EndHorizontal();
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label("Effects:", "LabelBig");

    if (Game.Effects) {
      if (GUILayout.Button("ON")) {
        Google.analytics.logButtonEvent("Options Effects Off");
        Game.Effects = false;
        PlayTap();
      }
    } else {
      if (GUILayout.Button("OFF")) {
        Google.analytics.logButtonEvent("Options Effects On");
        Game.Effects = true;
        PlayTap();
      }
    }
    GUILayout.EndHorizontal();
    GUILayout.FlexibleSpace();
    GUILayout.BeginHorizontal();
    GUILayout.Label("Control:", "LabelBig");
    if (Game.UseWheel) {
      if (GUILayout.Button("Wheel")) {
        Google.analytics.logButtonEvent("Options Wheel Off");
        Game.UseWheel = false;
        PlayTap();
      }
    } else {
      if (GUILayout.Button("Tilt")) {
        Google.analytics.logButtonEvent("Options Wheel On");
        Game.UseWheel = true;
        PlayTap();
      }
    }
    GUILayout.EndHorizontal();
    GUILayout.FlexibleSpace();
    // The remove-ads row appears only while no purchase is recorded.
    if (!Game.sharedGame.PurchasedCheck) { 
      GUILayout.BeginHorizontal();
      if (GUILayout.Button("Remove ads")) {
        Google.analytics.logButtonEvent("Remove ads");
        Google.analytics.logPageView("Remove Ads Question");
        PlayTap();
        gui = purchaseRemoveAds;
      }
      GUILayout.EndHorizontal();
      GUILayout.FlexibleSpace();
    }
    GUILayout.BeginHorizontal();
    if (GUILayout.Button("Restore purchase")) {
      Google.analytics.logButtonEvent("Restore purchase");
      Google.analytics.logPageView("IAP Answer restore purchase");
      PlayTap();
      // No request is made here; purchaseAnswer shows whatever the AndroidInApp flags currently
      // hold.
      gui = purchaseAnswer;
    }
    GUILayout.EndHorizontal();
    GUILayout.FlexibleSpace();

    GUILayout.EndArea();

    if (GUI.Button(GUIHelper.Resize(bounds, 1, 1, 200, 200), textureExit)) {
      Google.analytics.logPageView("Main");
      Google.analytics.logButtonEvent("Options back");
      PlayTap();
      gui = normalGui;
    }
  }

  /// <summary>
  /// Yes requests the "remove_aow_ads" product and waits in purchaseAnswer; No goes back to the
  /// options screen.
  /// </summary>
  private void purchaseRemoveAds(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Do you want to remove ads from the game?", "LabelTitle");
    if (GUI.Button(GUIHelper.Resize(bounds, 0.2f, 1f, 200, 200), textureYes)) {
      Google.analytics.logButtonEvent("Remove Ads Yes");
      Google.analytics.logPageView("IAP Answer remove ads");
      PlayTap();

      // The in-progress flag is raised before the request, so purchaseAnswer shows the wait text
      // instead of a result.
      AndroidInApp.inAppProgress = true;
      GoogleIAB.purchaseProduct("remove_aow_ads");
      gui = purchaseAnswer;
    }
    if (GUI.Button(GUIHelper.Resize(bounds, 0.8f, 1f, 200, 200), textureNo)) {
      Google.analytics.logButtonEvent("Remove Ads No");
      Google.analytics.logPageView("Options");
      PlayTap();
      gui = settingsGui;
    }

  }

  private void purchaseAnswer(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    print("inside purchase answer");

    // The status labels below share this rectangle, so they are drawn over the stored message.
    GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), message, "LabelTitle");

    // No button is drawn while the request is pending, so this screen stays up until inAppProgress
    // becomes false.
    if (AndroidInApp.inAppProgress) {
      GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Please wait ...", "LabelTitle");
    } else {
      if (AndroidInApp.isSuccess) {
        Google.analytics.logPageView("IAP Remove ads Success");
        GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Thank you for your purchase", "LabelTitle");
      } else {
        Google.analytics.logPageView("IAP Remove ads Fail");
        GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Your purchase failed", "LabelTitle");
      }
  
      if (GUI.Button(GUIHelper.Resize(bounds, 0.5f, 1, 200, 200), textureYes)) {
        Google.analytics.logPageView("Options");
        Google.analytics.logButtonEvent("IAP Remove ads Answer Back");
        PlayTap();
        // Leaving resets the flags to in-progress and not successful before returning to the
        // options screen.
        AndroidInApp.inAppProgress = true;
        AndroidInApp.isSuccess = false;
        gui = settingsGui;
      }
    }
  }

  private void messageGui(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);

    GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), message, "LabelTitle");
    if (GUI.Button(GUIHelper.Resize(bounds, 0.5f, 1, 200, 200), textureYes)) {
      PlayTap();
      gui = normalGui;
    }
    // Releasing Escape leaves this screen the same way the button does.
    if (Input.GetKeyUp(KeyCode.Escape)) {
      PlayTap();
      gui = normalGui;
    }

  }

  /// <summary>
  /// Confirms deletion of the slot in removingSlot. Yes clears its data and title; No or releasing
  /// Escape returns to the slot list with nothing changed.
  /// </summary>
  private void removeSlotGui(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);

    GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Do you really want to delete a saved game?", "LabelTitle");
    if (GUI.Button(GUIHelper.Resize(bounds, 0.2f, 1, 200, 200), textureYes)) {
      Google.analytics.logPageView("Select Slot");
      Google.analytics.logButtonEvent("Delete Slot Yes");
      PlayTap();
      Game.SetSlotData(removingSlot, null);
      Game.SetSlotTitle(removingSlot, null);
      gui = selectSlotGui;
    }
    if (GUI.Button(GUIHelper.Resize(bounds, 0.8f, 1, 200, 200), textureNo)) {
      Google.analytics.logPageView("Select Slot");
      Google.analytics.logButtonEvent("Delete Slot No");
      PlayTap();
      gui = selectSlotGui;
    }
    if (Input.GetKeyUp(KeyCode.Escape)) {
      PlayTap();
      gui = selectSlotGui;

      Google.analytics.logPageView("Select Slot");
      Google.analytics.logButtonEvent("Delete Slot Back android");
    }

  }


  protected void OnGUI() {
    GUI.matrix = GuiControllerState.GuiMatrix();
    GUI.skin = skin;
    Rect bounds = GuiControllerState.bounds;
    if (gui != null) {
      gui(bounds);
    }
    iPhone.CheckLandscapeOrientation();
  }


  /// <summary>
  /// Sets the message first so that messageGui shows it; the cancel and error handlers below do the
  /// same with the error text.
  /// </summary>
  void HandleStoreKitManagerpurchaseSuccessful(string productIdentifier, string receipt, int quantity) {
    message = "Thank you for your purchase!!!";
    Game.sharedGame.PlayApplause();
    gui = messageGui; 
  }

  void HandleStoreKitManagerCanceled(string error) { 
    message = error;
    gui = messageGui;
  }

  void HandleStoreKitManagerError(string error) { 
    message = error;
    gui = messageGui;
  }



 

  /// <summary>
  /// Called from startGameGui with the slot picked in the slot list.
  /// </summary>
  public void StartGame(int slot) {
    Resources.UnloadUnusedAssets();
    Game.sharedGame.slot = slot;
    Application.LoadLevel("Sail");
  }

  /// <summary>
  /// Orientation is also checked from OnGUI, so the check runs on every frame and every GUI event.
  /// </summary>
  protected void Update() {
    iPhone.CheckLandscapeOrientation();
  }

}
