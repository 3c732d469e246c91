/*
 * Serves as a base for controller states drawn with immediate-mode GUI in a coordinate space 640
 * units high. OnGUI applies the skin and a matrix that scales that space to the screen, then
 * Compose calls whatever handler gui holds. Subclasses switch screens by assigning gui.
 * ShowMessage and YesNoQuestion swap in a built-in dialog and store a callback that runs once when
 * a button is pressed.
 */
using UnityEngine;

public class GuiControllerState : ControllerState {
  public GUISkin skin;
  public delegate void GuiHandler(Rect bounds);
  public delegate void Handler();
  public delegate void YesNoHandler(bool result);
  public Texture textureQuest;
  public Texture textureYes;
  public Texture textureNo;
  protected GuiHandler _gui;
  /// <summary>
  /// Pairs with GuiMatrix: the screen rect goes to GUIHelper.Scale with the factor
  /// 640/Screen.height, the inverse of the matrix scale.
  /// </summary>
  public static Rect bounds {
    get {
      return GUIHelper.Scale(new Rect(0, 0, Screen.width, Screen.height), 640.0f / Screen.height);
    }
  }
  public static float Scale { get { return 640.0f / Screen.height; } }

  public static Matrix4x4 GuiMatrix() {
    var k = Screen.height / 640.0f;
    return Matrix4x4.Scale(new Vector3(k, k, 1));
  }

  protected override void Start() {
    base.Start();
    useGUILayout = true;
    gui = normalGui;
  }


  /// <summary>
  /// Only the first moving touch inside rect moves the scroll, once per call. Its position is
  /// scaled to GUI units, then flipped within the 640-unit GUI height.
  /// </summary>
  protected void updateScrollPosition(Rect rect, ref Vector2 scrollPosition) {
    foreach (var touch in Input.touches) {
      var position = touch.position * 640.0f / Screen.height;
      position.y = 640.0f - position.y;
      if (rect.Contains(position))
        if (touch.phase == TouchPhase.Moved) {
          var delta = touch.deltaPosition; 
          // Horizontal drag is inverted while vertical drag is not, so dragging up raises
          // scrollPosition.y.
          delta.x = -delta.x;
          delta *= 640.0f / Screen.height;
          scrollPosition += delta;
          return;
        }
    }
  }

  protected void OnGUI() {
    GUI.skin = skin;
    GUI.matrix = GuiMatrix();
    Compose(bounds);
  }

  protected GuiHandler gui {
    get {
      return _gui;
    }
    set {
      _gui = value;
      // With no handler the layout pass is switched off, so OnGUI skips GUILayout work.
      useGUILayout = (_gui != null);
    }
  }

  protected virtual void Compose(Rect bounds) {
    if (_gui != null)
      _gui(bounds);
  }

  protected virtual void normalGui(Rect bounds) {
  }

  private string message;
  private Handler messageHandler;

  protected void ShowMessage(string text, Handler handler) {
    Assert.IsNotNull(handler);
    gui = messageGui;
    message = text;
    messageHandler = handler;
  }


  private YesNoHandler yesNoHandler;

  protected void YesNoQuestion(string text, YesNoHandler handler) {
    Assert.IsNotNull(handler);
    gui = yesNoGui;
    message = text;
    yesNoHandler = handler;
  }

  private void yesNoGui(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    GUI.Label(new Rect(100, 100, bounds.xMax - 200, bounds.yMax - 350), message, "LabelTitle");
    if (GUI.Button(GUIHelper.Resize(bounds, 0.25f, 1, 200, 200), textureYes)) {
      PlayTap();
      // The callback is cleared before it runs, so a handler that opens a new question keeps its
      // own new callback. gui stays on this dialog until the handler changes it.
      YesNoHandler handler = yesNoHandler;
      yesNoHandler = null;
      handler(true);
    } else if (GUI.Button(GUIHelper.Resize(bounds, 0.75f, 1, 200, 200), textureNo)) {
      PlayTap();
      YesNoHandler handler = yesNoHandler;
      yesNoHandler = null;
      handler(false);
    }
  }

  private void messageGui(Rect bounds) {
    GUI.DrawTexture(bounds, textureQuest);
    print(message);
    GUI.Label(new Rect(100, 100, bounds.xMax - 200, bounds.yMax - 350), message, "LabelTitle");
    if (GUI.Button(GUIHelper.Resize(bounds, 0.5f, 1, 200, 200), textureYes)) {
      PlayTap();
      Handler handler = messageHandler;
      messageHandler = null;
      handler();
    }
  }

}
