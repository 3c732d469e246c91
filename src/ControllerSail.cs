/*
 * Runs sailing: each frame it turns input into the ship's turn speed, shots and state changes,
 * then places the camera and sets world speed from what the radar sees. Touch devices steer with
 * the on-screen wheel or the accelerometer; other platforms use arrow keys, with Space and keypad
 * keys to fire. A countdown raised while opponents are near switches between a fixed battle camera
 * and a chase camera behind the ship.
 */
using UnityEngine;

public class ControllerSail : GuiControllerState {
    public SailGui sailGui;

    /*
     * Направление, на которое повернули штурвал
     * 1 - По часовой
     * -1 - Против часовой
     * 0 - Прямо
     */
    public int turn;

    private Transform shipTransform;
    private float timeAccum;
    private Vector3 forward = Vector3.zero;
    private float warCameraDistance = 20f;

    /// <summary>
    /// Clearing controller.port marks the player as at sea, which quest exit uses to return here;
    /// gui is null so no dialog draws over sailing.
    /// </summary>
    protected override void Start() {
        print("Sail Start");
        base.Start();
        controller.port = null;
        forward = new Vector3(0, 3f, -2f);
        shipTransform = ship.transform;
        ship.group = 2;
        ship.Moving();
        sailGui.ship = ship;
        gui = null;
        AndroidAdMob.hideBanner(false);
        print ("!!!!!!!!!!!!!!!!!!!!!!!Sail start");
    }

    protected override void OnDisable() {
        base.OnDisable();
        Time.timeScale = 1f;
        if (oper)
            oper.smoothTime = 1f;
    }

    private void ShipHited() {
        Vector3 d = Random.onUnitSphere;
        oper.bounce = d;
    }

    /// <summary>
    /// Pushes the camera away from the firing point with a bounce of length 2, where ShipHited uses
    /// a random unit direction.
    /// </summary>
    private void ShipFired(Vector3 point) {
        Vector3 d = ship.transform.position - point;
        oper.bounce = d.normalized * 2f;
    }

    protected override void Update() {
        base.Update();
        if (ship) {
            input();
            calculateCameraPos();
        }
    }

    private void input() {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if (Game.UseWheel) {
                ship.turnSpeed = sailGui.turn;
            } else {
                // The sign flips in LandscapeRight so the same physical tilt turns the ship the
                // same way in both landscape orientations.
                Vector3 dir = Input.acceleration;
                float a = Mathx.Berrier(-dir.y, 0.05f) * 15f;
                if (Screen.orientation == ScreenOrientation.LandscapeRight) {
                    a = -a;
                }
                ship.turnSpeed = a;
            }
        } else {
            // Управление штурвалом клавиатурой
            if (Input.GetKeyDown(KeyCode.RightArrow)) {
                turn = 1;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                turn = -1;
            }
            // Releasing either arrow clears turn, so letting go of one while the other is held
            // stops turning until a new press.
            if (Input.GetKeyUp(KeyCode.RightArrow)) {
                turn = 0;
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow)) {
                turn = 0;
            }
            ship.turnSpeed = 15 * turn;
            // Only one shot fires per frame; Space wins over keypad keys pressed at the same time.
            if (Input.GetKeyDown(KeyCode.Space)) {
                ship.Fire();
            } else if (Input.GetKeyDown(KeyCode.Keypad1)) {
                ship.FireKnippel(controller.hold);
            } else if (Input.GetKeyDown(KeyCode.Keypad2)) {
                ship.FireCarcass(controller.hold);
            } else if (Input.GetKeyDown(KeyCode.Keypad3)) {
                ship.FireBomb(controller.hold);
            }
            sailGui.overviewDown = false;
            if (Input.GetKey(KeyCode.UpArrow)) {
                sailGui.overviewDown = true;
            }
            if (Input.GetKeyDown(KeyCode.Tab)) {
                Google.analytics.logPageView("Map");
                PlayTap();
                controller.SetState("Map");
            }
        }
        // Checked on every platform and with GetKey, so it triggers while held rather than only on
        // the press.
        if (Input.GetKey(KeyCode.Escape)) {
            Google.analytics.logPageView("Map");
            PlayTap();
            controller.SetState("Map");
        }
    }

    /// <summary>
    /// Sets the battle camera to twice the distance of the farthest opponent within 1.5 times ball
    /// range, clamped to 18..25. Example: range 10 gives a limit of 15; a farthest opponent at 11
    /// gives 22; with none in range it is 18.
    /// </summary>
    private void calculateCameraDistance() {
        const float maxDistance = 25f;
        Vector3 shipPos = shipTransform.position;
        float limit = ship.GetBallRange() * 1.5f;
        limit = limit * limit;
        float maxSqr = 0f;
        ship.radar.EachOpponent(delegate(Target op) {
            float dist = (op.position - shipPos).sqrMagnitude;
            if (dist < limit && dist > maxSqr) {
                maxSqr = dist;
            }
        });
        warCameraDistance = Mathf.Max(18, Mathf.Min(maxDistance, Mathf.Sqrt(maxSqr) * 2));
    }

    private Vector3 calculateCenter() {
        float sqrMax = ship.GetBallRange() * 1.5f;
        sqrMax = sqrMax * sqrMax;
        int count = 3;
        Vector3 shipPos = shipTransform.position;
        Vector3 op = shipPos * count;
        ship.radar.EachOpponent(delegate(Target opponent) {
            if ((opponent.position - shipPos).sqrMagnitude < sqrMax) {
                op += opponent.position;
                ++count;
            }
        });
        return op / count;
    }

    private void calculateCameraPos() {
        Vector3 shipPos = shipTransform.position;
        bool war = ship.radar.HasOpponent();
        // Any opponent sets the countdown to 4 (world speed 2), and one within 1.3 times ball
        // range sets it to 10 (speed 1). After the last leaves from 10, speed stays 1 for 5 s,
        // then 2, becomes 3 at 10 s and 4 at 15 s.
        if (war) {
            timeAccum = 4f;
            if (ship.radar.HasOpponentOnStrikeDistance(ship.GetBallRange() * 1.3f)) {
                timeAccum = 10f;
            }
        } else {
            timeAccum -= Time.deltaTime;
        }
        if (timeAccum > 5) {
            World.timeScale = 1f;
        } else if (timeAccum > 0) {
            World.timeScale = 2.0f;
        } else if (timeAccum > -5) {
            World.timeScale = 3f;
        } else {
            World.timeScale = 4;
        }
        oper.fieldOfView = 60;
        if (sailGui.overviewDown) {
            forward = Vector3.zero;
            oper.point = shipPos - shipTransform.TransformDirection(new Vector3(0, -1f, 2f).normalized) * 17;
            oper.look = shipPos + shipTransform.forward * 100;
        } else if (timeAccum > 0) {
            // Captured from the ship's heading once per battle and then kept, so the camera does
            // not swing as the ship turns.
            if (forward == Vector3.zero) {
                forward = shipTransform.TransformDirection(new Vector3(0, 1.6f, -1f));
            }
            // Recomputed only every 30th frame; between those the last distance, initially 20, is
            // kept.
            if (Time.frameCount % 30 == 0) {
                calculateCameraDistance();
            }
            oper.look = shipPos;
            oper.point = oper.look + forward.normalized * warCameraDistance;
        } else {
            forward = Vector3.zero;
            oper.point = shipPos - shipTransform.TransformDirection(new Vector3(0, -1f, 2f).normalized) * 17;
            oper.look = shipPos + shipTransform.forward * 100;
        }
    }

    public void Exit() {
        Google.analytics.logPageView("Main");
        // Puts back the world speed this state raised, up to 4, before loading scene 0.
        World.timeScale = 1f;
        Application.LoadLevel(0);
    }
}
